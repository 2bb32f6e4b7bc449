namespace ValteTor.Core;

/// <summary>
/// Who wrote a message. "guide" is the role of agent (persona) prompts.
/// </summary>
public sealed record AuthorRole(string Label)
{
    public static readonly AuthorRole System = new("system");
    public static readonly AuthorRole User = new("user");
    public static readonly AuthorRole Assistant = new("assistant");
    public static readonly AuthorRole Guide = new("guide");
}

public enum MessageContentTypeKind
{
    Text,
    Image
}

/// <summary>
/// One message of a chat. Items hold the parts of a message made of several contents
/// (the first a text prompt, the last an image).
/// </summary>
public class MessageContent(AuthorRole role, string content, List<MessageContent>? items = null)
{
    public AuthorRole Role { get; } = role;
    public string Content { get; set; } = content;
    public List<MessageContent>? Items { get; } = items;
    public virtual MessageContentTypeKind MessageContentType => MessageContentTypeKind.Text;
}

/// <summary>
/// An image part of a message; Content is the path of the image file.
/// </summary>
public class ImageContent(string path, string mimeType) : MessageContent(AuthorRole.User, path)
{
    public string MimeType { get; } = mimeType;
    public override MessageContentTypeKind MessageContentType => MessageContentTypeKind.Image;
}

/// <summary>
/// The messages of a conversation. Connectors and functions append their answer to the
/// history they are given and return that same history.
/// </summary>
public class ChatHistory
{
    public ChatHistory()
    {
    }

    public ChatHistory(string systemMessage)
    {
        AddSystemMessage(systemMessage);
    }

    public List<MessageContent> Messages { get; } = [];

    public bool IsAgentChatStarted { get; set; }

    public MessageContent? LastContent => Messages.LastOrDefault();

    public MessageContent? SystemMessage => Messages.FirstOrDefault(message => message.Role == AuthorRole.System);

    public void AddSystemMessage(string content) => Messages.Add(new MessageContent(AuthorRole.System, content));

    public void AddUserMessage(string content) => Messages.Add(new MessageContent(AuthorRole.User, content));

    public void AddAgentMessage(string content) => Messages.Add(new MessageContent(AuthorRole.Guide, content));

    /// <param name="isCompleted">Passed as false by the Groq connectors; the message is added the same way.</param>
    public void AddAssistantMessage(string content, bool isCompleted = true) => Messages.Add(new MessageContent(AuthorRole.Assistant, content));

    public void Clear()
    {
        Messages.Clear();
        IsAgentChatStarted = false;
    }
}

public class PlanChatHistory : ChatHistory;

/// <summary>
/// The one conversation the main window and the text handling screen share.
/// </summary>
public static class ChatHistoryProvider
{
    private static ChatHistory _chatHistory = new();

    public static ChatHistory Provide() => _chatHistory;

    public static void InitializeChat(ChatHistory chatHistory) => _chatHistory = chatHistory;
}
