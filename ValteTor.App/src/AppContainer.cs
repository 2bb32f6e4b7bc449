using Microsoft.Web.WebView2.Wpf;

namespace ValteTor.App;

/// <summary>
/// The main window's answer view, which NoLicenseForm navigates to the licence request page.
/// </summary>
public static class AppContainer
{
    public static WebView2 WebView { get; set; }
}
