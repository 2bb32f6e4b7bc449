/*
 * Runs text skills for the Assist worker. Each public method picks one skill function, stores the
 * request's inputs as variables in the shared AIWorkEnv.WorkerContext, and runs the function
 * against a text connector. Most methods go through the private RunAsync, which writes a non-blank
 * request.Input as the input variable and selects the connector from request.Vendor. Variables
 * such as conversations, userProblem and task stay on the shared context for later calls on the
 * same environment; only ImproveTranslation clears the context here. LoadSkillStore has to run
 * before anything looks functions up in AIWorkEnv.SkillStore.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ValteTor.Core.Function;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class InstructionWorker(AIWorkEnv workEnv) : LlmWorker(workEnv), IInstructionWorker
{
    /// <summary>
    /// The memory MemorySkill searches, handed to it when the skills load.
    /// </summary>
    public MemoryWorker? MemoryWorker { get; internal set; }

    /// <summary>
    /// Semantic functions load first. The native functions are then registered into the same store
    /// with this worker passed in, and only the finished store is published on the environment.
    /// </summary>
    public void LoadSkillStore()
    {
        var skillStore = 
            SemanticFunctionLoader.Load();
        NativeFunctionLoader.Load(this, skillStore);
        AIWorkEnv.SkillStore = skillStore;
    }

    public async Task<ChatHistory> TranslateAsync(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.Translate;
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> SummaryAsync(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.Summarize;
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> NoteGenerationAsync(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.NoteGeneration;
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> SegmentSentenceAsync(SegmentSentenceRequest request,
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.SentenceSegmentation;
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> ImproveTranslation(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.Generate;
        // Unlike the other methods, Generate runs after ClearContext. RunAsync then writes a
        // non-blank request.Input back, so that input is set after the clear.
        AIWorkEnv.WorkerContext.Variables.ClearContext();
        return await RunAsync(function, request, cancellationToken);
    }
    
    public async Task<ChatHistory> AnswerToText(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.AgentChat;
        return await RunAsync(function, request, cancellationToken);
    }

    /// <summary>
    /// Bypasses RunAsync. It always uses the configured vendor's connector and a new, empty
    /// ChatHistory, and it stores ImagePrompt as input even when the prompt is blank.
    /// </summary>
    public async Task<ChatHistory> GenerateImagePromptAsync(ImageGenerationRequest request)
    {
        var function = Pipeline.Image;
        Verifier.NotNull(function, "function");
        AIWorkEnv.WorkerContext.Variables.UpdateInput(request.ImagePrompt);
        var chatHistory = new ChatHistory();
        chatHistory = await function.RunAsync(LLMServiceConnector, request.ServiceSetting, chatHistory);
        return chatHistory;
    }

    public async Task<ChatHistory> SearchPreviewAsync(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(LLMServiceConnector, nameof(LLMServiceConnector));

        var function = Pipeline.SearchPreview;
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> PromptPreviewAsync(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(LLMServiceConnector, nameof(LLMServiceConnector));

        var function = Pipeline.PromptPreview;
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> GenerateForMemoryAsync(GenerationForMemoirRequest request,
        CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(LLMServiceConnector, nameof(LLMServiceConnector));
        // The chat log is set before the function runs and is left on the shared context
        // afterwards.
        AIWorkEnv.WorkerContext.Variables.Set("conversations", request.ChatLog);
        var function = Pipeline.GenerateForMemory;
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> GenerateAsync(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(LLMServiceConnector, nameof(LLMServiceConnector));

        if (!string.IsNullOrWhiteSpace(request.Input))
        {
            AIWorkEnv.WorkerContext.Variables.UpdateInput(request.Input);
        }

        var chatHistory = request.ChatHistory;
        // Functions run as a chain: each function's last message becomes the next function's
        // input, and its history becomes the next request's history. For functions A then B, A
        // answers the original input, and B receives A's last content as input plus A's full
        // history. With no functions, the method returns request.ChatHistory unchanged.
        foreach (var function in request.Pipeline.SkillFunctions)
        {
            chatHistory = await RunAsync(function, request, cancellationToken);
            AIWorkEnv.WorkerContext.Variables.UpdateInput(chatHistory.LastContent.Content);
            // The rebuilt request keeps the pipeline, service setting and vendor but swaps in the
            // history just returned.
            request = new GenerationRequest(request.Pipeline, request.ServiceSetting, chatHistory) { Vendor = request.Vendor };
        }

        return chatHistory;
    }

    public IAsyncEnumerable<string> GenerateStreamingAsync(
        GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        Verifier.NotNull(LLMServiceConnector, nameof(LLMServiceConnector));

        // Streams only the first function of the pipeline; First() throws
        // InvalidOperationException when SkillFunctions is empty.
        var function = request.Pipeline.SkillFunctions.First();
        return RunStreamingAsync(function, request, cancellationToken);
    }

    public async Task<string> SearchAsync(GenerationRequest request, bool includeImages = false,
        CancellationToken cancellationToken = default)
    {
        var vendor = Setting.Instance.AIService.SearchEngineVendor;
        var key = Setting.Instance.AIService.SearchEngineApiKey;

        // Without an input or a configured search API key, no search runs and the empty string is
        // returned.
        if (!string.IsNullOrWhiteSpace(request.Input) && !string.IsNullOrWhiteSpace(key))
        {
            var se = new SearchEngine(vendor, key);
            var searchResultCount = Setting.Instance.AIService.SearchResultNumber;
            return await se.SearchAsync(request.Input, searchResultCount, 0, includeImages);
        }

        return string.Empty;
    }

    public async Task<ChatHistory> GeneratePromptAsync(GenerationRequest request, CancellationToken cancellationToken = default)
    {
        var function = Pipeline.GeneratePrompt;
        // The problem text is also stored as userProblem, separate from the input variable that
        // RunAsync sets from the same value.
        AIWorkEnv.WorkerContext.Variables.Set("userProblem", request.Input);
        return await RunAsync(function, request, cancellationToken);
    }

    public async Task<ChatHistory> GenerateTaskTipAsync(GenerationRequest request,
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.GenerateTaskTip;
        AIWorkEnv.WorkerContext.Variables.Set("task", request.Input);
        return await RunAsync(function, request, cancellationToken);
    }

    private async Task<ChatHistory> RunAsync(ISkillFunction function, GenerationRequest request,
        CancellationToken cancellationToken)
    {
        if (!string.IsNullOrWhiteSpace(request.Input))
        {
            AIWorkEnv.WorkerContext.Variables.UpdateInput(request.Input);
        }
        // For Vendor None, LLMServiceConnector from settings replaces the connector just provided;
        // any other vendor runs on its own connector.
        var connector = AIServiceProvider.ProvideTextServiceConnector(request.Vendor);
        if (request.Vendor == AIServiceVendorKind.None)
        {
            connector =LLMServiceConnector;
        }
        return await function.RunAsync(connector, request.ServiceSetting, request.ChatHistory, cancellationToken);
    }

    private IAsyncEnumerable<string> RunStreamingAsync(ISkillFunction function, GenerationRequest request,
        CancellationToken cancellationToken)
    {
        // Uses the same input and connector rules as RunAsync, but returns the function's stream
        // without awaiting it.
        if (!string.IsNullOrWhiteSpace(request.Input))
        {
            AIWorkEnv.WorkerContext.Variables.UpdateInput(request.Input);
        }
        var connector = AIServiceProvider.ProvideTextServiceConnector(request.Vendor);
        if (request.Vendor == AIServiceVendorKind.None)
        {
            connector =LLMServiceConnector;
        }

        return function.RunStreamingAsync(connector, request.ServiceSetting,
            request.ChatHistory, cancellationToken);
    }

    public async Task<ChatHistory> ImprovePromptAsync(GenerationRequest request, 
        CancellationToken cancellationToken = default)
    {
        var function = Pipeline.ImprovePrompt;
        return await RunAsync(function, request, cancellationToken);
    }
}
