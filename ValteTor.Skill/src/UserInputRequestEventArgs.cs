/*
 * Carries the prompt text and the completion source that a handler uses to return the user's
 * reply. UserSkill's event uses its own nested type rather than this one.
 */
using System;
using System.Threading.Tasks;

namespace ValteTor.Skill;

/// <summary>
/// Input request event.
/// </summary>
public class UserInputRequestEventArgs : EventArgs
{
    public string Request { get; }

    public TaskCompletionSource<string> CompletionSource { get; }

    public UserInputRequestEventArgs(string request, TaskCompletionSource<string> completionSource)
    {
        Request = request;
        CompletionSource = completionSource;
    }

    public UserInputRequestEventArgs(string request, UserSupportTypeKind userSupportType, TaskCompletionSource<string> completionSource)
        : this(request, completionSource)
    {
        UserSupportType = userSupportType;
    }

    /// <summary>
    /// Which skill asks: a general task or research.
    /// </summary>
    public UserSupportTypeKind UserSupportType { get; }
}

public enum UserSupportTypeKind
{
    Message,
    Research
}
