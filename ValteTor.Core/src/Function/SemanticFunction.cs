/*
 * Runs a prompt template as a skill function. AddPrompt renders the template from the worker
 * context's variables into the history. The connector then answers, either whole through RunAsync
 * or in pieces through RunStreamingAsync. SemanticFunctionLoader builds a skill store from the
 * embedded JSON list of prompts, registering one SemanticFunction per entry.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using ValteTor.Core.Prompt;
using ValteTor.Core.Prompt.Template;

namespace ValteTor.Core.Function;

/// <summary>
/// A function made of a prompt. Its instruction goes before the user's request, which is the
/// rendered request, or the history's own last message when that is already the user's.
/// </summary>
public class SemanticFunction(string skillName, string functionName, string description, IPromptTemplate promptTemplate)
    : SkillFunction(skillName, functionName, description)
{
    public IPromptTemplate PromptTemplate { get; } = promptTemplate;

    /// <summary>
    /// Each template variable becomes a parameter whose description is its own name.
    /// </summary>
    public override IReadOnlyList<FunctionParameter> Parameters =>
        PromptTemplate.VariableNames.Select(name => new FunctionParameter(name, name)).ToList();

    public override async Task<ChatHistory> RunAsync(ITextServiceConnector serviceConnector, LlmServiceSetting serviceSetting,
        ChatHistory chatHistory, CancellationToken cancellationToken = default)
    {
        AddPrompt(chatHistory);
        return await serviceConnector.RunAsync(chatHistory, serviceSetting, cancellationToken);
    }

    public override async IAsyncEnumerable<string> RunStreamingAsync(ITextServiceConnector serviceConnector,
        LlmServiceSetting serviceSetting, ChatHistory chatHistory, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The prompt is added only when enumeration starts. The assistant message is added only
        // after the last piece, so a consumer that stops early leaves the answer out of the
        // history.
        AddPrompt(chatHistory);
        var answer = new StringBuilder();
        await foreach (var piece in serviceConnector.GenerateStreamingAsync(chatHistory, serviceSetting, cancellationToken))
        {
            answer.Append(piece);
            yield return piece;
        }

        chatHistory.AddAssistantMessage(answer.ToString());
    }

    private void AddPrompt(ChatHistory chatHistory)
    {
        var (instruction, request) = PromptTemplate.Render(AIWorkEnv.WorkerContext.Variables);
        // When the history already ends with a user message, that message serves as the request
        // and the rendered request is dropped. A blank rendered request is never added.
        if (chatHistory.LastContent?.Role != AuthorRole.User && !string.IsNullOrWhiteSpace(request))
        {
            chatHistory.AddUserMessage(request);
        }

        if (!string.IsNullOrWhiteSpace(instruction))
        {
            var index = chatHistory.LastContent?.Role == AuthorRole.User ? chatHistory.Messages.Count - 1 : chatHistory.Messages.Count;
            chatHistory.Messages.Insert(index, new MessageContent(AuthorRole.System, instruction));
        }
    }
}

/// <summary>
/// Loads the semantic functions that ship with the core (SemanticFunctions.json).
/// </summary>
public static class SemanticFunctionLoader
{
    private const string RESOURCE_NAME = "ValteTor.Core.SemanticFunctions.json";

    public static ISkillStore Load()
    {
        var skillStore = new SkillStore();
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_NAME)!;
        var prompts = JsonSerializer.Deserialize<List<SemanticFunctionPrompt>>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
        foreach (var prompt in prompts)
        {
            // The JSON stores Instruction and Request as arrays of lines, and they are joined with
            // newlines here. A later entry with the same skill and name replaces an earlier one.
            var template = new PromptTemplate(string.Join("\n", prompt.Instruction), string.Join("\n", prompt.Request));
            skillStore.RegisterSkillFunction(new SemanticFunction(prompt.Skill, prompt.Name, prompt.Description, template));
        }

        return skillStore;
    }

    private record SemanticFunctionPrompt(string Skill, string Name, string Description, string[] Instruction, string[] Request);
}
