/*
 * Edits one picture. The caller sets SelectedImage, shows the dialog, and on OK reads
 * SelectedImage back; it is null if Clear was used. Load uses the PictureEdit's own load, which
 * prompts for an image file.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Picks the picture shown for a user in the scheduler.
    /// </summary>
    public class UserDisplayPictureForm : XtraForm
    {
        readonly PictureEdit pictureEdit = new PictureEdit { Dock = DockStyle.Fill };

        public UserDisplayPictureForm()
        {
            Text = "Display Picture";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 300);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            var load = new SimpleButton { Text = "Load..." };
            load.Click += (s, e) => pictureEdit.LoadImage();
            var clear = new SimpleButton { Text = "Clear" };
            // Null means no picture is selected.
            clear.Click += (s, e) => pictureEdit.Image = null;
            // With right-to-left flow the first control added sits rightmost, so on screen the
            // order is Load, Clear, OK, Cancel.
            buttons.Controls.AddRange(new Control[] { cancel, ok, clear, load });
            Controls.Add(pictureEdit);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public Image SelectedImage
        {
            get => pictureEdit.Image;
            set => pictureEdit.Image = value;
        }
    }
}
