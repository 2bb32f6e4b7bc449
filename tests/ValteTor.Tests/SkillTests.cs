/*
 * Runs skills from the store that the assist worker loads, each through Run. Run puts named string
 * arguments into a new WorkerContext in the static AIWorkEnv, so each call replaces the context of
 * the one before. Other tests cover: loading despite an assembly whose skill type cannot be
 * resolved, events that a subscriber answers, a persona skill and a prompt skill answering through
 * the instruction worker, script writing with voice casting, and MP3 merging.
 */
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Text.Json;
using NLayer;
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Service;
using ValteTor.Skill;
using ValteTor.Skill.Automation;
using Xunit;

namespace ValteTor.Tests;

public class SkillTests
{
    /// <summary>Runs a function of the store with the given worker context variables and returns its answer.</summary>
    internal static async Task<string> Run(string skill, string function, params (string Name, string Value)[] variables)
    {
        // Each name and value pair becomes a context variable that the skill function reads as its
        // argument.
        var context = new VariableDictionary();
        foreach (var (name, value) in variables)
            context.Set(name, value);
        AIWorkEnv.WorkerContext = new WorkerContext(context);
        // Passes a null connector with a new setting and a new history, and returns the content of
        // the last message in the history that comes back. An unknown skill or function makes the
        // null-forgiving access throw NullReferenceException.
        var history = await AIWorkEnv.SkillStore!.FindFunction(skill, function)!.RunAsync(null!, new(), new());
        return history.LastContent!.Content;
    }

    [Fact]
    public async Task TextSkills_RunFromTheStore()
    {
        // A loaded assembly whose skill type needs an assembly that is not there.
        var missing = new PersistedAssemblyBuilder(new AssemblyName("MissingDependency"), typeof(object).Assembly);
        // The base type is created in a builder that is never saved or loaded, so any assembly
        // that derives from it refers to a type the runtime cannot resolve.
        var missingBase = missing.DefineDynamicModule("MissingDependency").DefineType("MissingBase", TypeAttributes.Public);
        missingBase.CreateType();
        var broken = new PersistedAssemblyBuilder(new AssemblyName("BrokenSkills"), typeof(object).Assembly);
        // The derived type has a public Skill-suffixed name in the ValteTor.Skill namespace, like
        // the real skill types.
        broken.DefineDynamicModule("BrokenSkills").DefineType("ValteTor.Skill.BrokenSkill", TypeAttributes.Public, missingBase).CreateType();
        using var image = new MemoryStream();
        broken.Save(image);
        // Only BrokenSkills is loaded, so resolving its type fails. Loading the store afterwards
        // must still find TextSkill and StaticTextSkill.
        Assembly.Load(image.ToArray());

        StandInFixture.BuildAssist();

        Assert.Equal("abcd", await Run("TextSkill", "Concat", ("input", "ab"), ("input2", "cd")));
        Assert.Equal("SUNDAY", await Run("StaticTextSkill", "Uppercase", ("input", "sunday")));
    }

    [Fact]
    public async Task FileSystemSkill_WritesListsAndReadsInTheOutputFolder_AndKeepsOutOfIt()
    {
        StandInFixture.BuildAssist();

        // Paths are relative to the output folder. The written file is listed under notes and read
        // back, and a path climbing out with ../ must be refused with a SecurityError result.
        var written = await Run("FileSystemSkill", "WriteTextFile", ("relativeFileName", "notes/plan.txt"), ("content", "Buy milk."), ("fileDescription", "todo"));
        var listed = await Run("FileSystemSkill", "ListDirectoryContents", ("relativePath", "notes"), ("type", "Output"));
        var read = await Run("FileSystemSkill", "ReadTextFileFromOutput", ("relativePath", "notes/plan.txt"));
        var outside = await Run("FileSystemSkill", "ReadTextFileFromOutput", ("relativePath", "../data/setting.json"));
        // The Data property is itself a JSON text that maps file names to descriptions, which is
        // why it is deserialised again below.
        var described = JsonDocument.Parse(await Run("FileSystemSkill", "GetFilesInFolderInformation", ("relativeFolderPath", "notes"))).RootElement.GetProperty("Data").GetString()!;

        Assert.Contains("\"IsSuccess\":true", written);
        Assert.Contains("\"RelativePath\":\"notes/plan.txt\"", listed);
        Assert.Equal("Buy milk.", JsonDocument.Parse(read).RootElement.GetProperty("Data").GetString());
        Assert.Contains("SecurityError", outside);
        Assert.Equal(["plan.txt"], JsonSerializer.Deserialize<Dictionary<string, string>>(described)!.Keys);
    }

    [Fact]
    public async Task CodingSkill_GathersTheSourcesOfOneExtension()
    {
        StandInFixture.BuildAssist();
        // The sources go under the program's input folder, with one file in a subfolder and one
        // file of another extension.
        var folder = Path.Combine(ValteTor.Core.FolderFileProvider.Instance.InputFolderPath, "app");
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        File.WriteAllText(Path.Combine(folder, "Main.cs"), "class Main {}");
        File.WriteAllText(Path.Combine(folder, "sub", "Util.cs"), "class Util {}");
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "not code");

        var sources = await Run("CodingSkill", "ReadAllFilesByLanguage", ("folderName", "app"), ("languageExtension", "cs"));

        // Subfolders are included and only .cs files match, which makes 2 files; the .txt file is
        // left out.
        Assert.Contains("Found 2 files", sources);
        Assert.Contains("class Main {}", sources);
        Assert.Contains("class Util {}", sources);
        Assert.DoesNotContain("not code", sources);
        // A folder name of ".." gives an error text instead of a listing of the folder above.
        Assert.StartsWith("Error", await Run("CodingSkill", "ReadAllFilesByLanguage", ("folderName", ".."), ("languageExtension", "json")));
    }

    [Fact]
    public async Task ClipboardSkill_WritesThenReadsTheClipboard()
    {
        StandInFixture.BuildAssist();

        await Run("ClipboardSkill", "Write", ("content", "copied text"));

        // Reads the clipboard directly to show that Write reached it, then reads it again through
        // the skill.
        Assert.Equal("copied text", ClipboardHelper.GetText());
        Assert.Equal("copied text", await Run("ClipboardSkill", "Read"));
    }

    [Fact]
    public async Task SearchSkills_ReturnResultsForAQuery_AndPageWithTheOffset()
    {
        StandInFixture.BuildAssist();

        var first = await Run("SearchSkill", "Search", ("query", "blue whale"));
        // An offset of 3 skips the first three results, so result 4 appears. A count of 2 limits
        // Google to results 1 and 2.
        var next = await Run("SearchSkill", "Search", ("query", "blue whale"), ("offset", "3"));
        var google = await Run("GoogleSkill", "Search", ("query", "red fox"), ("count", "2"));

        Assert.Contains("[1] blue whale - result 1", first);
        Assert.DoesNotContain("result 4", first);
        Assert.Contains("[4] blue whale - result 4", next);
        Assert.Contains("[2] red fox - result 2", google);
        Assert.DoesNotContain("result 3", google);
    }

    [Fact]
    public async Task WebpageSkill_ReadsTheTitleAndTextOfAPage()
    {
        StandInFixture.BuildAssist();
        using var site = LibraryTests.Serve(out var url, new() { ["/"] = "<title>Tides</title><body><script>x()</script><p>The moon pulls the sea.</p></body>" });

        // The script text is dropped. The title and the paragraph text are joined with
        // Environment.NewLine.
        Assert.Equal($"Tides{Environment.NewLine}The moon pulls the sea.", await Run("WebpageSkill", "Read", ("url", url)));
    }

    [Fact]
    public async Task AskTheUserSkills_ReturnTheAnswerTheSubscriberGives()
    {
        StandInFixture.BuildAssist();
        // Each subscriber completes the request's CompletionSource, and that value is the skill's
        // answer. The events are static, so the finally block removes the handlers to keep them
        // out of other tests.
        EventHandler<UserSkill.UserInputRequestEventArgs> user = (_, e) => e.CompletionSource.SetResult($"yes to {e.Request}");
        // One handler serves both support skills, and UserSupportType in the answer tells which
        // skill asked.
        EventHandler<UserInputRequestEventArgs> support = (_, e) => e.CompletionSource.SetResult($"{e.UserSupportType}: {e.Request}");
        UserSkill.InputRequested += user;
        UserSupportSkill.InputRequested += support;
        ResearchUserSupportSkill.InputRequested += support;
        try
        {
            Assert.Equal("yes to Proceed?", await Run("UserSkill", "OnInputRequested", ("input", "Proceed?")));
            Assert.Equal("Message: Review?", await Run("UserSupportSkill", "OnInputRequested", ("request", "Review?")));
            Assert.Equal("Research: Scope?", await Run("ResearchUserSupportSkill", "OnInputRequested", ("request", "Scope?")));
        }
        finally
        {
            UserSkill.InputRequested -= user;
            UserSupportSkill.InputRequested -= support;
            ResearchUserSupportSkill.InputRequested -= support;
        }
    }

    [Fact]
    public async Task MarketDataSkill_GivesThePrice_AndIndicatorsOnTheNewestCandle()
    {
        StandInFixture.BuildAssist();

        var price = decimal.Parse(await Run("MarketDataSkill", "GetCurrentPriceAsync"), CultureInfo.InvariantCulture);
        var indicators = JsonDocument.Parse(await Run("MarketDataSkill", "CalculateTechnicalIndicators", ("interval", "FiveMinutes"))).RootElement;

        // The indicators' current price must lie within 0.1% of the price fetched just before,
        // since the price can move between the two calls. RSI must lie in its 0 to 100 range.
        Assert.InRange(indicators.GetProperty("CurrentPrice").GetDecimal(), price * 0.999m, price * 1.001m);
        Assert.InRange(indicators.GetProperty("RSI").GetDecimal(), 0, 100);
    }

    [Fact]
    public async Task TradeSkill_PlacesAnOrder()
    {
        StandInFixture.BuildAssist();

        var order = JsonDocument.Parse(await Run("TradeSkill", "CreateOrder", ("side", "Buy"), ("quantity", "0.01"), ("leverage", "5"))).RootElement;

        Assert.True(Guid.TryParse(order.GetProperty("OrderId").GetString(), out _));
        // The position reports the leverage of 5 given to CreateOrder.
        Assert.Equal(5, JsonDocument.Parse(await Run("TradeSkill", "GetPosition")).RootElement.GetProperty("Leverage").GetDecimal());
    }

    /// <summary>
    /// Wraps an instruction worker, keeps the last history it was asked to generate from, and
    /// passes the request on unchanged.
    /// </summary>
    private sealed class HistoryRecorder(IInstructionWorker worker) : IInstructionWorker
    {
        public ChatHistory? History { get; private set; }

        public Task<ChatHistory> GenerateAsync(GenerationRequest request, CancellationToken cancellationToken = default)
        {
            History = request.ChatHistory;
            return worker.GenerateAsync(request, cancellationToken);
        }
    }

    [Fact]
    public async Task PersonaCopilot_And_PromptSkill_AnswerThroughTheInstructionWorker()
    {
        var worker = StandInFixture.BuildAssist();

        Assert.EndsWith("Explain tides.", await Run("DoctorKSkill", "RunAsync", ("input", "Explain tides.")));
        Assert.EndsWith("Write a haiku.", await Run("PromptSkill", "Run", ("prompt", "Write a haiku.")));

        var recorder = new HistoryRecorder(worker);
        // Setting the worker on a new DoctorKSkill instance changes what the loaded skill in the
        // store uses, so the recorder sees the store's call. The next call puts the real worker
        // back for later tests.
        new DoctorKSkill().SetInstructionWorker(recorder);
        await Run("DoctorKSkill", "RunAsync", ("input", "Explain tides."));
        new DoctorKSkill().SetInstructionWorker(worker);
        // The first message sent holds the Doctor K persona prompt.
        Assert.Contains("Act as **Doctor K**", recorder.History!.Messages[0].Content);
    }

    [Fact]
    public async Task StoryCasterSkill_WritesAScript_AndCastGivesEachCharacterAVoice()
    {
        StandInFixture.BuildAssist();

        // The content begins with a line break and has three speakers, two with Korean names and
        // one with an English name, each written as "name: line".
        var script = await Run("StoryCasterSkill", "GenerateScriptAsync", ("contentBrief", "A greeting"), ("content", "\n제니: 안녕하세요\n탐: 반가워요\nMia: Hello!"));
        var caster = new StoryCasterSkill();
        caster.Cast(script);

        Assert.Contains("제니: 안녕하세요", script);
        Assert.Equal(caster.Characters!.Order(), caster.CastVoices!.Keys.Order());
        // Each Korean name gets a fixed voice, while Mia gets a voice somewhere between Alloy and
        // Shimmer in the enum.
        Assert.Equal(TtsVoiceKind.Nara, caster.CastVoices["제니"]);
        Assert.Equal(TtsVoiceKind.Alex, caster.CastVoices["탐"]);
        Assert.InRange(caster.CastVoices["Mia"], TtsVoiceKind.Alloy, TtsVoiceKind.Shimmer);
        // Recording gives a voice to whom no Cast did: with no Cast run, then after a Cast of another script.
        var scene = "Mia: The tide is coming in, so we should move the boat now.\nLeo: I will fetch the ropes from the shed and meet you there.";
        // RecordAsync returns the path of the recorded file.
        Assert.True(File.Exists(await Run("StoryCasterSkill", "RecordAsync", ("script", scene))));
        await Run("StoryCasterSkill", "Cast", ("script", "Tom: Good morning, the harbour is calm today."));
        Assert.True(File.Exists(await Run("StoryCasterSkill", "RecordAsync", ("script", scene))));
    }

    [Fact]
    public async Task Mp3Merger_JoinsTwoSpeechClipsIntoOneMp3()
    {
        StandInFixture.UseVendor();
        var audioWorker = AIWorkerBuilder.BuildAudioWorker(new AIWorkEnv { ServiceType = AIServiceTypeKind.Tts });
        // Writes the clips under a speech folder in StandInFixture.WorkFolder.
        var folder = Directory.CreateDirectory(Path.Combine(StandInFixture.WorkFolder, "speech")).FullName;
        var clips = new List<string>();
        // Texts of 80 and 160 characters give clips of different lengths, named a.mp3 and b.mp3
        // after each text's first letter.
        foreach (var text in new[] { new string('a', 80), new string('b', 160) })
        {
            clips.Add(Path.Combine(folder, $"{text[0]}.mp3"));
            await audioWorker.RunTtsAsync(new TtsRequest(clips[^1], TtsVoiceKind.Nova, text));
        }
        var merged = Path.Combine(folder, "script.mp3");

        Mp3Merger.MergeMp3Files(clips, merged);

        // The merged duration must equal the sum of the clip durations to within 0.1 second, all
        // read through NLayer's MpegFile.
        Assert.Equal(clips.Sum(clip => new MpegFile(clip).Duration.TotalSeconds), new MpegFile(merged).Duration.TotalSeconds, 0.1);
    }
}
