namespace ValteTor.Core.WebView;

public class ActionResult
{
    public bool IsDone { get; set; } = false;
    public bool? Success { get; set; }// Null means not done

    public string ExtractedContent { get; set; } = null;
    public string Error { get; set; } = null;
    public bool IncludeInMemory { get; set; } = false; // Whether to include this result in agent's long-term memory context

    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsSuccess => string.IsNullOrEmpty(Error);

    // Convenience methods for creating results
    public static ActionResult SuccessResult(string content = null, bool includeInMem = false) => new() { ExtractedContent = content, IncludeInMemory = includeInMem };
    public static ActionResult ErrorResult(string errorMessage, bool includeInMem = true) => new() { Error = errorMessage, IncludeInMemory = includeInMem };
    public static ActionResult DoneResult(string message, bool success) => new() { IsDone = true, Success = success, ExtractedContent = message, IncludeInMemory = true };
}
