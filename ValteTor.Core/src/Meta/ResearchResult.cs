/*
 * Holds a research query with its summary and step results; ResearchDate defaults to local time at
 * construction.
 */
namespace ValteTor.Core.Meta;

public class ResearchResult(string query, string summary, string stepResults)
{
    public string Query { get; set; } = query;
    public string Summary { get; set; } = summary;
    public string StepResults { get; set; } = stepResults;
    public DateTime ResearchDate { get; set; } = DateTime.Now;
}
