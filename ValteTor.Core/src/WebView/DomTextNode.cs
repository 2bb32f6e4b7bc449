using System.Text.Json.Serialization;

namespace ValteTor.Core.WebView;

// Represents a text node in our simplified DOM tree
public class DomTextNode : DomNode
{
    [JsonPropertyName("type")]
    public override NodeType Type => NodeType.Text;

    [JsonPropertyName("text")]
    public string Text { get; set; }
}
