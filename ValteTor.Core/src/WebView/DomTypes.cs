using System;
using System.Text.Json.Serialization;

namespace ValteTor.Core.WebView;

public enum NodeType
{
    Element,
    Text
}

public enum ScrollDirection
{
    Down,
    Up,
    ToText // Scroll to specific text
}

// Structure to hold data read from JS via WebView2
public class DomExtractionResult
{
    [JsonPropertyName("elements")]
    public string Elements { get; set; } // JSON string of the element tree
    [JsonPropertyName("url")]
    public string Url { get; set; }
    [JsonPropertyName("title")]
    public string Title { get; set; }
    [JsonPropertyName("error")]
    public string Error { get; set; } // Optional error reporting from JS
}

public class ScrollData
{
    public ScrollDirection Direction { get; set; }
    public int? Amount { get; set; } // null for ToText
    public string? Text { get; set; } // null for Amount scroll

    public ScrollData() { }

    // Constructor for Amount scroll
    public ScrollData(ScrollDirection direction, int? amount)
    {
        if (direction != ScrollDirection.Down && direction != ScrollDirection.Up)
        {
            throw new ArgumentException("Direction must be Down or Up for Amount-based scroll.", nameof(direction));
        }

        Direction = direction;
        Amount = amount;
        Text = null;
    }

    // Constructor for ToText scroll
    public ScrollData(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            throw new ArgumentException("Text cannot be null or empty for ToText scroll.", nameof(text));
        }

        Direction = ScrollDirection.ToText;
        Amount = null;
        Text = text;
    }
}
