/*
 * Works on a Bitmap copy of the given image, so rotating and flipping never change the caller's
 * image. Save stores the edited copy in SavedImage and closes with OK. When canSave is false, the
 * Save button is disabled and the edits can only be viewed.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Rotates and flips a picture; Save hands back the edited copy. Without canSave the picture
    /// is only shown.
    /// </summary>
    public class ImageEditorForm : XtraForm
    {
        readonly PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public ImageEditorForm(Image image, bool canSave)
        {
            Text = "Edit Image";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 420);
            // new Bitmap(image) makes an independent copy, so the RotateFlip calls below change
            // only this copy.
            pictureBox.Image = new Bitmap(image);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            // Rotate270 is a quarter turn counter-clockwise, which is a turn to the left.
            AddButton(buttons, "Rotate left", RotateFlipType.Rotate270FlipNone);
            AddButton(buttons, "Rotate right", RotateFlipType.Rotate90FlipNone);
            // FlipX mirrors the image from left to right.
            AddButton(buttons, "Flip", RotateFlipType.RotateNoneFlipX);
            var save = new SimpleButton { Text = "Save", Enabled = canSave };
            save.Click += (s, e) =>
            {
                SavedImage = pictureBox.Image;
                DialogResult = DialogResult.OK;
            };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(save);
            buttons.Controls.Add(cancel);
            Controls.Add(pictureBox);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        void AddButton(Control parent, string text, RotateFlipType rotateFlip)
        {
            var button = new SimpleButton { Text = text };
            button.Click += (s, e) =>
            {
                // RotateFlip changes the bitmap in place and the PictureBox is not told about it,
                // so Refresh is needed to repaint.
                pictureBox.Image.RotateFlip(rotateFlip);
                pictureBox.Refresh();
            };
            parent.Controls.Add(button);
        }

        /// <summary>
        /// Stays null unless Save was clicked; it is the same Bitmap object the picture box
        /// displays.
        /// </summary>
        public Image SavedImage { get; private set; }
    }
}
