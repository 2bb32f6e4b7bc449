/*
 * Reads a web page: its title and its readable text (headings, paragraphs, list items), without
 * scripts and styles. A page that cannot be read gives no section.
 */
using System.Net;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace ValteTor.Service;

public record WebpageSection(string Title, string Content);

public static class WebpageReader
{
    private static readonly HttpClient HttpClient = new();

    /// <summary>
    /// Any HttpRequestException, such as a failed connection or a non-success status, gives an
    /// empty list. Other exceptions from the request reach the caller.
    /// </summary>
    public static async Task<List<WebpageSection>> Read(string url)
    {
        string html;
        try
        {
            html = await HttpClient.GetStringAsync(url);
        }
        catch (HttpRequestException)
        {
            return [];
        }

        var document = new HtmlDocument();
        document.LoadHtml(html);
        // The matches are copied with ToList before removal, so the document is not changed during
        // the enumeration. SelectNodes gives null when nothing matches, hence the empty fallback.
        foreach (var node in document.DocumentNode.SelectNodes("//script|//style|//noscript")?.ToList() ?? [])
        {
            node.Remove();
        }

        var title = Clean(document.DocumentNode.SelectSingleNode("//title")?.InnerText);
        // Blocks keep document order, and elements whose cleaned text is empty are dropped.
        var blocks = document.DocumentNode.SelectNodes("//body//*[self::h1 or self::h2 or self::h3 or self::h4 or self::p or self::li or self::pre]")
            ?.Select(node => Clean(node.InnerText)).Where(text => text.Length > 0).ToList() ?? [];
        // When the body has none of these elements, the text of the whole document is used,
        // collapsed into one line.
        var content = blocks.Count > 0 ? string.Join(Environment.NewLine, blocks) : Clean(document.DocumentNode.InnerText);

        // Returns at most one section, and none only when both title and content are empty.
        return content.Length == 0 && title.Length == 0 ? [] : [new WebpageSection(title, content)];
    }

    /// <summary>
    /// Decodes entities and collapses every run of whitespace to one space, so " A&amp;amp;B\n\t c
    /// " becomes "A&amp;B c".
    /// </summary>
    private static string Clean(string? text) => Regex.Replace(WebUtility.HtmlDecode(text ?? string.Empty), @"\s+", " ").Trim();
}
