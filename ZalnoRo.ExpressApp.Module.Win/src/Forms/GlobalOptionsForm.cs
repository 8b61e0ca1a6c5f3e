/*
 * Binds the PropertyGrid to Settings.Default itself, so edits change the live settings at once.
 * Nothing is saved here. Closing without OK, including the title-bar close, calls Reload to bring
 * back the last saved values.
 */
using DevExpress.XtraEditors;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Win.Properties;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    /// <summary>
    /// Edits this computer's options (printers, cash drawer, scanner, terminal, export folder).
    /// The caller saves them on OK; closing any other way reloads the saved values.
    /// </summary>
    public class GlobalOptionsForm : XtraForm
    {
        PropertyGrid propertyGridSettings;
        SimpleButton buttonOk;
        SimpleButton buttonCancel;

        public GlobalOptionsForm()
        {
            InitializeComponent();
            propertyGridSettings.SelectedObject = Settings.Default;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                Settings.Default.Reload();
            }
            base.OnFormClosed(e);
        }

        void InitializeComponent()
        {
            propertyGridSettings = new PropertyGrid();
            buttonOk = new SimpleButton();
            buttonCancel = new SimpleButton();
            SuspendLayout();
            propertyGridSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            propertyGridSettings.Location = new System.Drawing.Point(12, 12);
            propertyGridSettings.Name = "propertyGridSettings";
            propertyGridSettings.Size = new System.Drawing.Size(460, 400);
            propertyGridSettings.TabIndex = 0;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new System.Drawing.Point(266, 422);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(100, 28);
            buttonOk.TabIndex = 1;
            buttonOk.Text = "OK";
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(372, 422);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(100, 28);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(484, 462);
            Controls.Add(propertyGridSettings);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Name = "GlobalOptionsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Global Options";
            ResumeLayout(false);
        }
    }
}
