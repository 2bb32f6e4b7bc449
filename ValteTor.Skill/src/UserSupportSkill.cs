namespace ValteTor.Skill
{
    /// <summary>
    /// A skill that enables the execution of user requests for general tasks, ensuring that the generated results
    /// are coherent with the user’s objectives beyond those of specialized agents such as ResearchAgent.
    /// 
    /// This skill allows the AI agent to request input and information directly from the user whenever needed during
    /// continuous workflow execution, particularly when handling tasks in GenericAgent or other agents that require
    /// general-purpose user interaction.
    /// 
    /// Common use cases include:
    /// - Requesting user assistance when task progress is inhibited during multi-step operations.
    /// - Prompting for approval or review before executing important operations.
    /// - Obtaining clarification or missing information necessary to proceed accurately.
    /// - Confirming whether a specific next step should follow after completing an initial step.
    /// - Collaborating with the user by discussing interim results.
    /// - Gathering creative input, such as a story plot provided by the user.
    /// - Asking whether to run a file after modifying or fixing its path.
    /// - Retrieving private access credentials (API keys, login tokens).
    /// - Requesting a specific action be anchored or memorized.
    /// 
    /// While it can also assist in general processing that requires user involvement,
    /// ResearchUserSupportSkill is specialized for tasks specifically related to ResearchAgent.
    /// </summary>
    public sealed class UserSupportSkill
    {
        public static event EventHandler<UserInputRequestEventArgs>? InputRequested;

        [Function]
        [Description("This function prompts the user for input. **It is especially useful for having the user review something before performing an important task, or for requesting assistance from the user when progress is blocked due to unexpected issues.**")]
        public async Task<string> OnInputRequested([Description("Input request")] string request)
        {
            // **Note: TaskCreationOptions.RunContinuationsAsynchronously is essential here.**
            // This option ensures that continuations attached to the TaskCompletionSource are 
            // invoked asynchronously, preventing a potential deadlock on the calling thread. 
            // This is particularly crucial in scenarios where the task's completion is 
            // dependent on continued execution of plugin code on the calling thread.
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

            var eventArgs = new UserInputRequestEventArgs(request, UserSupportTypeKind.Message, tcs);

            InputRequested?.Invoke(this, eventArgs);

            return await tcs.Task;
        }
    }
}
