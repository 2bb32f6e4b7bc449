/*
 * Sends a chat history to a hosted chat-completion model and either returns the whole reply
 * appended to the history or yields the reply text as it streams. Both paths first turn history
 * messages into SDK chat messages through the overridable ConvertToChatMessages, so a subclass can
 * change how messages are built without touching the request logic.
 */
using ValteTor.Core;
using OpenAI;
using OpenAI.Chat;
using System.ClientModel;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace ValteTor.Service.OpenAI;

public class OpenAITextServiceConnector : TextServiceConnector
{
    /// <summary>
    /// The model id is resolved once from the service type, and the client stays bound to that
    /// model for the life of this instance.
    /// </summary>
    public OpenAITextServiceConnector(string apiKey, AIServiceTypeKind aiServiceType = AIServiceTypeKind.OpenAI)
    {
        DeploymentNameOrModelId = OpenAIConfigProvider.ProvideModel(aiServiceType);
        Client = new ChatClient(DeploymentNameOrModelId, new ApiKeyCredential(apiKey), OpenAIConfigProvider.ProvideClientOptions());
    }

    /// <summary>
    /// For vendors with an OpenAI-style API of their own.
    /// </summary>
    protected OpenAITextServiceConnector(string modelId, string apiKey, OpenAIClientOptions options)
    {
        DeploymentNameOrModelId = modelId;
        Client = new ChatClient(modelId, new ApiKeyCredential(apiKey), options);
    }


    private ChatClient Client { get; }
    private string DeploymentNameOrModelId { get; }

    public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, CancellationToken cancellationToken)
    {
        Verifier.NotNull(Client, nameof(Client));

        var chatMessages = await ConvertToChatMessages(chatHistory, cancellationToken);

        var response = await Client.CompleteChatAsync(chatMessages, cancellationToken: cancellationToken);
        // Only the first content part's text is kept, and First throws if the reply has no content
        // parts.
        var answer = response.Value.Content.First().Text;

        // The same history object is changed and returned, so the caller's instance now ends with
        // the reply.
        chatHistory.AddAssistantMessage(answer);

        return chatHistory;
    }

    public override async IAsyncEnumerable<string> GenerateStreamingAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        Verifier.NotNull(Client, nameof(Client));

        var chatMessages = await ConvertToChatMessages(chatHistory, cancellationToken);

        AsyncCollectionResult<StreamingChatCompletionUpdate> completionUpdates = Client.CompleteChatStreamingAsync(chatMessages, cancellationToken: cancellationToken);

        // Each update may carry zero or more content parts, so an update without text yields
        // nothing; unlike RunInternalAsync, nothing is added to chatHistory here.
        await foreach (StreamingChatCompletionUpdate completionUpdate in completionUpdates)
        {
            foreach (var contentPart in completionUpdate.ContentUpdate)
            {
                yield return contentPart.Text;
            }
        }
    }



    protected virtual Task<IEnumerable<ChatMessage>> ConvertToChatMessages(ChatHistory chatHistory, CancellationToken cancellationToken)
    {
        var chatMessages = new List<ChatMessage>();

        foreach (var item in chatHistory.Messages)
        {
            // Roles are matched by label: "guide" is handled like "system", and any other label is
            // dropped without error.
            switch (item.Role.Label)
            {
                case "guide":
                case "system":
                    // When the inference-model setting is on, system text is sent in the assistant
                    // role instead of the system role.
                    if (Setting.Instance.AIService.IsUseInferenceModel)
                    {
                        chatMessages.Add(new AssistantChatMessage(item.Content));
                    }
                    else {
                        chatMessages.Add(new SystemChatMessage(item.Content));
                    }
                    break;
                case "user":
                    chatMessages.Add(new UserChatMessage(item.Content));
                    break;
                case "assistant":
                    chatMessages.Add(new AssistantChatMessage(item.Content));
                    break;                
            }
        }

        return Task.FromResult((IEnumerable<ChatMessage>)chatMessages);
    }
}
