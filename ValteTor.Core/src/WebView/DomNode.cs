using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ValteTor.Core.WebView;

// Using System.Text.Json attributes
public abstract class DomNode
{
    [JsonPropertyName("type")]
    public abstract NodeType Type { get; }

    [JsonPropertyName("isVisible")]
    public bool IsVisible { get; set; }

    // Optional: Parent reference might help with complex traversals
    [JsonIgnore] // Avoid serializing parent up the chain
    public DomElementNode Parent { get; set; }
}

// Represents an HTML element node in our simplified DOM tree
public class DomElementNode : DomNode
{
    [JsonPropertyName("type")]
    public override NodeType Type => NodeType.Element;

    [JsonPropertyName("tagName")]
    public string TagName { get; set; }

    [JsonPropertyName("attributes")]
    public Dictionary<string, string> Attributes { get; set; } = [];
    [JsonPropertyName("children")]
    public List<DomNode> Children { get; set; } = [];

    // Interaction-Specific Properties
    [JsonPropertyName("isInteractive")]
    public bool IsInteractive { get; set; }

    [JsonPropertyName("highlightIndex")]
    public int? HighlightIndex { get; set; } // Null if not indexed, assigned during serialization

    [JsonPropertyName("xpath")]
    public string XPath { get; set; }  // Store XPath for reliability

    [JsonPropertyName("isInViewport")]
    public bool IsInViewport { get; set; }

    [JsonPropertyName("isTopElement")]
    public bool IsTopElement { get; set; } // Determined during serialization

    // Helper to get combined text content (primitive implementation)
    public string GetTextContentRecursive()
    {
        var textParts = new List<string>();
        foreach (var child in Children)
        {
            switch (child)
            {
                case DomTextNode textNode:
                    textParts.Add(textNode.Text);
                    break;
                case DomElementNode elementNode:
                    textParts.Add(elementNode.GetTextContentRecursive());
                    break;
            }
        }

        // Basic whitespace normalization
        var rawText = string.Join(" ", textParts.Where(s => !string.IsNullOrWhiteSpace(s)));
        return System.Text.RegularExpressions.Regex.Replace(rawText, @"\s+", " ").Trim();
    }
}
