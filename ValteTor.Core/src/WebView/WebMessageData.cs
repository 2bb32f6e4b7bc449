/*
 * Message with Type, Result and Error strings; with no attributes, serializers use the property
 * names as written.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace ValteTor.Core.WebView;

public class WebMessageData
{
    public string Type { get; set; }
    public string Result { get; set; }
    public string Error { get; set; }
}
