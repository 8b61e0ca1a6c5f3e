using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Takes a picture with the webcam named by its device moniker. The program carries no video
    /// capture library, so no camera can be opened here and the form says so; CapturedImage then
    /// stays null and Capture stays disabled.
    /// </summary>
    public class WebcamCaptureForm : XtraForm
    {
        public WebcamCaptureForm(string monikerName)
        {
            Text = "Webcam";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 330);

            var preview = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.Black, SizeMode = PictureBoxSizeMode.Zoom };
            var status = new LabelControl { Dock = DockStyle.Top, Padding = new Padding(6), Text = string.IsNullOrEmpty(monikerName) ? "No webcam was found." : $"The webcam '{monikerName}' could not be opened." };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var capture = new SimpleButton { Text = "Capture", Enabled = false };
            capture.Click += (s, e) =>
            {
                CapturedImage = preview.Image;
                DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(capture);
            Controls.Add(preview);
            Controls.Add(status);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public Image CapturedImage { get; private set; }
    }
}
