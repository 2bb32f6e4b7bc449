using TextCopy;

namespace ValteTor.Skill.Automation;

/// <summary>
/// Text on the system clipboard (TextCopy: the Windows clipboard, or xsel/xclip on Linux).
/// </summary>
public static class ClipboardHelper
{
    public static string? GetText() => ClipboardService.GetText();

    public static void SetText(string text) => ClipboardService.SetText(text);
}
