using System.Text;
using Microsoft.Web.WebView2.Wpf;
using ValteTor.Core;

namespace ValteTor.App;

/// <summary>
/// Keeps the HTML of the main window's conversation and shows it in the answer views
/// (the main window's and those of open MultiViewWindows).
/// </summary>
public class ChatComponents
{
    private readonly StringBuilder _html = new();

    public List<WebView2> WebViews { get; } = [];

    public void AddPrompt(string prompt) => Add("prompt", prompt);

    public void AddAnswer(string answer) => Add("answer", answer);

    /// <summary>
    /// Shows the conversation with an answer still being written.
    /// </summary>
    public void Show(string answer) => Navigate(_html + ToHtml("answer", answer));

    public void Clear()
    {
        _html.Clear();
        Navigate(string.Empty);
    }

    private void Add(string kind, string markdown)
    {
        _html.Append(ToHtml(kind, markdown));
        Navigate(_html.ToString());
    }

    private static string ToHtml(string kind, string markdown)
        => $"<div class=\"{kind}\">{MarkdownConverter.ConvertMarkdownToHtml(markdown)}</div>";

    private void Navigate(string body)
    {
        var html = "<html><head><meta charset=\"utf-8\"><style>.prompt{background:#eef3fb;padding:4px 8px}</style></head>" +
                   $"<body>{body}</body></html>";
        foreach (var webView in WebViews.Where(webView => webView.CoreWebView2 != null))
        {
            webView.NavigateToString(html);
        }
    }
}
