// Stands in for the unserved GenerativeAI (Gemini SDK) package: request and response types in the
// Gemini REST API's JSON shape.
using System.Text.Json.Nodes;

namespace GenerativeAI.Types;

public class Part
{
    public string? Text { get; set; }
}

public class Content(Part[] parts, string role)
{
    public Part[] Parts { get; } = parts;
    public string Role { get; } = role;
}

public class GenerateContentRequest
{
    public Content[] Contents { get; set; } = [];
}

public class EnhancedGenerateContentResponse(string json)
{
    private readonly JsonNode? _json = JsonNode.Parse(json);

    // The text of the first candidate's parts, or null when the answer has none.
    public string? Text()
    {
        var parts = _json?["candidates"]?[0]?["content"]?["parts"]?.AsArray();
        var texts = parts?.Select(part => part?["text"]?.GetValue<string>()).Where(text => text is not null).ToList();
        return texts is { Count: > 0 } ? string.Concat(texts) : null;
    }
}
