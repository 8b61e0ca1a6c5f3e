/*
 * A fixed-size, topmost wait form whose whole area is one progress panel. Caption and description
 * changes go both to the base wait form and to that panel, so the text the user sees follows every
 * update.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// The wait form shown through SplashScreenManager while long operations run.
    /// </summary>
    public class ZalnoRoWaitForm : WaitForm
    {
        readonly ProgressPanel progressPanel;

        public ZalnoRoWaitForm()
        {
            progressPanel = new ProgressPanel
            {
                Dock = DockStyle.Fill,
                Caption = "Please Wait",
                Description = "Loading ...",
                Padding = new Padding(12)
            };
            ClientSize = new Size(320, 80);
            Controls.Add(progressPanel);
            ShowOnTopMode = true;
        }

        /// <summary>
        /// The base call comes first so the wait form's own state stays in step; the panel is what
        /// actually displays the text.
        /// </summary>
        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            progressPanel.Caption = caption;
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            progressPanel.Description = description;
        }
    }
}
