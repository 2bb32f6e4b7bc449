/*
 * System.Text.Json payload giving an element Index, as a string, and the path of the file to
 * upload.
 */
using System;
using System.Text.Json.Serialization;

namespace ValteTor.Core.WebView;

public class UploadFileData
{
    [JsonPropertyName("Index")]
    public string Index { get; set; }

    [JsonPropertyName("FilePath")]
    public string FilePath { get; set; }
}
