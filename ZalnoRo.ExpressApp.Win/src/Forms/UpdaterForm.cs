/*
 * Shows the offered version, the running version and the release notes. It records which of two
 * buttons the user pressed in Action, for the caller to read after the dialog closes. Both buttons
 * close the form with DialogResult.OK, so only Action tells them apart. Action stays None if the
 * form is closed any other way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RENSATIX.Xrms.Common.Models.Licensing;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    /// <summary>
    /// Offers a newer version of the program: download it now or be reminded at the next start.
    /// </summary>
    public class UpdaterForm : XtraForm
    {
        public enum UpdateAction
        {
            None,
            DownloadUpdate,
            RemindLater
        }

        /// <summary>
        /// Written only by the two button click handlers below.
        /// </summary>
        public UpdateAction Action { get; private set; } = UpdateAction.None;

        public UpdaterForm(ProductUpdateModel update, string currentVersion)
        {
            Text = "RENSATIX Desktop Update";
            Size = new Size(460, 260);
            StartPosition = FormStartPosition.CenterScreen;
            var text = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), Text = $"Version {update.Version} is available. You have version {currentVersion}.\r\n\r\n{update.ReleaseNotes}" };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var later = new SimpleButton { Text = "Remind Me Later", DialogResult = DialogResult.OK, AutoSize = true };
            var download = new SimpleButton { Text = "Download Update", DialogResult = DialogResult.OK, AutoSize = true };
            later.Click += (s, e) => Action = UpdateAction.RemindLater;
            download.Click += (s, e) => Action = UpdateAction.DownloadUpdate;
            // Later is added first, so with RightToLeft flow "Remind Me Later" sits at the right
            // edge and "Download Update" sits to its left.
            buttons.Controls.Add(later);
            buttons.Controls.Add(download);
            Controls.Add(text);
            Controls.Add(buttons);
        }
    }
}
