/*
 * Runs a web search through a SearchEngine that is built from global settings on each call, and
 * returns its text result.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using ValteTor.Core;
using ValteTor.Service;

namespace ValteTor.Skill;

/// <summary>
/// Search experts.
/// </summary>
public sealed class SearchSkill
{
    public int SearchResultNumber { get; set; }

    public ISearchEngineConnector Connector { get; set; }

    /// <summary>
    /// Perform search using the search engine connector.
    /// </summary>
    [Function]
    [Description("Perform a web search.")]
    public async Task<string> Search(
        [Description("Search query")] string query,
        [Description("Number of results to skip")] int offset = 0)
    {
        // Vendor and key are read on every call, so a settings change takes effect on the next
        // search.
        var engineVendor = Setting.Instance.AIService.SearchEngineVendor;
        string key = Setting.Instance.AIService.SearchEngineApiKey;

        // A blank query or blank API key returns an empty string without building an engine or
        // sending any request.
        if (!string.IsNullOrWhiteSpace(query) && !string.IsNullOrWhiteSpace(key))
        {
            var searchEngine = new SearchEngine(engineVendor, key);
            int resultNumber = Setting.Instance.AIService.SearchResultNumber;
            return await searchEngine.SearchAsync(query, resultNumber, offset, false);
        }

        return string.Empty;
    }
}
