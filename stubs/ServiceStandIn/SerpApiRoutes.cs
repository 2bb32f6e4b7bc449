// Stands in for SerpApi's search (GET /search.json): organic results built from the query and paging,
// linking under the stand-in's own address.
using System.Globalization;

namespace ServiceStandIn;

internal static class SerpApiRoutes
{
    public static void Map(WebApplication app) => app.MapGet("/search.json", Search);

    private static IResult Search(HttpContext ctx)
    {
        var query = ctx.Request.Query;
        // Any non-empty api_key passes, and every result is made up from the query, with
        // total_results fixed at 1000, unlike the real search.
        if (string.IsNullOrEmpty(query["api_key"]))
            return Results.Json(new { error = "Invalid API key." }, statusCode: 401);
        string q = query["q"].ToString(), engine = query["engine"].ToString() is { Length: > 0 } e ? e : "google";
        int num = int.TryParse(query["num"], out var n) && n > 0 ? Math.Min(n, 100) : 10;
        int start = int.TryParse(query["start"], out var s) && s > 0 ? s : 0;
        var slug = Uri.EscapeDataString(q.ToLowerInvariant().Replace(' ', '-'));
        var site = $"{ctx.Request.Scheme}://{ctx.Request.Host}";
        var organic_results = Enumerable.Range(start + 1, num).Select(position => new
        {
            position,
            title = $"{q} - result {position}",
            link = $"{site}/results/{slug}/{position}",
            displayed_link = $"{ctx.Request.Host} › results › {slug}",
            snippet = $"Result {position} for \"{q}\": a page about {q}.",
        });
        return Results.Json(new
        {
            search_metadata = new { id = Guid.NewGuid().ToString("N"), status = "Success", created_at = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss UTC", CultureInfo.InvariantCulture) },
            search_parameters = new { engine, q, google_domain = query["google_domain"].ToString(), hl = query["hl"].ToString(), location_requested = query["location"].ToString(), num, start },
            search_information = new { total_results = 1000, query_displayed = q },
            organic_results,
        });
    }
}
