/*
 * ShowUnhandledExceptionForm is the only entry point: the constructor is private, and the helper
 * shows the form modally and disposes it afterwards. The form lists the version, then every
 * exception down the InnerException chain with its type, message and stack trace. That text can be
 * copied to the clipboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Shows an error nothing else handled, with its details to copy for support.
    /// </summary>
    public class UnhandledExceptionForm : XtraForm
    {
        UnhandledExceptionForm(Exception exception, string version)
        {
            Text = "RENSATIX Desktop - Unexpected Error";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 360);
            MinimizeBox = false;

            var details = new MemoEdit { Dock = DockStyle.Fill, ReadOnly = true, Text = GetDetails(exception, version) };
            // exception?.Message lets a null exception show just the prefix, and GetDetails then
            // lists only the version.
            var message = new LabelControl { Dock = DockStyle.Top, AutoSizeMode = LabelAutoSizeMode.Vertical, Padding = new Padding(8), Text = "An unexpected error occurred: " + exception?.Message };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var close = new SimpleButton { Text = "Close", DialogResult = DialogResult.OK };
            var copy = new SimpleButton { Text = "Copy details" };
            // Copies the full text shown in the read-only memo.
            copy.Click += (s, e) => Clipboard.SetText(details.Text);
            buttons.Controls.Add(close);
            buttons.Controls.Add(copy);
            Controls.Add(details);
            Controls.Add(message);
            Controls.Add(buttons);
            AcceptButton = close;
        }

        static string GetDetails(Exception exception, string version)
        {
            var text = $"Version: {version}\r\n";
            // Walks from the outer exception to the inner ones. An exception that wraps one inner
            // exception gives the version line followed by two blocks.
            for (var e = exception; e != null; e = e.InnerException)
                text += $"\r\n{e.GetType()}: {e.Message}\r\n{e.StackTrace}\r\n";
            return text;
        }

        public static void ShowUnhandledExceptionForm(Exception exception, string version)
        {
            using (var form = new UnhandledExceptionForm(exception, version))
            {
                form.ShowDialog();
            }
        }
    }
}
