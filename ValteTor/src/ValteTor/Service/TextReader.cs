/*
 * Reads the pages of a text file: pages end with a form feed, and a first line "[n]" gives the
 * page's number (as WorkOutputHandler writes them); a file without form feeds is one page.
 */
using System.Text.RegularExpressions;
using ValteTor.Core.Util;

namespace ValteTor.Service;

public sealed partial class TextReader : IDisposable
{
    [GeneratedRegex(@"^\[(?<number>\d+)\]\r?\n")]
    private static partial Regex PageNumberRegex();

    public List<DocumentPage> Read(string path)
    {
        var pages = new List<DocumentPage>();
        foreach (var text in File.ReadAllText(path).Split(WorkOutputHandler.PAGE_BREAK).Select(page => page.Trim()).Where(page => page.Length > 0))
        {
            var number = PageNumberRegex().Match(text);
            pages.Add(number.Success
                ? new DocumentPage { Number = int.Parse(number.Groups["number"].Value), Content = text[number.Length..].Trim() }
                : new DocumentPage { Number = pages.Count + 1, Content = text });
        }

        return pages;
    }

    public void Dispose()
    {
    }
}
