/*
 * Enables or disables a group of buttons with one flag. An empty list changes nothing.
 */
using System.Windows.Controls;

namespace ValteTor.App;

public static class FormUtils
{
    public static void SyncButtons(bool isEnabled, params Button[] buttons)
    {
        foreach (var button in buttons)
        {
            button.IsEnabled = isEnabled;
        }
    }
}
