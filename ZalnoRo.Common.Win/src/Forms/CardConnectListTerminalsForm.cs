/*
 * Collects a merchant id, a display text and a beep choice in a small fixed dialog. The caller
 * reads the three properties after ShowDialog returns OK. OK is refused while the merchant id is
 * blank or only whitespace. Cancel, or Escape through CancelButton, closes the dialog with Cancel.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Asks for the CardPointe merchant whose terminals are listed, and the settings the listed
    /// terminals get.
    /// </summary>
    public class CardConnectListTerminalsForm : XtraForm
    {
        readonly TextEdit textEditMerchantId = new TextEdit { Location = new Point(120, 12), Width = 210 };
        readonly TextEdit textEditDisplayText = new TextEdit { Location = new Point(120, 40), Width = 210 };
        /// <summary>
        /// Beeping is on unless the user clears it.
        /// </summary>
        readonly CheckEdit checkEditBeep = new CheckEdit { Text = "Beep when a card is read", Location = new Point(120, 68), Width = 210, Checked = true };

        public CardConnectListTerminalsForm()
        {
            Text = "CardPointe Integrated Terminals";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(342, 134);

            var ok = new SimpleButton { Text = "OK", Location = new Point(174, 100), Size = new Size(75, 23) };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(255, 100), Size = new Size(75, 23) };
            // A merchant id is required to ask for its terminals.
            ok.Click += (s, e) =>
            {
                if (!string.IsNullOrWhiteSpace(textEditMerchantId.Text))
                    DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "Merchant ID", Location = new Point(12, 15) },
                textEditMerchantId,
                new LabelControl { Text = "Display text", Location = new Point(12, 43) },
                textEditDisplayText,
                checkEditBeep,
                ok,
                cancel
            });
            // Enter clicks OK, so it goes through the same blank check.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The id is trimmed. DisplayText, by contrast, is returned exactly as typed, including any
        /// surrounding spaces.
        /// </summary>
        public string MerchantID => textEditMerchantId.Text.Trim();
        public bool Beep => checkEditBeep.Checked;
        public string DisplayText => textEditDisplayText.Text;
    }
}
