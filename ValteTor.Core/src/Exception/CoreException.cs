/*
 * A core-specific exception. Its base is written System.Exception because this namespace's
 * Exception segment shadows that type name.
 */
namespace ValteTor.Core.Exception;

public class CoreException : System.Exception
{
    public CoreException(string message)
        : base(message)
    {
    }

    public CoreException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }
}
