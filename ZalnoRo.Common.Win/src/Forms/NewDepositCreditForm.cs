/*
 * Creates a DepositCredit in the given object space only when OK is clicked with a positive
 * amount. It sets the credit's type, starting balance and memo, closes with OK and exposes the new
 * object through DepositCredit. Nothing is committed here. Cancel leaves DepositCredit null.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Starts a new in-store credit or reward: its type, starting balance and memo. Deposits are
    /// bought through a payment, so they are not offered here.
    /// </summary>
    public class NewDepositCreditForm : XtraForm
    {
        readonly ComboBoxEdit comboBoxEditType = new ComboBoxEdit { Location = new Point(110, 12), Width = 200 };
        readonly SpinEdit spinEditAmount = new SpinEdit { Location = new Point(110, 40), Width = 120 };
        readonly TextEdit textEditMemo = new TextEdit { Location = new Point(110, 68), Width = 200 };

        public NewDepositCreditForm(IObjectSpace objectSpace)
        {
            Text = "New Credit";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(322, 134);

            // Typing is disabled so EditValue is always one of the two listed enum values, which
            // keeps the cast in the OK handler valid.
            comboBoxEditType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxEditType.Properties.Items.AddRange(new object[] { DepositCreditType.Credit, DepositCreditType.Reward });
            // Credit is preselected, so the cast in the OK handler never meets an empty value.
            comboBoxEditType.EditValue = DepositCreditType.Credit;

            var ok = new SimpleButton { Text = "OK", Location = new Point(154, 102), Size = new Size(75, 23) };
            ok.Click += (s, e) =>
            {
                // A zero or negative amount keeps the form open with no message, and no object is
                // created.
                if (spinEditAmount.Value <= 0)
                    return;
                // The object is created only after the amount check passes, so a rejected click
                // adds nothing to the object space.
                DepositCredit = objectSpace.CreateObject<DepositCredit>();
                DepositCredit.SetDepositCreditType((DepositCreditType)comboBoxEditType.EditValue);
                DepositCredit.SetStartingBalance(spinEditAmount.Value);
                DepositCredit.Memo = textEditMemo.Text;
                DialogResult = DialogResult.OK;
            };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 102), Size = new Size(75, 23) };
            Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "Type", Location = new Point(12, 15) }, comboBoxEditType,
                new LabelControl { Text = "Amount", Location = new Point(12, 43) }, spinEditAmount,
                new LabelControl { Text = "Memo", Location = new Point(12, 71) }, textEditMemo,
                ok, cancel
            });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Null unless OK passed the amount check.
        /// </summary>
        public DepositCredit DepositCredit { get; private set; }
    }
}
