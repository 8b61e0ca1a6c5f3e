using DevExpress.XtraEditors;
using RENSATIX.Identification;
using RENSATIX.Identification.AAMVA;
using System;
using System.Windows.Forms;
using ZalnoRo.Common.Win.KeyboardEmulation;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    /// <summary>
    /// Waits for a driver's licence to be swiped or its barcode scanned: the reader types the
    /// data as keys, and a pause after the last key ends the read and closes the form. AAMVAData
    /// decodes the read data on first use, so decoding errors reach the caller there.
    /// Escape cancels; before the first key, C reads the clipboard and D the demo licence.
    /// </summary>
    public class DriversLicenseSwipeForm : XtraForm
    {
        readonly KeyboardEmulationReader keyReader = new KeyboardEmulationReader();
        readonly IdentificationReader identificationReader = new IdentificationReader();
        string data;
        AAMVAData aamvaData;
        bool started;
        LabelControl labelControlPrompt;

        public DriversLicenseSwipeForm()
        {
            InitializeComponent();
            keyReader.DoneReading += keyReader_DoneReading;
        }

        /// <summary>
        /// The decoded licence, or null when nothing was read. Throws AAMVAReadException when the
        /// data is not a licence the reader can decode.
        /// </summary>
        public AAMVAData AAMVAData
        {
            get
            {
                if (aamvaData == null && !string.IsNullOrEmpty(data))
                {
                    aamvaData = identificationReader.ReadData(data);
                }
                return aamvaData;
            }
        }

        /// <summary>
        /// Takes one complete read (as the reader or a test shortcut hands it over) and closes
        /// the form.
        /// </summary>
        public void ReadData(string rawData)
        {
            data = rawData;
            aamvaData = null;
            DialogResult = string.IsNullOrEmpty(rawData) ? DialogResult.Cancel : DialogResult.OK;
            if (!Modal)
            {
                Close();
            }
        }

        void keyReader_DoneReading(object sender, KeyboardEmulationReaderDoneEventArgs e)
        {
            // The reader's timer raises this off the UI thread.
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)(() => ReadData(e.Data)));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                e.Handled = true;
                DialogResult = DialogResult.Cancel;
            }
            else if (!started && e.KeyData == Keys.C)
            {
                e.Handled = true;
                ReadData(Clipboard.GetText());
            }
            else if (!started && e.KeyData == Keys.D)
            {
                e.Handled = true;
                ReadData(Constants.IDENTIFICATION_MAGSTRIPE_DEMO);
            }
            started = true;
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            keyReader.KeyPress(e.KeyChar);
            e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                keyReader.Dispose();
                identificationReader.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            labelControlPrompt = new LabelControl();
            SuspendLayout();
            labelControlPrompt.AutoSizeMode = LabelAutoSizeMode.None;
            labelControlPrompt.Dock = DockStyle.Fill;
            labelControlPrompt.Name = "labelControlPrompt";
            labelControlPrompt.Text = "Swipe the driver's license or scan its barcode now.\r\nPress Esc to cancel.";
            ClientSize = new System.Drawing.Size(360, 80);
            Controls.Add(labelControlPrompt);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DriversLicenseSwipeForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Scan/Swipe ID";
            ResumeLayout(false);
        }
    }
}
