/*
 * Snapshot of a page: URL, title, root of the DOM tree and element nodes keyed by integer index.
 */
using System.Collections.Generic;

namespace ValteTor.Core.WebView;

public class BrowserState
{
    public string Url { get; set; }
    public string Title { get; set; }
    public DomElementNode RootElement { get; set; }
    public Dictionary<int, DomElementNode> SelectorMap { get; set; } = new();
}
