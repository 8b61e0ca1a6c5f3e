/*
 * A fixed-size dialog, centred on its parent, that shows an error picture, a warning text from the
 * resources and an OK button. The OK button both closes the dialog with DialogResult.OK and
 * answers the Enter key.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Signature
{
    /// <summary>
    /// Shown when the signature pad cannot be connected.
    /// </summary>
    public class SignaturePadConnectionErrorForm : XtraForm
    {
        public SignaturePadConnectionErrorForm()
        {
            Text = "Signature Pad Not Connected";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 130);

            // Giving the button a DialogResult makes a click close the form without any Click
            // handler.
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(333, 98), Size = new Size(75, 23) };
            Controls.Add(new PictureBox { Image = Properties.Resources.usb_connector_error_64, Location = new Point(12, 12), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom });
            // Vertical auto-size keeps the 320-pixel width and grows the label downward to fit the
            // resource text.
            Controls.Add(new LabelControl { Text = Properties.Resources.SignatureCapturePad64bitDriverWarning, Location = new Point(88, 12), AutoSizeMode = LabelAutoSizeMode.Vertical, Width = 320 });
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
