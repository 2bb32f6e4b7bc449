/*
 * Web search through SerpApi (https://serpapi.com, or the setting's ServiceEndpoint when set).
 * SerpApiSearch sends one search and turns its organic results into prompt text; connectors such
 * as GoogleSearchConnector set the engine's parameters.
 */
using System.Collections;
using System.Text;
using System.Text.Json.Nodes;
using ValteTor.Core;

namespace ValteTor.Service.SerpApi;

public abstract class SerpApiConnector(string apiKey) : ISearchEngineConnector, IWebSearchEngineConnector
{
    protected string ApiKey { get; } = apiKey;

    public abstract Task<string> SearchAsync(string query, int count, int offset, bool includeImages = false);

    /// <summary>
    /// Blocks the calling thread until SearchAsync completes, for callers of
    /// IWebSearchEngineConnector that need a synchronous result.
    /// </summary>
    public string Search(string query, int count, int offset) => SearchAsync(query, count, offset).GetAwaiter().GetResult();
}

public class SerpApiSearch(Hashtable parameters, string apiKey)
{
    private const string SERPAPI_HOST = "https://serpapi.com";
    private static readonly HttpClient HttpClient = new();

    public string CreatePrompt()
    {
        var host = Setting.Instance.AIService.ProvideHost(SERPAPI_HOST);
        // Builds the query from the caller's parameters plus api_key, escaping each value. A null
        // value becomes empty, so ("q", "rust book") gives q=rust%20book and ("num", null) gives
        // num=.
        var query = string.Join("&", parameters.Cast<DictionaryEntry>()
            .Append(new DictionaryEntry("api_key", apiKey))
            .Select(entry => $"{entry.Key}={Uri.EscapeDataString(entry.Value?.ToString() ?? string.Empty)}"));

        // The engine in the URL is always google, and the request blocks the thread until the JSON
        // arrives.
        var json = HttpClient.GetStringAsync($"{host}/search.json?engine=google&{query}").GetAwaiter().GetResult();
        var prompt = new StringBuilder();
        // A reply without an organic_results array gives an empty prompt. Each result adds its
        // position and title, its link, its snippet and a blank line.
        foreach (var result in JsonNode.Parse(json)?["organic_results"]?.AsArray() ?? [])
        {
            prompt.AppendLine($"[{result?["position"]}] {result?["title"]}");
            prompt.AppendLine($"{result?["link"]}");
            prompt.AppendLine($"{result?["snippet"]}");
            prompt.AppendLine();
        }

        // Trim drops the blank line after the last result.
        return prompt.ToString().Trim();
    }
}
