/*
 * Extends the DevExpress PictureEdit with five overlay context buttons to load, delete, capture
 * from a webcam, scan or edit the picture. Clicks are routed by each button's Name, and
 * double-click does the same as Load. Scanned and webcam images go into EditValue as JPEG bytes,
 * while edited images keep the format they had. Setting ReadOnly hides the buttons, and scan or
 * webcam failures are rethrown as REV23DesktopException.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Twain;
using ZalnoRo.ExpressApp.Module;

namespace ZalnoRo.Common.Win.Controls
{
    public class ZalnoRoPictureEdit : PictureEdit
    {
        #region Properties

        /// <summary>
        /// Passed to WebcamCaptureForm each time the webcam dialog opens.
        /// </summary>
        public string DefaultWebcamMonikerName { get; set; }
        /// <summary>
        /// Passed to TwainScanManager together with the owning form each time a scan starts.
        /// </summary>
        public string DefaultScannerName { get; set; }

        #endregion

        #region Definitions

        public ZalnoRoPictureEdit()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.Properties)).BeginInit();
            this.SuspendLayout();

            this.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Properties.Appearance.Options.UseBackColor = true;
            this.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            this.Properties.ContextButtonOptions.BottomPanelColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Properties.ContextButtonOptions.BottomPanelPadding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Properties.ContextButtonOptions.Indent = 3;
            this.Properties.ContextButtonOptions.TopPanelColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Properties.ContextButtonOptions.TopPanelPadding = new System.Windows.Forms.Padding(5, 5, 5, 5);

            DevExpress.Utils.ContextButton contextButton1 = new DevExpress.Utils.ContextButton();
            ContextButton contextButton2 = new ContextButton();
            ContextButton contextButton3 = new ContextButton();
            ContextButton contextButton4 = new ContextButton();
            ContextButton contextButton5 = new ContextButton();

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZalnoRoPictureEdit));

            contextButton1.Glyph = ((System.Drawing.Image)(resources.GetObject("contextButton1.Glyph")));
            contextButton1.Id = new System.Guid("077accf6-584c-4f4a-851b-96170316d235");
            contextButton1.Name = "LoadButton";
            contextButton1.ToolTip = "Load an image from your PC";
            contextButton1.ToolTipTitle = "Load";

            contextButton2.Alignment = ContextItemAlignment.BottomNear;
            contextButton2.Glyph = ((System.Drawing.Image)(resources.GetObject("contextButton2.Glyph")));
            contextButton2.Id = new System.Guid("eb8a146f-1468-4902-9e8b-50625421e185");
            contextButton2.Name = "DeleteButton";
            contextButton2.ToolTip = "Delete the image";
            contextButton2.ToolTipTitle = "Delete";

            contextButton3.Alignment = ContextItemAlignment.CenterNear;
            contextButton3.Glyph = ((System.Drawing.Image)(resources.GetObject("contextButton3.Glyph")));
            contextButton3.Id = new System.Guid("dc7a0b91-8234-489d-8994-24d2e263dfad");
            contextButton3.Name = "WebcamButton";
            contextButton3.ToolTip = "Acquire an image from your webcam";
            contextButton3.ToolTipTitle = "Webcam";

            contextButton4.Alignment = ContextItemAlignment.CenterFar;
            contextButton4.Glyph = ((System.Drawing.Image)(resources.GetObject("contextButton4.Glyph")));
            contextButton4.Id = new System.Guid("ea669d7c-2787-46e9-bb28-b8bc669f514f");
            contextButton4.Name = "ScanButton";
            contextButton4.ToolTip = "Acquire an image from your scanner";
            contextButton4.ToolTipTitle = "Scan";

            contextButton5.Alignment = ContextItemAlignment.MiddleTop;
            contextButton5.Glyph = ((System.Drawing.Image)(resources.GetObject("contextButton5.Glyph")));
            contextButton5.Id = new System.Guid("a403cca9-98d7-4a50-b91d-95f9aa047971");
            contextButton5.Name = "EditButton";
            contextButton5.ToolTip = "Edit the image";
            contextButton5.ToolTipTitle = "Edit";

            this.Properties.ContextButtons.Add(contextButton1);
            this.Properties.ContextButtons.Add(contextButton2);
            this.Properties.ContextButtons.Add(contextButton3);
            this.Properties.ContextButtons.Add(contextButton4);
            this.Properties.ContextButtons.Add(contextButton5);

            this.Properties.Name = "Properties";

            this.ContextButtonClick += ZalnoRoPictureEdit_ContextButtonClick;
            this.PropertiesChanged += ZalnoRoPictureEdit_PropertiesChanged;
            this.DoubleClick += ZalnoRoPictureEdit_DoubleClick;

            ((System.ComponentModel.ISupportInitialize)(this.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #region Events

        private void ZalnoRoPictureEdit_DoubleClick(object sender, EventArgs e)
        {
            this.LoadImage();
        }

        private void ZalnoRoPictureEdit_ContextButtonClick(object sender, DevExpress.Utils.ContextItemClickEventArgs e)
        {
            // Matches the Name strings set in InitializeComponent, and there is no default case,
            // so a renamed button would do nothing when clicked.
            switch (e.Item.Name)
            {
                case "LoadButton":
                    {
                        this.LoadImage();
                        break;
                    }
                case "DeleteButton":
                    {
                        this.Image = null;
                        break;
                    }
                case "WebcamButton":
                    {
                        this.ShowWebcamDialog();
                        break;
                    }
                case "ScanButton":
                    {
                        this.ScanImage();
                        break;
                    }
                case "EditButton":
                    {
                        this.ShowImageEditor();
                        break;
                    }
            }
        }
        private void ScanImage()
        {
            Image image = null;
            using (TwainScanManager manager = new TwainScanManager(this.DefaultScannerName, this.FindForm()))
            {
                try
                {
                    Image scannedImage = manager.GetImageFromScanner();
                    if (scannedImage != null)
                    {
                        // Copied while the manager is still undisposed, and only the copy is used
                        // after the using block ends.
                        image = (Image)scannedImage.Clone();
                    }
                }
                catch (Exception ex)
                {
                    // The catch sits inside the using block, so the manager is still disposed as
                    // the wrapped exception leaves it.
                    throw new REV23DesktopException(ex.Message, ex);
                }
            }
            // A null result from the scanner leaves EditValue unchanged.
            if (image == null)
            {
                return;
            }
            this.EditValue = image.ToByteArray(ImageFormat.Jpeg);
        }

        private void ShowWebcamDialog()
        {
            try
            {
                using (var webcamCaptureForm = new WebcamCaptureForm(this.DefaultWebcamMonikerName))
                {
                    webcamCaptureForm.HtmlText = null;
                    if (webcamCaptureForm.ShowDialog() == DialogResult.OK)
                    {
                        // Only an OK result writes back, and any other result keeps the current
                        // value.
                        this.EditValue = webcamCaptureForm.CapturedImage.ToByteArray(ImageFormat.Jpeg);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new REV23DesktopException(ex.Message, ex);
            }
        }

        private void ShowImageEditor()
        {
            if (this.EditValue != null)
            {
                Image image = null;
                // EditValue may hold bytes or an Image, and any other type makes the cast below
                // throw InvalidCastException.
                if (this.EditValue is byte[])
                {
                    image = ((byte[])this.EditValue).ToImage();
                }
                else
                {
                    image = (Image)this.EditValue;
                }
                if (image != null)
                {
                    // The second argument allows editing only when the control is not ReadOnly.
                    using (var imageEditorForm = new ImageEditorForm(image, this.ReadOnly == false))
                    {
                        if (imageEditorForm.ShowDialog() == DialogResult.OK)
                        {
                            // Saved with the RawFormat of the image that was opened, not always as
                            // JPEG like the scan and webcam paths.
                            this.EditValue = imageEditorForm.SavedImage.ToByteArray(image.RawFormat);
                        }
                    }
                }
            }
        }

        private void ZalnoRoPictureEdit_PropertiesChanged(object sender, EventArgs e)
        {
            foreach (ContextButton contextButton in this.Properties.ContextButtons)
            {
                // Every button, Edit included, is hidden when ReadOnly is set, and otherwise Auto
                // lets DevExpress decide when to show them.
                contextButton.Visibility = this.ReadOnly ? ContextItemVisibility.Hidden : ContextItemVisibility.Auto;
            }
        }
        #endregion
        #endregion
    }
}
