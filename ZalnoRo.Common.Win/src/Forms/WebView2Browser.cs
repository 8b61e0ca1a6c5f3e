/*
 * Runs an OIDC sign-in in a modal window and reports the address where it ended. InvokeAsync
 * builds the form with a browser control and navigates to the start address once the form is
 * shown. It watches every navigation, and the first one whose address begins with the end address
 * is cancelled and becomes the successful result. Closing the window or cancelling the token
 * leaves the preset user-cancel result, and any exception becomes an unknown-error result. The
 * window is shown synchronously, so the returned task is already complete.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Duende.IdentityModel.OidcClient.Browser;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Shows the sign-in pages in a window of its own and hands back the address the sign-in
    /// ends on. The window hosts the system's web browser control; userDataFolder is where the
    /// browser keeps its data.
    /// </summary>
    public class WebView2Browser : IBrowser
    {
        /// <summary>
        /// Window caption and client size in pixels, each set once by the constructor.
        /// </summary>
        readonly string title;
        readonly int width;
        readonly int height;
        readonly string userDataFolder;

        public WebView2Browser(string title, int width, int height, string userDataFolder)
        {
            this.title = title;
            this.width = width;
            this.height = height;
            this.userDataFolder = userDataFolder;
        }

        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            // Preset to a cancel, so closing the window before the end address is reached reports
            // UserCancel.
            var result = new BrowserResult { ResultType = BrowserResultType.UserCancel, Error = BrowserResultType.UserCancel.ToString() };
            try
            {
                using (var form = new XtraForm { Text = title, ClientSize = new Size(width, height), StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false })
                using (var browser = new WebBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true })
                {
                    browser.Navigating += (s, e) =>
                    {
                        // This is a prefix match that ignores case, so an end address followed by
                        // a query string still matches. The whole address, query included, becomes
                        // Response.
                        if (e.Url.AbsoluteUri.StartsWith(options.EndUrl, StringComparison.OrdinalIgnoreCase))
                        {
                            // Cancelling keeps the browser from loading the redirect target.
                            // Setting DialogResult closes the modal form, which returns control
                            // from ShowDialog below.
                            e.Cancel = true;
                            result = new BrowserResult { ResultType = BrowserResultType.Success, Response = e.Url.AbsoluteUri };
                            form.DialogResult = DialogResult.OK;
                        }
                    };
                    form.Controls.Add(browser);
                    // The token may fire on another thread, so Close is sent to the form's thread
                    // with BeginInvoke. The registration is disposed right after ShowDialog
                    // returns.
                    using (cancellationToken.Register(() => form.BeginInvoke((Action)form.Close)))
                    {
                        // Navigating from Shown means the form and the browser exist on screen
                        // before the first page loads.
                        form.Shown += (s, e) => browser.Navigate(options.StartUrl);
                        form.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                result = new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = ex.Message };
            }
            return Task.FromResult(result);
        }
    }
}
