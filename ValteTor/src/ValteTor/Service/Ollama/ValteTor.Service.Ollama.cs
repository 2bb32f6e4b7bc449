/*
 * Connects text, embedding and vision services to an Ollama server on localhost port 11434, with
 * model names chosen from the global ModelSetting flags. Text requests copy every message except
 * the last into an OllamaSharp Chat, then send the last message's content as the new prompt. The
 * history must therefore be non-empty, and the reply is appended as an assistant message. The
 * vision connector reuses this path with one long-lived Chat that it clears before each request
 * and sends along with an image read from disk.
 */
using Microsoft.Extensions.AI;
using OllamaSharp;
using OllamaSharp.Models;
using OllamaSharp.Models.Chat;
using System.Net; using System.Net.Http; using System.Net.Http.Json; using System.Text; using System.Text.Json; using System.Text.Json.Serialization;
using ValteTor.Core;
using ChatRole = OllamaSharp.Models.Chat.ChatRole;
using Embedding = ValteTor.Core.Embedding;
namespace ValteTor.Service.Ollama;
/// <summary>
/// For text, lightweight wins first. Otherwise preview gives qwen3:8b with inference or phi4:14b
/// without. Otherwise inference gives deepseek-r1:7b, then premium gives llama3.3:70b, else
/// gemma3:4b. For example, preview plus inference yields qwen3:8b whatever premium is. Any kind
/// other than the three listed throws.
/// </summary>
public static class OllamaConfigProvider
{ public static string ProvideModel(AIServiceTypeKind serviceType) { bool useLightweightModel = ModelSetting.IsUseLightweightModel; bool useMiddleweightModel = ModelSetting.IsUsePreviewModel; bool useInferenceModel = ModelSetting.IsUseInferenceModel; bool useHighTierModel = ModelSetting.IsUsePremiumModel; return serviceType switch
{
AIServiceTypeKind.Text => useLightweightModel ? "mistral:7b" : useMiddleweightModel ? useInferenceModel ? "qwen3:8b" : "phi4:14b" : useInferenceModel ? "deepseek-r1:7b" : useHighTierModel ? "llama3.3:70b" : "gemma3:4b", AIServiceTypeKind.Translation => "gemma3:4b", AIServiceTypeKind.Embedding => "nomic-embed-text:latest", _ => throw new InvalidOperationException(), }; } }
public class OllamaEmbeddingServiceConnector : IEmbeddingServiceConnector
{
private string Model { get; } = OllamaConfigProvider.ProvideModel(AIServiceTypeKind.Embedding); private OllamaApiClient Client { get; } = new OllamaApiClient(new Uri("http://localhost:11434"), "");
public string APIKey => string.Empty;
/// <summary>
/// Sets the model on the client before each call, then requests a 768-dimension embedding for the
/// single text.
/// </summary>
public async Task<Embedding> RunAsync(string text, CancellationToken cancellationToken = default) { Client.SelectedModel = Model; var setting = new EmbeddingGenerationOptions { Dimensions = 768 }; var embedding = await Client.GenerateEmbeddingAsync(text, setting, cancellationToken); var response = embedding.Vector; return new Embedding(response); }
public int CountTokens(string text) { return Gpt3Tokenizer.Encode(text).Count; } }
public class OllamaTextServiceConnector : TextServiceConnector
{
private OllamaApiClient Client { get; } = new OllamaApiClient(new Uri("http://localhost:11434"), ""); public OllamaTextServiceConnector() : base(string.Empty) { }
/// <summary>
/// Read on every access, so a change to the ModelSetting flags takes effect on the next request.
/// </summary>
public override string Model { get { return OllamaConfigProvider.ProvideModel(AIServiceTypeKind.Text); } }
public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting)
{
// The last message is left out of Chat.Messages and sent by SendAsync instead, so it is not added
// twice.
Client.SelectedModel = Model; var chat = new Chat(Client); ConvertToChatMessages(chatHistory, chat);
// Passes CancellationToken.None and joins the streamed tokens into one reply before storing it.
var responses = chat.SendAsync(chatHistory.LastContent.Content, CancellationToken.None); string result = await responses.StreamToEndAsync(); chatHistory.AddAssistantMessage(result);
return chatHistory; }
public override async IAsyncEnumerable<string> GenerateStreamingAsync(ChatHistory chatHistory, LlmServiceSetting requestSetting)
{
Client.SelectedModel = Model; var chat = new Chat(Client); ConvertToChatMessages(chatHistory, chat);
// Unlike RunInternalAsync, this yields each token as it arrives, takes its token from
// CancellationTokenProvider and does not add the reply to the history.
var responses = chat.SendAsync(chatHistory.LastContent.Content, CancellationTokenProvider.Provide()); await foreach (var answerToken in responses) { yield return answerToken; continue; } }
/// <summary>
/// Skips blank messages and any role other than system, guide, user or assistant; guide messages go
/// in as user turns.
/// </summary>
protected void ConvertToChatMessages(ChatHistory chatHistory, Chat chat) { foreach (var message in chatHistory.Messages.SkipLast(1)) { if (!string.IsNullOrWhiteSpace(message.Content)) { var role = message.Role.Label switch { "system" => ChatRole.System, "guide" or "user" => ChatRole.User, "assistant" => ChatRole.Assistant, _ => (ChatRole?)null }; if (role != null) { chat.Messages.Add(new Message(role, message.Content)); } } } }
}
public sealed class OllamaVisionServiceConnector : OllamaTextServiceConnector, IVisionServiceConnector
{
private readonly Chat _chat; private const string OLLAMA_HOST = "http://localhost:11434";
/// <summary>
/// Model is resolved once here, so flag changes after construction do not reach this connector's
/// chat.
/// </summary>
public OllamaVisionServiceConnector() { var httpClient = new HttpClient() { Timeout = TimeSpan.FromSeconds(300), BaseAddress = new(OLLAMA_HOST) }; var ollama = new OllamaApiClient(httpClient, ""); ollama.SelectedModel = Model; _chat = new(ollama); }
/// <summary>
/// OCR and image questions take the same path; only the request's ChatHistory is used.
/// </summary>
public async Task<ChatHistory> OcrAsync(OcrRequest request, LlmServiceSetting serviceSetting) { return await AnswerAsync(request.ChatHistory, serviceSetting); }
public async Task<ChatHistory> AnswerForImageAsync(ImageQuestionAnswerRequest request, LlmServiceSetting serviceSetting) { return await AnswerAsync(request.ChatHistory, serviceSetting); }
private async Task<ChatHistory> AnswerAsync(ChatHistory chatHistory, LlmServiceSetting serviceSetting) { return await RunInternalAsync(chatHistory, serviceSetting); }
public override async Task<ChatHistory> RunInternalAsync(ChatHistory chatHistory, LlmServiceSetting requestSetting)
{
// Acts only when the last message has items. The first item holds the instruction and the last
// holds an image path, so a single item serves as both, and an empty list makes First throw.
// Clearing first keeps earlier requests out of the shared _chat.
var systemMessage = chatHistory.SystemMessage?.Content; if (chatHistory.LastContent is { Items: not null }) { var ocrMessage = chatHistory.LastContent.Items.First().Content; var filePath = chatHistory.LastContent.Items.Last().Content; var prompt = systemMessage + ' ' + ocrMessage; byte[] imageData = await File.ReadAllBytesAsync(filePath); byte[][] imagesAsBytes = new byte[][] { imageData }; _chat.Messages.Clear(); ConvertToChatMessages(chatHistory, _chat); var responses = _chat.SendAsync(prompt, imagesAsBytes); string result = await responses.StreamToEndAsync(); chatHistory.AddAssistantMessage(result);
return chatHistory; }
// Without items, the history is returned unchanged.
return chatHistory; } }
