/*
 * Exposes one function that fetches a webpage through WebpageReader and returns the first page's
 * title and text.
 */
using ValteTor.Core;
using ValteTor.Service;
using System.ComponentModel;
using static System.Environment;

namespace ValteTor.Skill;

public sealed class WebpageHandler
{
    [Function]
    [Description("Reads the text from the given URL webpage and returns it.")]
    public async Task<string> Read([Description("webpage url")] string url)
    {
        // Relative or malformed URLs get a message string, not an exception.
        if (!Uri.TryCreate(url, UriKind.Absolute, out _))
        {
            return "Check the url.";
        }

        var pages = await WebpageReader.Read(url);
        if (pages.Count > 0)
        {
            // Title and content are joined by the platform newline.
            return pages.First().Title + NewLine + pages.First().Content;
        }

        return "Unable to read webpage content.";
    }
}
