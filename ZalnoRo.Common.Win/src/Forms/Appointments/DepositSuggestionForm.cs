/*
 * Shows a fixed-size modal prompt with a message and three buttons laid out in one row. Each
 * button stores its choice in DepositSuggestionFormResult and closes the dialog with OK, so the
 * caller should read the choice only after ShowDialog returns OK. Closing the window any other way
 * leaves the property at its default, Accept, because that is the enum's zero value.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms.Appointments
{
    /// <summary>
    /// Suggests taking a deposit for the appointment being saved.
    /// </summary>
    public class DepositSuggestionForm : XtraForm
    {
        /// <summary>
        /// Accept is the first member and therefore also the value the property holds before any
        /// button is clicked.
        /// </summary>
        public enum DepositSuggestionFormResultType
        {
            Accept,
            IngoreWhenPossible,
            IngoreAlways
        }

        public DepositSuggestionForm()
        {
            Text = "Deposit";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 110);

            Controls.Add(new LabelControl { Text = "This customer is due to leave a deposit for the appointment. Take a deposit now?", Location = new Point(12, 12), AutoSizeMode = LabelAutoSizeMode.Vertical, Width = 396 });
            // Buttons are 128 pixels wide and start 132 apart, so there is a 4-pixel gap between
            // them and the last one ends at 404 of the 420-pixel width.
            AddChoice("Take deposit", DepositSuggestionFormResultType.Accept, new Point(12, 56));
            AddChoice("Not now", DepositSuggestionFormResultType.IngoreWhenPossible, new Point(144, 56));
            AddChoice("Never for this customer", DepositSuggestionFormResultType.IngoreAlways, new Point(276, 56));
        }

        /// <summary>
        /// Each button captures its own result in the closure. Setting DialogResult on a modal form
        /// ends ShowDialog, so no Close call is needed.
        /// </summary>
        void AddChoice(string text, DepositSuggestionFormResultType result, Point location)
        {
            var button = new SimpleButton { Text = text, Location = location, Size = new Size(128, 40) };
            button.Click += (s, e) =>
            {
                DepositSuggestionFormResult = result;
                DialogResult = DialogResult.OK;
            };
            Controls.Add(button);
        }

        public DepositSuggestionFormResultType DepositSuggestionFormResult { get; private set; }
    }
}
