/*
 * Three ordered levels of task priority.
 */
namespace ValteTor.App
{
    /// <summary>
    /// The explicit values make integer comparisons rank High (2) above Low (0).
    /// </summary>
    public enum TaskPriority { Low = 0, Medium = 1, High = 2 }
}
