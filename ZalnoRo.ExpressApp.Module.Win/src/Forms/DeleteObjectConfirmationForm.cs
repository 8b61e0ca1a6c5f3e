/*
 * The constructor fills the message and side-effect labels, and hides the keyword row when the
 * keyword is null or empty. Each edit of the text box re-checks IsConfirmed to enable or disable
 * OK. OK returns DialogResult.OK and Cancel returns DialogResult.Cancel.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    /// <summary>
    /// Asks to confirm a delete, listing its side effects. With a keyword, OK is enabled only once
    /// the keyword is typed (case-insensitive).
    /// </summary>
    public class DeleteObjectConfirmationForm : XtraForm
    {
        readonly string keyword;
        LabelControl labelControlMessage;
        LabelControl labelControlEffects;
        LabelControl labelControlKeyword;
        TextEdit textEditKeyword;
        SimpleButton buttonOk;
        SimpleButton buttonCancel;

        public DeleteObjectConfirmationForm(string confirmationMessage, string sideEffects, string keyword)
        {
            this.keyword = keyword;
            InitializeComponent();
            labelControlMessage.Text = confirmationMessage;
            labelControlEffects.Text = sideEffects;
            bool needsKeyword = !string.IsNullOrEmpty(keyword);
            labelControlKeyword.Visible = needsKeyword;
            textEditKeyword.Visible = needsKeyword;
            // Set even when the row is hidden. With no keyword the text is never seen.
            labelControlKeyword.Text = $"Type {keyword} to confirm:";
            // OK starts disabled only when a keyword must be typed.
            buttonOk.Enabled = !needsKeyword;
        }

        /// <summary>
        /// True when OK may be pressed: no keyword is asked for, or the typed text matches it.
        /// </summary>
        public bool IsConfirmed
        {
            // The typed text is trimmed, so " delete " matches "DELETE". Empty typed text never
            // matches a non-empty keyword.
            get { return string.IsNullOrEmpty(keyword) || string.Equals(textEditKeyword.Text?.Trim(), keyword, StringComparison.OrdinalIgnoreCase); }
        }

        void textEditKeyword_EditValueChanged(object sender, EventArgs e)
        {
            buttonOk.Enabled = IsConfirmed;
        }

        void InitializeComponent()
        {
            labelControlMessage = new LabelControl();
            labelControlEffects = new LabelControl();
            labelControlKeyword = new LabelControl();
            textEditKeyword = new TextEdit();
            buttonOk = new SimpleButton();
            buttonCancel = new SimpleButton();
            SuspendLayout();
            labelControlMessage.AutoSizeMode = LabelAutoSizeMode.None;
            labelControlMessage.Location = new System.Drawing.Point(12, 12);
            labelControlMessage.Name = "labelControlMessage";
            labelControlMessage.Size = new System.Drawing.Size(400, 40);
            labelControlEffects.AutoSizeMode = LabelAutoSizeMode.None;
            labelControlEffects.Location = new System.Drawing.Point(12, 56);
            labelControlEffects.Name = "labelControlEffects";
            labelControlEffects.Size = new System.Drawing.Size(400, 60);
            labelControlKeyword.Location = new System.Drawing.Point(12, 124);
            labelControlKeyword.Name = "labelControlKeyword";
            textEditKeyword.Location = new System.Drawing.Point(12, 144);
            textEditKeyword.Name = "textEditKeyword";
            textEditKeyword.Size = new System.Drawing.Size(400, 22);
            textEditKeyword.TabIndex = 0;
            textEditKeyword.EditValueChanged += textEditKeyword_EditValueChanged;
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new System.Drawing.Point(206, 178);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(100, 28);
            buttonOk.TabIndex = 1;
            buttonOk.Text = "Delete";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(312, 178);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(100, 28);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(424, 218);
            Controls.Add(labelControlMessage);
            Controls.Add(labelControlEffects);
            Controls.Add(labelControlKeyword);
            Controls.Add(textEditKeyword);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DeleteObjectConfirmationForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Confirm Delete";
            ResumeLayout(false);
        }
    }
}
