/*
 * A secondary window that hosts a WebView2 inside a scroll viewer and adds keyboard shortcuts
 * around it. The constructor starts initialization without waiting for it, so the browser core may
 * not be ready when keys arrive. KeyDown handles reload and page navigation keys by running small
 * scroll scripts. PreviewKeyDown handles Ctrl shortcuts: it copies the selection or the page HTML,
 * copies the page's plain text, or sends that text to the owning MainWindow's Submit method.
 */
using ValteTor.Core;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ValteTor.App
{
    public partial class MultiViewWindow : Window
    {
        private MainWindow MainWindow { get; }
        public WebView2 AnswerWebView { get; private set; }

        /// <summary>
        /// The main window is stored first; Ctrl+Enter later reads its SubmitButton and calls its
        /// Submit.
        /// </summary>
        public MultiViewWindow(MainWindow mainWindow)
        {
            MainWindow = mainWindow;
            InitializeComponent();
            // InitializeWebView is async void, so the constructor returns before CoreWebView2 is
            // ready; AnswerWebView itself is assigned before the first await.
            InitializeWebView();
        }

        private async void InitializeWebView()
        {
            try
            {
                AnswerWebView = new WebView2();
                AnswerWebView.KeyDown += OnAnswerWebViewKeyDown;
                AnswerWebView.PreviewKeyDown += OnAnswerWebViewPreviewKeyDown;
                AnswerWebView.Margin = new Thickness(10);

                ChatAnswerScrollViewer.Content = AnswerWebView;
                ChatAnswerScrollViewer.Background = new SolidColorBrush(Colors.White);

                // No browser folder is given, so the installed runtime is used; the output folder
                // serves as the user data folder.
                var webView2Environment = await CoreWebView2Environment.CreateAsync(null, FolderFileProvider.Instance.OutputFolderPath, new CoreWebView2EnvironmentOptions());

                // A failure while creating the environment or binding the control shows a warning
                // box and leaves the view uninitialized.
                await AnswerWebView.EnsureCoreWebView2Async(webView2Environment);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// F5 reloads, Home and End jump to the top and bottom, and PageUp and PageDown scroll by
        /// one viewport height.
        /// </summary>
        private async void OnAnswerWebViewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                AnswerWebView.Reload();
                e.Handled = true;
            }
            else if (e.Key == Key.Home)
            {
                await AnswerWebView.ExecuteScriptAsync("window.scrollTo(0, 0);");
                e.Handled = true;
            }
            else if (e.Key == Key.End)
            {
                await AnswerWebView.ExecuteScriptAsync("window.scrollTo(0, document.body.scrollHeight);");
                e.Handled = true;
            }
            else if (e.Key == Key.PageUp)
            {
                await AnswerWebView.ExecuteScriptAsync("window.scrollBy(0, -window.innerHeight);");
                e.Handled = true;
            }
            else if (e.Key == Key.PageDown)
            {
                await AnswerWebView.ExecuteScriptAsync("window.scrollBy(0, window.innerHeight);");
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs in the preview phase, before KeyDown; the Ctrl shortcuts act only once CoreWebView2
        /// exists.
        /// </summary>
        private async void OnAnswerWebViewPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (AnswerWebView != null && AnswerWebView.CoreWebView2 != null)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        if (e.Key == Key.C)
                        {
                            // ExecuteScriptAsync returns the result JSON-encoded, so the selection
                            // is deserialized to a plain string.
                            var text = JsonConvert.DeserializeObject<string>(await AnswerWebView.CoreWebView2.ExecuteScriptAsync("window.getSelection().toString();"));
                            if (!string.IsNullOrEmpty(text))
                            {
                                Clipboard.SetText(text);
                            }
                            else
                            {
                                // With no selection, the whole body's outer HTML is copied
                                // instead; a null result copies an empty string.
                                var html = JsonConvert.DeserializeObject(await AnswerWebView.CoreWebView2.ExecuteScriptAsync("document.body.outerHTML"));
                                Clipboard.SetText(html?.ToString() ?? string.Empty);
                            }
                        }
                        else if (e.Key == Key.T)
                        {
                            // Copies the visible text of the whole body, without markup.
                            var allContent = JsonConvert.DeserializeObject(await AnswerWebView.CoreWebView2.ExecuteScriptAsync("document.body.innerText"));
                            Clipboard.SetText(allContent?.ToString() ?? string.Empty);
                        }
                        else if (MainWindow.SubmitButton.IsEnabled && e.Key == Key.Enter)
                        {
                            var allContent = JsonConvert.DeserializeObject(await AnswerWebView.CoreWebView2.ExecuteScriptAsync("document.body.innerText"))?.ToString() ?? string.Empty;
                            if (!string.IsNullOrWhiteSpace(allContent))
                            {
                                await MainWindow.Submit(allContent);
                            }
                        }
                    }
                }

                // Any key pressed with Ctrl held is marked handled, whether or not it matched a
                // shortcut above.
                e.Handled = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
            }
            catch (Exception ex)
            {
                // Errors from Ctrl+Enter, Ctrl+C and Ctrl+T are dropped silently; errors from any
                // other key are shown.
                var isShortcutKey = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (e.Key == Key.Enter || e.Key == Key.C || e.Key == Key.T);
                if (!isShortcutKey)
                {
                    MessageBox.Show(this, ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
    }
}
