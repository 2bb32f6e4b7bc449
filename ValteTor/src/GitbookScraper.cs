/*
 * Downloads one page with the injected HttpClient and loads it into an HtmlAgilityPack document.
 * It then hands the document and its URL to HelpPageParser, which follows further links itself.
 */
using HtmlAgilityPack;

public class GitbookScraper
{
    private readonly HttpClient _httpClient;
    private readonly HelpPageParser _parser;

    public GitbookScraper(HttpClient httpClient, HelpPageParser parser)
    {
        _httpClient = httpClient;
        _parser = parser;
    }

    public async Task ScrapeAsync(string baseUrl)
    {
        var response = await _httpClient.GetAsync(baseUrl);
        var html = await response.Content.ReadAsStringAsync();

        var doc = new HtmlDocument();
        doc.LoadHtml(html);

        await _parser.ParseAsync(doc, baseUrl);
    }
}
