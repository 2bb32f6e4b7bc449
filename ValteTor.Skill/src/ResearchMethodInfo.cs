/*
 * Holds the settings for one research request, either filled with defaults or passed in all at
 * once through the second constructor.
 */
namespace ValteTor.Skill
{
    public class ResearchMethodInfo
    {
        /// <summary>
        /// Defaults give a professional tone, empty texts, a step range of "3" and "1000" total
        /// words, with both counts kept as strings rather than numbers.
        /// </summary>
        public ResearchMethodInfo()
        {
            Research = string.Empty;
            Tone = new AgentTone(ToneTypeKind.Professional);
            Format = string.Empty;
            StepRange = "3";
            TotalWords = "1000";
            AdditionalComment = string.Empty;
        }

        public ResearchMethodInfo(AgentTone tone, string format, string research, string stepRange, string totalWords, string additionalComment)
        {
            Tone = tone;
            Format = format;
            Research = research;
            StepRange = stepRange;
            TotalWords = totalWords;
            AdditionalComment = additionalComment;
        }

        public AgentTone Tone { get; set; }

        public string Format { get; set; }

        public string Research { get; set; }

        // Range of steps
        public string StepRange { get; set; }

        // Total number of words used throughout the entire document.
        public string TotalWords { get; set; }
        public string AdditionalComment { get; set; }
        /// <summary>
        /// Neither constructor sets this flag, so it stays false until assigned.
        /// </summary>
        public bool IsUseChat { get; set; }
    }
}
