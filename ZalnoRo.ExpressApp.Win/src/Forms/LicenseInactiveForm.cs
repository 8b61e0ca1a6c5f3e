/*
 * Builds a fixed-size dialog, centred on screen, that says the licence is inactive and data can
 * only be viewed. When REV23LicenseContext.Instance.InactiveReason is non-empty, that reason is
 * added after a blank line. OK closes the dialog with DialogResult.OK, and the order link passes
 * the order page address to BrowserHelper.LaunchUrl.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    /// <summary>
    /// Shown after logon while the licence is not active: the program only reads data until the
    /// licence is activated again.
    /// </summary>
    public class LicenseInactiveForm : XtraForm
    {
        public LicenseInactiveForm()
        {
            Text = "RENSATIX Desktop License";
            Size = new Size(460, 220);
            StartPosition = FormStartPosition.CenterScreen;
            // The reason is read once, while the form is built, so a later change to
            // InactiveReason does not show in a dialog that is already open.
            var text = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                Text = "Your RENSATIX Desktop license is not active.\r\n\r\nYou can view your data, but nothing can be added, changed or deleted until the license is activated again."
                    + (string.IsNullOrEmpty(REV23LicenseContext.Instance.InactiveReason) ? "" : "\r\n\r\n" + REV23LicenseContext.Instance.InactiveReason)
            };
            // With RightToLeft flow the first control added, OK, sits at the right edge and the
            // order link sits to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            var order = new HyperlinkLabelControl { Text = "Order RENSATIX Desktop", AutoSize = true };
            order.Click += (s, e) => BrowserHelper.LaunchUrl("https://www.vendor.example/products/software/desktop/");
            buttons.Controls.Add(ok);
            buttons.Controls.Add(order);
            Controls.Add(text);
            Controls.Add(buttons);
            // AcceptButton lets Enter close the dialog with DialogResult.OK.
            AcceptButton = ok;
        }
    }
}
