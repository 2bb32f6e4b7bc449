/*
 * Holds one research run: the query, the final report text and the joined section texts. It is
 * stamped with the local time (DateTime.Now) at construction, and all properties stay settable
 * afterward.
 */
namespace ValteTor.Core.Worker.GPTResearcher
{
    public class ResearchResult
    {
        public string Query { get; set; }
        public string Summary { get; set; }
        public string StepResults { get; set; }
        public DateTime ResearchDate { get; set; }

        public ResearchResult(string query, string summary, string stepResults)
        {
            Query = query;
            Summary = summary;
            StepResults = stepResults;
            ResearchDate = DateTime.Now;
        }
    }
}
