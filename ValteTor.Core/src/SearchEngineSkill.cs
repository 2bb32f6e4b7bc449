/*
 * Exposes an annotated web-search function that passes query, count and offset to a connector
 * supplied by derived classes, returning an empty string when no connector is set.
 */
using System.ComponentModel;
using System.Text.Json;

namespace ValteTor.Core;

public abstract class SearchEngineSkill
{
    [Function]
    [Description("Perform a web search.")]
    public string Search([Description("Search query")] string query, [Description("Number of results")] int count = 10, [Description("Number of results to skip")] int offset = 0)
    {
        if (Connector == null) {
            return string.Empty;
        }
        return Connector.Search(query, count, offset);
    }
    /// <summary>
    /// Protected init-only, so only derived classes can assign it, and only during object
    /// construction or initialization.
    /// </summary>
    protected IWebSearchEngineConnector Connector { get; init; }
}
