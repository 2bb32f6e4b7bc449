/*
 * Runs a web search as a callable function. Each call reads the vendor, API key and result count
 * from the shared settings instance, builds a new search engine for that vendor and key, and
 * returns its text. Nothing is kept between calls, so changed settings apply to the next search.
 */
using ValteTor.Core;
using ValteTor.Service;
using System;
using System.ComponentModel;
using System.Security.Policy;
using System.Threading.Tasks;

namespace ValteTor.Skill;

public sealed class SearchEngineSkill
{
    public int SearchResultNumber { get; set; }

    public ISearchEngineConnector Connector { get; set; }

    [Function]
    [Description("Perform a web search.")]
    public async Task<string> Search(
        [Description("Search query")] string query,
        [Description("Number of results to skip")] int offset = 0)
    {
        var vendor = Setting.Instance.AIService.SearchEngineVendor;
        var apiKey = Setting.Instance.AIService.SearchEngineApiKey;
        // A blank query or a missing key skips the request and returns an empty string instead of
        // an error.
        if (!String.IsNullOrWhiteSpace(query) && !string.IsNullOrWhiteSpace(apiKey))
        {
            var searchEngine = new global::ValteTor.Service.SearchEngine(vendor, apiKey);
            int searchResultNumber = Setting.Instance.AIService.SearchResultNumber;
            return await searchEngine.SearchAsync(query, searchResultNumber, offset, false);
        }

        return string.Empty;
    }
}
