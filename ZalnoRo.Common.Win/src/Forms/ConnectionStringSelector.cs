/*
 * Shows a fixed dialog listing the given ConnectionStringInfo entries by Name, with the first one
 * preselected. It closes with OK from the OK button, Enter or a double-click on a row. After OK,
 * the caller reads SelectedConnectionString, which returns the chosen entry's Name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Lets the user pick which database to start with.
    /// </summary>
    public class ConnectionStringSelector : XtraForm
    {
        /// <summary>
        /// DisplayMember makes each row show the Name, while the item stays the
        /// ConnectionStringInfo itself, so SelectedItem can be cast back to it.
        /// </summary>
        readonly ListBoxControl listBoxControl = new ListBoxControl { Dock = DockStyle.Fill, DisplayMember = nameof(ConnectionStringInfo.Name) };

        public ConnectionStringSelector(List<ConnectionStringInfo> connectionStrings)
        {
            Text = "Select a database";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 220);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(listBoxControl);
            // The bottom-docked panel is added after the Fill list, so it is docked first and
            // keeps its strip; the list fills what is left.
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            foreach (var info in connectionStrings)
                listBoxControl.Items.Add(info);
            // Guarded so an empty list leaves nothing selected, and SelectedConnectionString then
            // yields null.
            if (listBoxControl.Items.Count > 0)
                listBoxControl.SelectedIndex = 0;
            // Setting DialogResult on a modal form closes it, so a double-click works like OK.
            listBoxControl.DoubleClick += (s, e) => DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Name of the chosen connection.
        /// </summary>
        public string SelectedConnectionString => (listBoxControl.SelectedItem as ConnectionStringInfo)?.Name;
    }
}
