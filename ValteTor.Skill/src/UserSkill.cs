/*
 * Asks the user for input by raising a static event, then waits until a subscriber completes the
 * task carried in the event arguments. The reply given to that task becomes the method's result.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ValteTor.Core;

namespace ValteTor.Skill;

/// <summary>
/// User skill is invoked when user input is required. 
/// </summary>
public sealed class UserSkill
{
    /// <summary>
    /// The event is static, so one subscriber receives requests from every UserSkill instance.
    /// </summary>
    public static event EventHandler<UserInputRequestEventArgs> InputRequested;

    [Function]
    [Description("This function prompts the user for input")]
    public async Task<string> OnInputRequested(
        [Description("Input request")] string request)
    {
        var completionSource = new TaskCompletionSource<string>();
        var e = new UserInputRequestEventArgs(request, completionSource);

        // If there is no subscriber, or none completes CompletionSource, the returned task stays
        // pending indefinitely.
        InputRequested?.Invoke(this, e);

        return await completionSource.Task;
    }

    /// <summary>
    /// Input request event.
    /// </summary>
    public class UserInputRequestEventArgs : EventArgs
    {
        public string Request { get; }

        /// <summary>
        /// Inside UserSkill this nested type hides the namespace-level class of the same name, so
        /// handlers must use UserSkill.UserInputRequestEventArgs.
        /// </summary>
        public TaskCompletionSource<string> CompletionSource { get; }

        public UserInputRequestEventArgs(string request, TaskCompletionSource<string> completionSource)
        {
            Request = request;
            CompletionSource = completionSource;
        }
    }
}
