namespace ValteTor.Core
{
    /// <summary>
    /// Configuration class for the StepwisePlanner.
    /// </summary>
    public class StepwisePlannerConfig : PlannerConfigBase
    {
        /// <summary>
        /// Min iteration time 
        /// </summary>
        public const int MIN_ITERATION_TIME_MS = 1000;

        /// <summary>
        /// Maximum iteration number 
        /// </summary>
        public const int MAX_ITERATIONS = 10;

        /// <summary>
        /// The ratio of the maximum response tokens that is used for the prompt.
        /// </summary>
        private const double MAX_TOKENS_RATIO = 0.1;

        /// <summary>
        /// The maximum tokens to use for the prompt.
        /// </summary>
        public int MaxPromptTokens => (int)(this.MaxTokens * (1 - MAX_TOKENS_RATIO));

       

        /// <summary>
        /// Constructor for the StepwisePlannerConfig class.
        /// </summary>
        public StepwisePlannerConfig()
        {
            this.MaxTokens = 4000;
            
        }
    }
}
