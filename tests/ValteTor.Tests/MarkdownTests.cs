/*
 * Checks that ConvertMarkdownToHtml renders ordinary Markdown and keeps an "[Action]:" line as
 * plain span text. It also checks that raw XML is escaped into a code element instead of passing
 * through as markup.
 */
using ValteTor.Core;
using Xunit;

namespace ValteTor.Tests;

public class MarkdownTests
{
    [Fact]
    public void ConvertMarkdownToHtml_RendersMarkdown_KeepsActionLinesAndShowsXmlAsCode()
    {
        Assert.Contains("<strong>bold</strong>", MarkdownConverter.ConvertMarkdownToHtml("**bold**"));
        Assert.Contains("<span>[Action]: Run(input = x)</span>", MarkdownConverter.ConvertMarkdownToHtml("[Action]: Run(input = x)"));
        Assert.Contains("<code>&lt;plan&gt;", MarkdownConverter.ConvertMarkdownToHtml("<plan><step/></plan>"));
    }
}
