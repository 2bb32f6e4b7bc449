namespace ValteTor.Skill
{
    /// <summary>
    /// A skill that requests user input specifically for the ResearchAgent
    /// rather than for general tasks such as GenericAgent operations.
    /// 
    /// This skill enables the AI agent to prompt the user for clarification,
    /// instructions, approvals, or missing contextual information needed during
    /// the research process. It is especially useful when the agent encounters
    /// ambiguity, lacks sufficient data, or needs the user to review findings
    /// before proceeding with subsequent research steps.
    /// </summary>
    public sealed class ResearchUserSupportSkill
    {
        public static event EventHandler<UserInputRequestEventArgs>? InputRequested;

        [Function]
        [Description("This function prompts the user for input for research.")]
        public async Task<string> OnInputRequested([Description("Input request")] string request)
        {
            // Create a TaskCompletionSource to capture the user's input
            var tcs = new TaskCompletionSource<string>();

            // Instantiate the event arguments with the request and TaskCompletionSource
            var eventArgs = new UserInputRequestEventArgs(request, UserSupportTypeKind.Research, tcs);

            // Notify subscribers that user input has been requested
            InputRequested?.Invoke(this, eventArgs);

            return await tcs.Task;
        }
    }
}
