/*
 * Shows a dialog whose body is the Message of the given TrialVersionLimitationException, with an
 * OK button and a link to the order page, laid out the same way as the licence-inactive dialog.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module.Exceptions;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    /// <summary>
    /// Tells the user which limit of the trial version stopped the operation.
    /// </summary>
    public class TrialVersionLimitationExceptionForm : XtraForm
    {
        public TrialVersionLimitationExceptionForm(TrialVersionLimitationException exception)
        {
            Text = "RENSATIX Desktop Trial Version";
            Size = new Size(460, 220);
            StartPosition = FormStartPosition.CenterScreen;
            // The exception must not be null, because its Message is read here without a check.
            var text = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), Text = exception.Message };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            var order = new HyperlinkLabelControl { Text = "Order RENSATIX Desktop", AutoSize = true };
            order.Click += (s, e) => BrowserHelper.LaunchUrl("https://www.vendor.example/products/software/desktop/");
            buttons.Controls.Add(ok);
            buttons.Controls.Add(order);
            Controls.Add(text);
            Controls.Add(buttons);
            // Pressing Enter triggers OK, which closes the dialog with DialogResult.OK.
            AcceptButton = ok;
        }
    }
}
