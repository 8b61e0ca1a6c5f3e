/*
 * Offers two large buttons, one per GiftCardReadCardMethod. Each button stores its method and
 * closes the dialog with OK. Cancel closes without setting anything, so the property holds a
 * meaningful choice only after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Asks how the gift card is read: swiped (or scanned) or typed in.
    /// </summary>
    public class GiftCardReadCardMethodForm : XtraForm
    {
        /// <summary>
        /// Holds the enum's default value until a choice button is clicked.
        /// </summary>
        public GiftCardReadCardMethod GiftCardReadCardMethod { get; private set; }

        public GiftCardReadCardMethodForm()
        {
            Text = "Gift Card";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 110);

            AddChoice("Swipe or scan card", GiftCardReadCardMethod.Swipe, new Point(12, 12));
            AddChoice("Enter card number", GiftCardReadCardMethod.Manual, new Point(174, 12));
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 78), Size = new Size(75, 23) };
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        void AddChoice(string text, GiftCardReadCardMethod method, Point location)
        {
            var button = new SimpleButton { Text = text, Location = location, Size = new Size(154, 56) };
            // The lambda captures this call's method argument, so each button stores its own
            // value.
            button.Click += (s, e) =>
            {
                GiftCardReadCardMethod = method;
                // Set after the property, so the choice is already stored when ShowDialog returns
                // OK.
                DialogResult = DialogResult.OK;
            };
            Controls.Add(button);
        }
    }
}
