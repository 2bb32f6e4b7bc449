using Microsoft.AspNetCore.Builder;
using ServiceStandIn;
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Service;

namespace ValteTor.Tests;

/// <summary>
/// The service stand-in (stubs/ServiceStandIn), started once for the whole test run on a free
/// loopback port. Tests that reach a vendor call UseStandIn() first.
/// </summary>
internal static class StandInFixture
{
    private static readonly Lazy<WebApplication> App = new(() => StandIn.StartAsync().GetAwaiter().GetResult());

    /// <summary>The stand-in's address, e.g. http://127.0.0.1:40123 (no trailing slash).</summary>
    public static string BaseUrl => App.Value.Urls.First();

    /// <summary>Points Setting.Instance.AIService.ServiceEndpoint at the stand-in and returns its address.</summary>
    public static string UseStandIn() => Setting.Instance.AIService.ServiceEndpoint = BaseUrl;

    /// <summary>
    /// Sets the user's settings on the stand-in: the vendor and key as the only text vendor (speech-to-text
    /// and embeddings follow it), the search engine with a key, no model flags; then builds the text
    /// connectors, as the app's start does.
    /// </summary>
    public static void UseVendor(AIServiceVendorKind vendor = AIServiceVendorKind.OpenAI, string apiKey = "test-key")
    {
        UseStandIn();
        var ai = Setting.Instance.AIService;
        (ai.Vendor, ai.ApiKey, ai.SupportVendor, ai.ThirdVendor, ai.FourthVendor, ai.FifthVendor) = (vendor, apiKey, default, default, default, default);
        (ai.SttVendor, ai.EmbeddingVendor, ai.IsUseInferenceModel, ai.IsUsePreviewModel, ai.IsUseLightweightModel) = (default, default, false, false, false);
        (ai.SearchEngineVendor, ai.SearchEngineApiKey, ai.SearchResultNumber) = (SearchEngineVendorKind.Google, "test-search-key", 3);
        AIServiceProvider.UpdateTextCompletionConnector();
    }

    /// <summary>
    /// Builds the Assist worker as the app does (it loads the skill store), on OpenAI with the given key
    /// and a fresh worker context.
    /// </summary>
    public static InstructionWorker BuildAssist(string apiKey = "test-key", string? outputFolderPath = null)
    {
        UseVendor(apiKey: apiKey);
        AIWorkEnv.WorkerContext = new WorkerContext(new VariableDictionary());
        return (InstructionWorker)AIWorkerBuilder.Build(new AIWorkEnv
        {
            WorkType = AIWorkTypeKind.Assist,
            OutputFolderPath = outputFolderPath ?? Directory.CreateDirectory(WorkFolder).FullName,
            DocumentFolderPath = Core.FolderFileProvider.Instance.DocumentsFolderPath
        });
    }

    public static readonly string WorkFolder = Path.Combine(TestSetup.DataFolder, "work");
}
