/*
 * Covers the web scrapers, the Open XML text helpers and log output. The scraper tests run against
 * pages served by Serve, which finds a free loopback port and answers from a fixed map of paths to
 * HTML until the listener is disposed. Each test owns its own site and disposes it through using.
 * The scrapers are built with no request delay and no retries.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using NLog;
using ValteTor.Core;
using ValteTor.Service;
using Xunit;

namespace ValteTor.Tests;

public class LibraryTests
{
    [Fact]
    public async Task WebpageScraper_FollowsLinks_KeepsOutDisallowedPages_AndStopsAtMaxDepth()
    {
        // robots.txt disallows /private/, so the link from the home page to /private/secret must
        // not be followed.
        using var site = Serve(out var url, new()
        {
            ["/robots.txt"] = "User-agent: *\nDisallow: /private/\n",
            ["/"] = "<p>Home page has many words.</p><a href=\"/one\">1</a><a href=\"/private/secret\">s</a>",
            ["/one"] = "<article><p>First page is allowed here.</p></article><a href=\"/two\">2</a><a href=\"/\">home</a>",
            ["/two"] = "<p>Second page lies too deep.</p>",
            ["/private/secret"] = "<p>Secret page must stay hidden.</p>",
        });
        // The start page is at depth 0, so MaxDepth 1 reaches /one, which is linked from home. It
        // does not reach /two, which is only linked from /one and would be at depth 2.
        var scraper = new WebpageScraper(new ScraperConfig { MaxDepth = 1, RequestDelayMs = 0, MaxRetryAttempts = 0 });

        // /one links back to /, and the single-match check below shows that a page reached twice
        // is read only once.
        await scraper.ScrapeAsync(url, 0, new ConcurrentDictionary<string, bool>());
        var (_, text) = await scraper.GetScrapedTextAsync();

        Assert.Contains("Home page has many words.", text);
        Assert.Single(Regex.Matches(text, "First page is allowed here."));
        Assert.DoesNotContain("Secret page", text);
        Assert.DoesNotContain("Second page", text);
    }

    [Fact]
    public async Task WebpageScraper_SavesALongTextInTheProgramsOutputFolder()
    {
        // The app's start creates the output folder.
        var outputFolderPath = Directory.CreateDirectory(Core.FolderFileProvider.Instance.OutputFolderPath).FullName;
        // The page holds 1,000 copies of "A long page." joined by spaces, which is 12 × 1000 + 999
        // = 12,999 characters. The test expects text this long to be saved to a file whose path
        // appears in the display text.
        using var site = Serve(out var url, new() { ["/"] = $"<p>{string.Join(" ", Enumerable.Repeat("A long page.", 1000))}</p>" });
        var scraper = new WebpageScraper(new ScraperConfig { MaxDepth = 1, RequestDelayMs = 0, MaxRetryAttempts = 0 });

        await scraper.ScrapeAsync(url, 0, new ConcurrentDictionary<string, bool>());
        var (display, text) = await scraper.GetScrapedTextAsync();

        // Takes the path from the "File:" line of the display text and trims trailing whitespace
        // before using it.
        var filePath = Regex.Match(display, "File: (.+)").Groups[1].Value.TrimEnd();
        Assert.Equal(outputFolderPath, Path.GetDirectoryName(filePath));
        Assert.Equal(text, File.ReadAllText(filePath));
    }

    [Fact]
    public async Task GitbookScraper_ReadsEachPageOfASharedNavOnce()
    {
        // Every page repeats the same nav, which mixes absolute links and a relative one. Each
        // page's main text must appear exactly once in the output, so a page seen again through
        // the nav is not printed again.
        const string nav = "<nav><ul><li><a href=\"/\">Home</a></li><li><a href=\"guide\">Guide</a></li><li><a href=\"/api\">API</a></li></ul></nav>";
        using var site = Serve(out var url, new()
        {
            ["/"] = nav + "<main>Welcome text</main>",
            ["/guide"] = nav + "<main>Guide text</main>",
            ["/api"] = nav + "<main>Reference text</main>",
        });
        // The scraper's text goes to Console.Out, so output is redirected into a writer. The
        // finally block restores the original writer even when the scrape throws.
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        try
        {
            // WaitAsync caps the scrape at 30 seconds and throws TimeoutException after that, so a
            // crawl that loops fails the test instead of hanging it.
            await new GitbookScraper(new HttpClient(), new HelpPageParser()).ScrapeAsync(url).WaitAsync(TimeSpan.FromSeconds(30));
        }
        finally
        {
            Console.SetOut(stdout);
        }

        foreach (var text in new[] { "Welcome text", "Guide text", "Reference text" })
            Assert.Single(Regex.Matches(output.ToString(), text));
    }

    [Fact]
    public void WordprocessingDocument_AppendedTextReadsBack()
    {
        var path = Path.Combine(TestSetup.DataFolder, "note.docx");
        // Initialize runs before AppendText. Disposing the document saves it before it is reopened
        // read-only.
        using (var document = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
        {
            document.Initialize();
            document.AppendText("First line.");
            document.AppendText("Second line.");
        }

        using var reopened = WordprocessingDocument.Open(path, false);
        // ReadText follows every paragraph with Environment.NewLine, the last one included.
        Assert.Equal("First line." + Environment.NewLine + "Second line." + Environment.NewLine, reopened.ReadText());
    }

    [Fact]
    public void LogHandler_InfoLandsInTheLogFile()
    {
        LogHandler.Initialize(true);
        LogHandler.Info("log line from the test");
        // Flush makes NLog write out buffered log events before the file is read.
        LogManager.Flush();

        Assert.Contains("log line from the test", File.ReadAllText(ValteTor.Core.FolderFileProvider.Instance.LogFilePath));
    }

    /// <summary>Serves the given pages on 127.0.0.1 at a free port; other paths answer 404.</summary>
    internal static HttpListener Serve(out string url, Dictionary<string, string> pages)
    {
        // Binding to port 0 lets the OS pick a free port. The probe is then stopped so that
        // HttpListener can take the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();

        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        _ = Task.Run(async () =>
        {
            // Once the caller disposes the listener, GetContextAsync throws. The filter swallows
            // exceptions only after listening has stopped, and the loop condition then ends the
            // loop.
            while (listener.IsListening)
            {
                try
                {
                    var context = await listener.GetContextAsync();
                    // Paths are matched on AbsolutePath, so query strings are ignored. An unknown
                    // path gets an empty body with status 404.
                    var found = pages.TryGetValue(context.Request.Url!.AbsolutePath, out var page);
                    var body = Encoding.UTF8.GetBytes(found ? page : "");
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.ContentType = "text/html";
                    await context.Response.OutputStream.WriteAsync(body);
                    context.Response.Close();
                }
                catch (Exception) when (!listener.IsListening) { }
            }
        });
        return listener;
    }
}
