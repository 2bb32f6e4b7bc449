// Stands in for the unserved GenerativeAI (Gemini SDK) package: a chat that keeps its turns and
// sends them with each new request.
using GenerativeAI.Models;
using GenerativeAI.Types;

namespace GenerativeAI;

public class ChatSession
{
    private readonly GenerativeModel _model;
    private readonly List<Content> _history = [];

    internal ChatSession(GenerativeModel model) => _model = model;

    public async Task<EnhancedGenerateContentResponse> SendMessageAsync(GenerateContentRequest request, CancellationToken cancellationToken = default)
    {
        using var response = await _model.PostAsync("generateContent", Turns(request), HttpCompletionOption.ResponseContentRead, cancellationToken);
        var result = new EnhancedGenerateContentResponse(await response.Content.ReadAsStringAsync(cancellationToken));
        Remember(request, result.Text());
        return result;
    }

    public async Task StreamContentAsync(GenerateContentRequest request, Action<string> callback, CancellationToken cancellationToken = default)
    {
        using var response = await _model.PostAsync("streamGenerateContent?alt=sse", Turns(request), HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        using var reader = new StreamReader(await response.Content.ReadAsStreamAsync(cancellationToken));
        var reply = new System.Text.StringBuilder();
        while (await reader.ReadLineAsync(cancellationToken) is { } line)
        {
            if (!line.StartsWith("data:"))
                continue;
            var text = new EnhancedGenerateContentResponse(line[5..]).Text();
            if (string.IsNullOrEmpty(text))
                continue;
            reply.Append(text);
            callback(text);
        }
        Remember(request, reply.ToString());
    }

    private GenerateContentRequest Turns(GenerateContentRequest request) => new() { Contents = [.. _history, .. request.Contents] };

    private void Remember(GenerateContentRequest request, string? reply)
    {
        _history.AddRange(request.Contents);
        _history.Add(new Content([new() { Text = reply ?? string.Empty }], "model"));
    }
}
