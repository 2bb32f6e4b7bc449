/*
 * Wraps one WebView2 given at initialization and drives it with scripts. InitializeWebViewAsync
 * stores the control, enables dev tools and web messages, logs browser process failures, and
 * injects a copy helper into every new document. When a connection is reported, it also opens a
 * fixed news page. The key handler and the copy method both use the stored control, so
 * initialization must run first.
 */
using ValteTor.Core.WebView;
using ValteTor.Service;
using Microsoft.Web.WebView2.Wpf;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;

namespace ValteTor.App
{
    public class WebViewHandler
    {
		/// <summary>
		/// Set in InitializeWebViewAsync; the other methods dereference it without checks.
		/// </summary>
		private WebView2 _webView;

		public async Task InitializeWebViewAsync(WebView2 webView, bool isInternetConnected)
        {
            try
            {
				_webView = webView;

                // Settings and the script apply only if the core is already initialized; otherwise
                // the control is stored and nothing else is done.
                if (_webView.CoreWebView2 != null)
                {
					_webView.CoreWebView2.Settings.AreDevToolsEnabled = true;
					_webView.CoreWebView2.Settings.IsWebMessageEnabled = true;
					_webView.CoreWebView2.ProcessFailed += (sender, args) => WebViewSkillLogHandler.Error($"WebView2 Process failed: {args.Reason}");


					// Selects the whole body, runs the browser copy command, clears the selection
					// again, and returns whether the copy succeeded; it returns false if there is
					// no body or an error occurs.
					var script = @"
        function copyAllContentWithFormatting() {
            try {
                const selection = window.getSelection();
                const range = document.createRange();
                if (document.body) {
                    range.selectNodeContents(document.body);
                    selection.removeAllRanges();
                    selection.addRange(range);
                    const successful = document.execCommand('copy');
                    selection.removeAllRanges();
                    return successful;
                } else {
                    console.error('Document body not found.');
                    return false;
                }
            } catch (err) {
                console.error('Failed to copy: ', err);
                return false;
            }
        }
    ";
					// Registered for documents created from now on, so the page opened below has
					// the function.
					await _webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);

                    // Without a connection, no page is opened and the view keeps its current
                    // content.
                    if(isInternetConnected == true)
                    {
						_webView.CoreWebView2.Navigate("http://www.news-portal.example/news/");
					}      
				}
            }
            catch (Exception ex)
            {
                // Errors are logged with their stack trace and not rethrown, so the caller
                // continues.
                LogHandler.Error("WebView 초기화 중 예외 발생: " + ex.Message + "\nStackTrace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Arrow keys scroll by 50 pixels; PageUp and PageDown scroll 90% of the viewport, so an
        /// 800-pixel view moves 720 pixels.
        /// </summary>
        public async void OnAnswerWebViewKeyDown(System.Windows.Input.Key key)
        {
            string script = string.Empty;

            switch (key)
            {
                case Key.Escape:
                    script = "window.getSelection().removeAllRanges();";
                    break;
                case Key.Up:
                    script = "window.scrollBy(0, -50);"; // 애니메이션 없이 스크롤
                    break;
                case Key.Down:
                    script = "window.scrollBy(0, 50);"; // 애니메이션 없이 스크롤
                    break;
                case Key.PageUp:
                    script = "window.scrollBy(0, -window.innerHeight * 0.9);"; // 애니메이션 없이 스크롤
                    break;
                case Key.PageDown:
                    script = "window.scrollBy(0, window.innerHeight * 0.9);"; // 애니메이션 없이 스크롤
                    break;
                case Key.Home:
                    script = "window.scrollTo(0, 0);";
                    break;
                case Key.End:
                    script = "window.scrollTo(0, document.body.scrollHeight);";
                    break;
                case Key.Left:
                case Key.Right:
                    // 좌우 방향키는 예외 처리
                    break;
            }

            await ExecuteScriptAsync(script);
        }

		/// <summary>
		/// The view gets focus before the injected function runs; the method then returns the
		/// clipboard's plain-text form, not the formatted copy.
		/// </summary>
		public async Task<string> CopyAllContentWithFormatting()
        {
            _webView.Focus();
            await _webView.CoreWebView2.ExecuteScriptAsync("copyAllContentWithFormatting();");

            return Clipboard.GetText();
        }

        /// <summary>
        /// Returns the script result as a JSON-encoded string.
        /// </summary>
        private async Task<string> ExecuteScriptAsync(string script)
        {
            return await _webView.CoreWebView2.ExecuteScriptAsync(script);
        }
    }
}
