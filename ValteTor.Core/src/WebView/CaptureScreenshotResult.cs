/*
 * Newtonsoft shape for a screenshot reply; JsonProperty pins each JSON name to the exact casing
 * shown.
 */
using Newtonsoft.Json;

namespace ValteTor.Core.WebView;

public class CaptureScreenshotResult
{
    [JsonProperty("Type")]
    public string Type { get; set; }

    [JsonProperty("Result")]
    public string Result { get; set; }

    [JsonProperty("Error")]
    public string Error { get; set; }
}
