/*
 * Fronts the research-report pipeline. It holds a drafting pilot and a critique pilot and forwards
 * every Execute call straight to the drafting pilot. The chat history and ResearchResult come back
 * unchanged. Both pilots are injected through the constructor and can be replaced later through
 * their settable properties.
 */
using ValteTor.Core.Meta;

namespace ValteTor.Core.Worker.Meta
{
    /// <summary>
    /// Pilot for writing deeply researched documents of in-depth, perceptive, professional quality
    /// using multi-step iterative research and writing process.
    /// Saves your time and effort to refine your ideas into actionable plans and concrete outcomes.
    /// </summary>
    public class DeepResearcher : MetaPilot
    {
        /// <summary>
        /// Backing field for DraftingPilot; replacing it changes which pilot Execute forwards to.
        /// </summary>
        private DraftingPilot _draftingPilot;

        public DeepResearcher(
            DraftingPilot draftingPilot,
            CritiquePilot critiqueAndEditPilot,
            AIWorkEnv workEnv,
            IAIServiceConnector serviceConnector)
            : base(workEnv, serviceConnector)
        {
            _draftingPilot = draftingPilot;
            CritiqueAndEditPilot = critiqueAndEditPilot;
        }

        public DraftingPilot DraftingPilot
        {
            get { return _draftingPilot; }
            set { _draftingPilot = value; }
        }

        public CritiquePilot CritiqueAndEditPilot { get; set; }

        /// <summary>
        /// Researches the given topic using the given approach, then generates a review with the given tone,
        /// format and total word count.
        /// </summary>
        /// <param name="research">The research topic.</param>
        /// <param name="researchMethod">The approach to use for research.</param>
        /// <param name="tone">The tone of the review.</param>
        /// <param name="format">The format of the review.</param>
        /// <param name="totalWords">The total number of words in the review.</param>
        /// <returns>
        /// A tuple containing:  The generated review, and a `ResearchResult` object containing the research
        /// topic and review.</returns>
        public async Task<(ChatHistory? chatHistory, ResearchResult? researchResult)> Execute(
            string research,
            string researchMethod,
            AgentTone tone,
            string format,
            int totalWords,
            string stepRange)
        {
            // All arguments pass through by name; stepRange is plain text placed into the
            // sub-query request, so "3-5" asks for 3-5 sub-queries. The second tuple element holds
            // the drafting pilot's ResearchResult.
            return await _draftingPilot.Execute(
                research: research,
                researchMethod: researchMethod,
                tone: tone,
                format: format,
                totalWords: totalWords,
                stepRange: stepRange);
        }
    }
}
