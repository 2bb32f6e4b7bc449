/*
 * Describes a request to the web view, such as navigating, running a script, handling dropdowns or
 * cookies. Each request carries its own TaskCompletionSource so the requester can await a string
 * reply.
 */
using System;
using System.Threading.Tasks;

namespace ValteTor.Core.WebView;

public enum WebViewRequestType
{
    Navigate, ExecuteScript, GoBack, GoForward, Scroll, SendKeys, ExtractText, ExtractHtml, CaptureScreenshot, WaitForElement,
    GetDropdownOptions, SelectDropdownOption, UploadFile, SaveCookies, LoadCookies, GetCurrentUrl
}

// EventArgs to pass request details and TaskCompletionSource
public class WebViewRequestEventArgs : EventArgs
{
    public WebViewRequestType Type { get; }
    public string? Request { get; }
    public TaskCompletionSource<string?> CompletionSource { get; }
    public object? Data { get; }

    public WebViewRequestEventArgs(WebViewRequestType type, string? request = null, object data = null)
    {
        Type = type;
        Request = request;
        Data = data;
        // A fresh source per request; whoever handles the event must complete it, or a caller
        // awaiting CompletionSource.Task never resumes.
        CompletionSource = new TaskCompletionSource<string?>();
    }
}
