/*
 * Runs a Google search through SerpApi, pinned to the Korean Google domain, location and language,
 * and returns the prompt text that the search object builds from the results.
 */
using ValteTor.Service.SerpApi;
using System.Collections;
using System.Net.Http;
using System.Net.Http.Json;

namespace ValteTor.Service.Google;

public class GoogleSearchConnector(string apiKey) : SerpApiConnector(apiKey)
{
    public override async Task<string> SearchAsync
      (
      string query,
      int count,
      int offset,
      bool includeImages = false
      )
    {
        // The count and offset are sent as the num and start strings, so count 10 and offset 20
        // request ten results starting at result 20.
        var search = new SerpApiSearch(new Hashtable()
        {
            { "q", query },
            { "google_domain", "google.co.kr" },
            { "location", "South Korea" },
            { "hl", "ko" },
            { "num", count.ToString() },
            { "start", offset.ToString() }
        }, ApiKey);

        return search.CreatePrompt();
    }
}
