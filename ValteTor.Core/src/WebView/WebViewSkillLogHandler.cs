/*
 * All three levels write the message the same way, with no level prefix, through Debug.WriteLine,
 * which builds without DEBUG drop.
 */
using System.Diagnostics;

namespace ValteTor.Core.WebView;

public static class WebViewSkillLogHandler
{
    public static void Error(string message)
    {
        Debug.WriteLine(message);
    }
    public static void Warning(string message)
    {
        Debug.WriteLine(message);
    }
    public static void Info(string message)
    {
        Debug.WriteLine(message);
    }
}
