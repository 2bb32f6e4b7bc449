/*
 * Runs a web search with the connector of the chosen search vendor.
 */
using ValteTor.Core;
using ValteTor.Service.Google;

namespace ValteTor.Service;

public interface ISearchEngineConnector
{
    Task<string> SearchAsync(string query, int count, int offset, bool includeImages = false);
}

public class SearchEngine(SearchEngineVendorKind vendor, string apiKey)
{
    /// <summary>
    /// The connector is chosen once, in the constructor. Google is the only vendor handled, and any
    /// other vendor throws NotSupportedException when the engine is created, not when it searches.
    /// </summary>
    private readonly ISearchEngineConnector _connector = vendor switch
    {
        SearchEngineVendorKind.Google => new GoogleSearchConnector(apiKey),
        _ => throw new NotSupportedException(vendor.ToString())
    };

    /// <summary>
    /// Forwards all four arguments unchanged to the chosen connector.
    /// </summary>
    public Task<string> SearchAsync(string query, int count, int offset, bool includeImages)
    {
        return _connector.SearchAsync(query, count, offset, includeImages);
    }
}
