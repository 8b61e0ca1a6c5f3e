/*
 * Previews an image and asks for an attachment kind and a file name before the caller attaches it.
 * The kinds come from the EnumDescriptor's values. Each value is wrapped in a TypeItem, so the
 * combo shows its caption but FileAttachmentType hands back the raw enum value. The caller sets
 * ImageData before showing the form. After OK, it reads FileAttachmentType and FileName. Attach
 * closes the dialog only when the trimmed name is not blank.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Shows a scanned picture before it is attached, and asks for its kind (a value of the
    /// attachment type enum) and its file name.
    /// </summary>
    public class FileAttachmentPreviewForm : XtraForm
    {
        readonly PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        readonly ComboBoxEdit comboBoxEditType = new ComboBoxEdit { Location = new Point(80, 8), Width = 200 };
        readonly TextEdit textEditFileName = new TextEdit { Location = new Point(360, 8), Width = 180 };

        public FileAttachmentPreviewForm(Type fileAttachmentType, EnumDescriptor enumDescriptor)
        {
            Text = "Attach Scanned Image";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 460);

            // Typing is disabled so only listed kinds can be chosen, which keeps EditValue a
            // TypeItem for the cast in FileAttachmentType.
            comboBoxEditType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Cast<object> turns the descriptor's values into plain objects, and each one becomes
            // a TypeItem whose ToString is its caption.
            comboBoxEditType.Properties.Items.AddRange(enumDescriptor.Values.Cast<object>().Select(v => (object)new TypeItem(v, enumDescriptor.GetCaption(v))).ToArray());
            // Guarded so a descriptor with no values leaves nothing selected, and
            // FileAttachmentType is then null.
            if (comboBoxEditType.Properties.Items.Count > 0)
                comboBoxEditType.EditValue = comboBoxEditType.Properties.Items[0];
            // The default name is "Scan " plus the local time in yyyy-MM-dd HHmm form, with no
            // extension added.
            textEditFileName.Text = "Scan " + DateTime.Now.ToString("yyyy-MM-dd HHmm");

            var top = new Panel { Dock = DockStyle.Top, Height = 36 };
            top.Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "Type", Location = new Point(12, 11) }, comboBoxEditType,
                new LabelControl { Text = "File name", Location = new Point(295, 11) }, textEditFileName
            });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // This button has no DialogResult, so clicking it does not close the form by itself;
            // the handler below decides.
            var ok = new SimpleButton { Text = "Attach" };
            ok.Click += (s, e) =>
            {
                // A blank or whitespace-only name keeps the dialog open, with no message shown.
                if (!string.IsNullOrWhiteSpace(FileName))
                    DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(pictureBox);
            Controls.Add(top);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public Image ImageData
        {
            get => pictureBox.Image;
            set => pictureBox.Image = value;
        }

        /// <summary>
        /// The chosen value of the attachment type enum.
        /// </summary>
        public object FileAttachmentType => (comboBoxEditType.EditValue as TypeItem)?.Value;

        /// <summary>
        /// Trimmed, so leading and trailing spaces never reach the caller, and the same trimmed
        /// text is what Attach checks.
        /// </summary>
        public string FileName => textEditFileName.Text.Trim();

        /// <summary>
        /// Pairs one enum value with its caption; ToString is the text the combo displays.
        /// </summary>
        class TypeItem
        {
            public TypeItem(object value, string caption) { Value = value; Caption = caption; }
            public object Value { get; }
            public string Caption { get; }
            public override string ToString() => Caption;
        }
    }
}
