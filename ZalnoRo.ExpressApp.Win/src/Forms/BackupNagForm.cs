/*
 * Shows a backup disclaimer dialog whose OK button follows the acknowledgment check box. The
 * dialog can only end with OK after the user ticks the box, while Cancel and Escape end it with
 * Cancel.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    /// <summary>
    /// The backup disclaimer: OK only once the user confirms that backing up the database is
    /// their responsibility.
    /// </summary>
    public class BackupNagForm : XtraForm
    {
        public BackupNagForm()
        {
            Text = "RENSATIX Desktop Backups";
            Size = new Size(500, 280);
            var text = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                Text = "Your studio's data lives in the RENSATIX Desktop database on your own PC or server.\r\n\r\nYou are responsible for backing it up regularly and keeping copies off-site. The backup tool can make local backups for you."
            };
            var acknowledge = new CheckEdit { Text = "I understand that I am responsible for backing up my data.", Dock = DockStyle.Bottom, Name = "Acknowledge" };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
            // Unticking the box disables OK again.
            acknowledge.CheckedChanged += (s, e) => ok.Enabled = acknowledge.Checked;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // Docked controls lay out starting from the last one added. The buttons take the very
            // bottom, the check box sits above them and the Fill label gets the rest, so this
            // order keeps the text from covering the other controls.
            Controls.Add(text);
            Controls.Add(acknowledge);
            Controls.Add(buttons);
            CancelButton = cancel;
        }
    }
}
