/*
 * Plain cookie record. Expires and IsSession are separate properties, so code filling this must
 * keep them consistent. SameSite is free text rather than an enum.
 */
using System;

namespace ValteTor.Core.WebView;

public class Cookie
{
    public string Name { get; set; }
    public string Value { get; set; }
    public string Domain { get; set; }
    public string Path { get; set; }
    public DateTimeOffset? Expires { get; set; } // Null if session cookie
    public bool IsSecure { get; set; }
    public bool IsHttpOnly { get; set; }
    public bool IsSession { get; set; }
    public string SameSite { get; set; } // "Unspecified", "None", "Lax", "Strict"
}
