/*
 * Exercises the Assist worker's text jobs against the local service that StandInFixture starts.
 * These jobs are sentence segmentation, translate, summary and note chunks, the ask and improve
 * passes, chat through a chosen vendor and task tips. It also covers PDF pages written out and
 * read back, and web page reading. Each test rebuilds the worker through BuildAssist, which resets
 * the vendor settings and the shared worker context, so no test depends on state left by another.
 * Assertions rely on the service echoing its input, which makes the text that reached it visible.
 */
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using ValteTor.Core;
using ValteTor.Core.Util;
using ValteTor.Core.Worker;
using ValteTor.Service;
using Xunit;
using TextReader = ValteTor.Service.TextReader;

namespace ValteTor.Tests;

public class TextJobTests
{
    // Seven words each, so a 300-word part ends inside a sentence.
    private static readonly List<string> Sentences = Enumerable.Range(1, 100).Select(n => $"This is sentence number {n} of many.").ToList();

    [Fact]
    public async Task SentenceCopilot_SegmentsALongTranscriptPartByPart_KeepingEverySentenceWhole()
    {
        var copilot = new SentenceCopilot(StandInFixture.BuildAssist());

        await copilot.SegmentSentenceAsync(string.Join(" ", Sentences));

        // 100 sentences of seven words make 700 words, which needs at least three parts.
        Assert.True(copilot.SegmentedSentenceTexts.Count > 2);
        // Joining the segments with newlines and splitting again must give back exactly the 100
        // sentences, so no sentence was cut or merged with its neighbour at a part boundary.
        Assert.Equal(Sentences, string.Join(Environment.NewLine, copilot.SegmentedSentenceTexts).Split(Environment.NewLine));
    }

    [Fact]
    public async Task TextHandlingCopilot_TranslatesSummarizesAndNotesEachChunkOfALongText()
    {
        var copilot = new TextHandlingCopilot(StandInFixture.BuildAssist());
        var text = string.Join(" ", Sentences);
        var chunks = LongTextHandler.ToHandlingSentence(text);
        // The text has to split into more than one chunk for the loop to cover chunking at all,
        // and every chunk has to fit the handling limit.
        Assert.True(chunks.Count > 1 && chunks.All(chunk => chunk.Length <= LongTextHandler.MAX_HANDLING_LENGTH));

        foreach (var kind in new[] { TextHandlingTypeKind.Translate, TextHandlingTypeKind.Summary, TextHandlingTypeKind.Notegen })
        {
            var answers = new List<string>();
            foreach (var chunk in chunks)
                answers.Add(await copilot.RunAsync(kind, chunk));
            // The answers, joined with single spaces, must rebuild the original text. This holds
            // only if the service returns every chunk unchanged for each of the three kinds and
            // the chunks were cut only at spaces.
            Assert.Equal(text, string.Join(" ", answers));
        }
    }

    [Fact]
    public async Task ImproveTranslation_AfterTheTextHandlingAsk_CarriesNoContextOfIt()
    {
        var worker = StandInFixture.BuildAssist();
        // TextHandlingForm's Ask: the text as context, the question as input.
        AIWorkEnv.WorkerContext.Variables.ClearContext();
        var pipeline = new Pipeline();
        pipeline.Initialize();
        var ask = new GenerationRequest(pipeline, new LlmServiceSetting(), new ChatHistory(), "What is it about?");
        // The context is set after the request is built but before GenerateAsync, and the answer
        // still contains it, so the context is read at generation time.
        AIWorkEnv.WorkerContext.Variables.UpdateContext("The asked text.");
        ask.Vendor = AIServiceVendorKind.OpenAI;
        Assert.Contains("The asked text.", (await worker.GenerateAsync(ask)).LastContent!.Content);

        // TranslationForm's improve pass.
        AIWorkEnv.WorkerContext.Variables.Set("instruction", "Make it formal.");
        var setting = ServiceSettingProvider.ProvideServiceSetting(AIServiceVendorKind.OpenAI, false, false);
        var improved = await worker.ImproveTranslation(new SegmentSentenceRequest(new Pipeline(), setting, new ChatHistory(), "A translated page."));

        // The empty context tags show that the improve pass starts with no context, even though
        // the ask above left "The asked text." in the shared variables.
        Assert.Equal("<context></context>\nA translated page.", improved.LastContent!.Content);
    }

    [Fact]
    public async Task ChatWithoutStreaming_AnswersThroughTheVendorChosenInTheWindow()
    {
        var worker = StandInFixture.BuildAssist();
        var ai = Setting.Instance.AIService;
        // Only the chosen vendor, Groq, has a key: the main vendor's connector answers nothing.
        (ai.ApiKey, ai.SupportVendor, ai.SupportApiKey) = ("", AIServiceVendorKind.Groq, "groq-key");
        // Rebuilds the connectors after the key and support vendor change, as UseVendor does after
        // its own changes.
        AIServiceProvider.UpdateTextCompletionConnector();
        var pipeline = new Pipeline();
        pipeline.Initialize();

        // MainWindow.GenerateWithAgentAsync's whole path with Groq chosen in the vendor list.
        var serviceSetting = ServiceSettingProvider.ProvideServiceSetting(AIServiceVendorKind.Groq, false, false, false);
        var chat = await worker.GenerateAsync(new GenerationRequest(pipeline, serviceSetting, new ChatHistory(), "Hello there"));

        Assert.Equal(AuthorRole.Assistant, chat.LastContent!.Role);
        Assert.EndsWith("Hello there", chat.LastContent.Content);

        // A two-step pipeline: the chat step answers the first step's output.
        pipeline.SkillFunctions.Insert(0, AIWorkEnv.SkillStore!.FindFunction("TextSkill", "Uppercase")!);
        chat = await worker.GenerateAsync(new GenerationRequest(pipeline, serviceSetting, new ChatHistory(), "Hello there"));
        Assert.EndsWith("HELLO THERE", chat.LastContent!.Content);
    }

    [Fact]
    public async Task GenerateTaskTipAsync_AnswersForTheTaskGiven()
    {
        var worker = StandInFixture.BuildAssist();
        var setting = ServiceSettingProvider.ProvideServiceSetting(AIServiceVendorKind.OpenAI, false, false);

        // What TaskManagingForm's Breakdown and Advice buttons call.
        var answer = await worker.GenerateTaskTipAsync(new GenerationRequest(new Pipeline(), setting, new ChatHistory(), "Paint the garden fence"));

        // The answer must be exactly the task text, so the request carries the task as its only
        // user content.
        Assert.Equal("Paint the garden fence", answer.LastContent!.Content);
    }

    [Fact]
    public void PdfPages_TidiedUpAndWrittenByWorkOutputHandler_ReadBackByTextReader()
    {
        var pdfPath = Path.Combine(TestSetup.DataFolder, "book.pdf");
        var pdf = new PdfDocumentBuilder();
        var font = pdf.AddStandard14Font(Standard14Font.Helvetica);
        // The second sentence starts on page 1 and ends on page 2, so TidyUp has to carry the
        // unfinished part across pages.
        pdf.AddPage(PageSize.A4).AddText("First sentence. The second runs on", 12, new PdfPoint(50, 700), font);
        pdf.AddPage(PageSize.A4).AddText("to the next page.", 12, new PdfPoint(50, 700), font);
        File.WriteAllBytes(pdfPath, pdf.Build());

        using var pdfReader = new PdfReader();
        var pages = pdfReader.Read(pdfPath);
        Assert.Equal([1, 2], pages.Select(page => page.Number));

        // As TranslationForm writes its pages: unfinished sentences move on to the next page.
        var outputPath = Path.Combine(TestSetup.DataFolder, "Translated-book.txt");
        var output = new WorkOutputHandler(outputPath);
        var context = string.Empty;
        foreach (var page in pages)
        {
            (var content, context) = LongTextHandler.TidyUp(page.Content, context);
            // The page number is written as each block's label, and TextReader later reads it back
            // as the page number.
            output.Build(content, page.Number.ToString()!);
        }
        // Finishes the output before TextReader opens the same file.
        output.EndBuild();

        using var textReader = new TextReader();
        var read = textReader.Read(outputPath);
        Assert.Equal([1, 2], read.Select(page => page.Number));
        // The carried tail "The second runs on" appears only on page 2, joined with one space to
        // the page's text.
        Assert.Equal(["First sentence.", "The second runs on to the next page."], read.Select(page => page.Content));
    }

    [Fact]
    public async Task WebpageReader_GivesTheTitleAndReadableText_AndNothingForAMissingPage()
    {
        using var site = LibraryTests.Serve(out var url, new()
        {
            ["/"] = "<html><head><title>Weather</title><style>p{}</style></head><body><script>var x;</script>" +
                    "<h1>Today</h1><p>Sunny and   warm.</p><ul><li>Wind: light</li></ul></body></html>",
        });

        var section = Assert.Single(await WebpageReader.Read(url));

        Assert.Equal("Weather", section.Title);
        // The title comes from the title element. Style and script contents are dropped, each
        // heading, paragraph and list item becomes one line, and runs of spaces collapse to one.
        Assert.Equal(string.Join(Environment.NewLine, "Today", "Sunny and warm.", "Wind: light"), section.Content);
        // A path the local site does not serve gives an empty list rather than an exception.
        Assert.Empty(await WebpageReader.Read(url + "missing"));
    }
}
