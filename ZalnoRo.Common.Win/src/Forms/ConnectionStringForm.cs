/*
 * Wraps ConnectionStringControl with OK and Cancel buttons. OK clears earlier errors and validates
 * the enabled, selectable children. It then asks the control to test the connection: it closes
 * with OK only on success, and otherwise shows the error text and stays open. The caller reads
 * ConnectionString after OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Edits the database connection; OK only once the connection can be opened.
    /// </summary>
    public class ConnectionStringForm : XtraForm
    {
        readonly ConnectionStringControl connectionStringControl = new ConnectionStringControl { Dock = DockStyle.Top };

        public ConnectionStringForm(string connectionString)
        {
            Text = "RENSATIX Desktop Database Connection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            // Right-to-left flow puts Cancel, which is added first, at the far right and OK to its
            // left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new SimpleButton { Text = "OK" };
            ok.Click += (s, e) =>
            {
                connectionStringControl.ClearErrors();
                // Any failed child validation stops the click here, before a connection is
                // attempted.
                if (!ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Enabled))
                    return;
                if (connectionStringControl.TestConnection(out string error))
                    DialogResult = DialogResult.OK;
                else
                    XtraMessageBox.Show(this, "Could not connect to the database.\r\n" + error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(connectionStringControl);
            Controls.Add(buttons);
            // The size is taken from the control as it stands at this point, so the dialog fits
            // the control plus the button row.
            ClientSize = new Size(connectionStringControl.Width, connectionStringControl.Height + buttons.Height);
            AcceptButton = ok;
            CancelButton = cancel;

            connectionStringControl.ConnectionString = connectionString;
        }

        /// <summary>
        /// Reads the control's current value, so after Cancel it may still hold the user's edits.
        /// </summary>
        public string ConnectionString => connectionStringControl.ConnectionString;
    }
}
