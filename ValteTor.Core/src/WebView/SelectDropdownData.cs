/*
 * Newtonsoft payload naming a dropdown by Index, held as a string, and the option text to choose.
 */
using Newtonsoft.Json;

namespace ValteTor.Core.WebView;

public class SelectDropdownData
{
    [JsonProperty("Index")]
    public string Index { get; set; }

    [JsonProperty("OptionText")]
    public string OptionText { get; set; }
}
