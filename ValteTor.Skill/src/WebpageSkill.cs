/*
 * Reads a web page through WebpageReader and returns the title and content of its first section
 * only.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ValteTor.Core;
using ValteTor.Service;

namespace ValteTor.Skill;

/// <summary>
/// Webpage skill is a skill that allows users to extract text content from webpage HTML.
/// </summary>
public sealed class WebpageSkill
{
    [Function]
    [Description("Reads the text from the given URL webpage and returns it.")]
    public async Task<string> Read(
        [Description("webpage url")] string url)
    {
        // Only absolute URIs pass this check. Relative or malformed text returns a fixed message
        // instead of throwing.
        if (!Uri.TryCreate(url, UriKind.Absolute, out _))
        {
            return "Check the url.";
        }

        var sections = await WebpageReader.Read(url);

        // An empty section list yields a fixed failure message.
        if (sections.Count > 0)
        {
            return $"{sections.First().Title}{Environment.NewLine}{sections.First().Content}";
        }

        return "Unable to read webpage content.";
    }
}
