/*
 * Fetches a start page through WebScraper, then downloads each page it links to, one at a time in
 * link order, using a shared HttpClient. Every linked page's text is added under a URL header and
 * a separator line. The start page's own text is not added. Errors become lines in the returned
 * text: a failing linked page is skipped, while any other error ends collection and keeps what was
 * gathered.
 */
using System.Text;
using System.Text.RegularExpressions;
using ValteTor.Memory;
using HtmlAgilityPack;

public class WebSimpleScraper
{
    private readonly HttpClient _httpClient = new();

    public async Task<string> ScrapeAsync(string url)
    {
        var content = new StringBuilder();

        try 
        {
            var finalData = await new WebScraper(null).GetContentAsync(url);

            var doc = new HtmlDocument();
            doc.LoadHtml(finalData.Content.ToString());
            var linkNodes = doc.DocumentNode.SelectNodes("//a[@href]");

            if (linkNodes != null)
            {
                foreach (var linkNode in linkNodes)
                {
                    string? link = linkNode.GetAttributeValue("href", string.Empty);
                    // Relative links resolve against the start URL. Duplicate hrefs are not
                    // removed, so a page linked twice is fetched and appended twice.
                    if (!string.IsNullOrEmpty(link) && Uri.TryCreate(new Uri(url), link, out Uri? absoluteUri))
                    {
                        string absoluteUrl = absoluteUri.AbsoluteUri;
                        await ScrapePageAsync(absoluteUrl, content);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            content.AppendLine($"Error scraping main page {url}: {ex.Message}");
        }

        return content.ToString();
    }

    private async Task ScrapePageAsync(string url, StringBuilder content)
    {
        try 
        {
            string linkHtmlContent = await _httpClient.GetStringAsync(url);
            var doc = new HtmlDocument();
            doc.LoadHtml(linkHtmlContent);

            content.AppendLine($"링크 URL: {url}");
            content.AppendLine("링크 페이지 내용:");
            // Every whitespace run, newlines included, becomes one space, so each page's text ends
            // up on a single line.
            content.AppendLine(Regex.Replace(doc.DocumentNode.InnerText.Trim(), @"\s+", " "));
            content.AppendLine("--------------------");
        }
        catch (Exception ex)
        {
            content.AppendLine($"Error scraping linked page {url}: {ex.Message}");
        }
    }
}
