/*
 * Per-step timing and input token count. Duration is computed as EndTime minus StartTime and left
 * out of System.Text.Json output.
 */
using System;

namespace ValteTor.Core.WebView;

// Metadata for a single step
public class StepMetadata
{
    public int StepNumber { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    [System.Text.Json.Serialization.JsonIgnore]
    public TimeSpan Duration => EndTime - StartTime;
    public int InputTokens { get; set; }
}
