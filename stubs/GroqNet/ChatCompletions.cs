// Stands in for the unserved GroqNet package: the chat history, options and answers of Groq chat
// completions, mapped to the OpenAI package's types.
using OpenAI.Chat;

namespace GroqNet.ChatCompletions;

public class GroqChatHistory
{
    internal List<ChatMessage> Messages { get; } = [];

    public void AddUserMessage(string content) => Messages.Add(new UserChatMessage(content));

    public void AddAssistantMessage(string content) => Messages.Add(new AssistantChatMessage(content));
}

public class GroqChatCompletionOptions(
    decimal temperature = 1.0m,
    int maxTokens = 1024,
    decimal topP = 1.0m,
    IEnumerable<string>? stop = null,
    string? responseFormat = null,
    IEnumerable<ChatTool>? tools = null)
{
    internal ChatCompletionOptions ToOpenAI()
    {
        var options = new ChatCompletionOptions
        {
            Temperature = (float)temperature,
            MaxOutputTokenCount = maxTokens,
            TopP = (float)topP,
        };
        foreach (var sequence in stop ?? [])
            options.StopSequences.Add(sequence);
        if (responseFormat == "json_object")
            options.ResponseFormat = ChatResponseFormat.CreateJsonObjectFormat();
        foreach (var tool in tools ?? [])
            options.Tools.Add(tool);
        return options;
    }
}

public record GroqMessage(string Content);

public record GroqChoice(GroqMessage Message);

public record GroqChatCompletions(List<GroqChoice> Choices);

public record GroqDelta(string? Content);

public record StreamingChoice(GroqDelta Delta);

public record StreamingUpdate(List<StreamingChoice> Choices);
