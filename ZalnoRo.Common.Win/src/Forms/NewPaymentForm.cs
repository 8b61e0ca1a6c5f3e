/*
 * Collects one payment: an amount (which starts at the amount due), a PaymentMethod chosen by
 * radio button, and the input that method needs. Choosing a method enables only its own input: the
 * payment-type combo for Other, or the deposit list for deposits and credits. OK runs Accept,
 * which shows a warning and keeps the form open until the entry is complete. The caller then reads
 * the result properties, plus Employee and RequireDepositSignature for a deposit purchase.
 * ShowDeposit and ShowPaymentDetails show or hide groups of controls. Nothing is written to the
 * object space here.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Takes a payment: the amount, how it is paid (cash, card, gift card, another accepted
    /// payment type, or the customer's deposits and credits) and, for a deposit, who it is for.
    /// </summary>
    public class NewPaymentForm : XtraForm
    {
        /// <summary>
        /// AllowHtmlString lets the title use &lt;size&gt; and &lt;br&gt; markup, and vertical
        /// autosize lets it grow when SetDescription adds a second line.
        /// </summary>
        readonly LabelControl labelTitle = new LabelControl { AllowHtmlString = true, Location = new Point(12, 12), AutoSizeMode = LabelAutoSizeMode.Vertical, Width = 400 };
        readonly SpinEdit spinEditAmount = new SpinEdit { Location = new Point(110, 50), Width = 120 };
        readonly FlowLayoutPanel panelMethods = new FlowLayoutPanel { Location = new Point(12, 80), Size = new Size(400, 70) };
        readonly ComboBoxEdit comboBoxEditOtherType = new ComboBoxEdit { Location = new Point(110, 156), Width = 300, Enabled = false };
        /// <summary>
        /// Disabled until the deposits method is chosen; CheckOnClick ticks an item with a single
        /// click.
        /// </summary>
        readonly CheckedListBox listDeposits = new CheckedListBox { Location = new Point(110, 184), Size = new Size(300, 64), Enabled = false, CheckOnClick = true };
        readonly ComboBoxEdit comboBoxEditEmployee = new ComboBoxEdit { Location = new Point(110, 256), Width = 300 };
        readonly CheckEdit checkEditRequireSignature = new CheckEdit { Text = "Require customer signature", Location = new Point(110, 282), Width = 300 };
        readonly CheckEdit checkEditDetails = new CheckEdit { Text = "Show payment details", Location = new Point(12, 308), Width = 200 };
        readonly TextEdit textEditMemo = new TextEdit { Location = new Point(110, 334), Width = 300 };
        readonly TextEdit textEditReference = new TextEdit { Location = new Point(110, 360), Width = 300 };
        /// <summary>
        /// Grouped so that ShowDeposit and ShowPaymentDetails can show or hide each set with one
        /// loop.
        /// </summary>
        readonly Control[] depositControls;
        readonly Control[] detailControls;

        public NewPaymentForm(IObjectSpace objectSpace, decimal amount, decimal depositTotal, CriteriaOperator depositsCriteria)
        {
            Text = "New Payment";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(424, 426);

            // The amount can be edited, but the title keeps showing the original amount due.
            spinEditAmount.Value = amount;
            // {0:c} formats the amount as currency in the current culture.
            labelTitle.Text = string.Format("<size=+4>Amount due: {0:c}</size>", amount);

            AddMethod("Cash", PaymentMethod.Cash, true);
            AddMethod("Credit card", PaymentMethod.CreditCard, true);
            AddMethod("Gift card", PaymentMethod.Giftcard, true);
            AddMethod("Other", PaymentMethod.Other, true);
            // Deposits and credits are offered only when the customer has a balance on them.
            AddMethod(string.Format("Deposits/credits ({0:c})", depositTotal), PaymentMethod.CustomerDepositCredit, depositTotal > 0);

            comboBoxEditOtherType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Lists only payment types that are accepted as payment and have Default behavior.
            // Each is wrapped in an Item, so the combo shows its Name.
            comboBoxEditOtherType.Properties.Items.AddRange(objectSpace.GetObjects<PaymentType>()
                .Where(t => t.AcceptedAsPayment && t.BehaviorType == PaymentTypeBehaviorType.Default)
                .Select(t => (object)new Item<PaymentType>(t, t.Name)).ToArray());
            // With null criteria the deposit list stays empty, so the deposits method can never
            // pass Accept.
            if (depositsCriteria != null)
            {
                // Each row shows the short date, the amount as currency, then the memo.
                foreach (var deposit in objectSpace.GetObjects<DepositCredit>(depositsCriteria))
                    listDeposits.Items.Add(new Item<DepositCredit>(deposit, string.Format("{0:d} {1:c} {2}", deposit.DateTime, deposit.Amount, deposit.Memo)));
            }
            comboBoxEditEmployee.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxEditEmployee.Properties.Items.AddRange(objectSpace.GetObjects<Employee>().Select(e => (object)new Item<Employee>(e, e.FullName)).ToArray());

            var labelDepositFor = new LabelControl { Text = "Deposit for", Location = new Point(12, 259) };
            depositControls = new Control[] { labelDepositFor, comboBoxEditEmployee, checkEditRequireSignature };
            var labelMemo = new LabelControl { Text = "Memo", Location = new Point(12, 337) };
            var labelReference = new LabelControl { Text = "Reference", Location = new Point(12, 363) };
            detailControls = new Control[] { labelMemo, textEditMemo, labelReference, textEditReference };
            // Ticking the box shows or hides the memo and reference fields. When the property
            // setter writes Checked back, the value is already the same, so no second change event
            // fires and there is no loop.
            checkEditDetails.CheckedChanged += (s, e) => ShowPaymentDetails = checkEditDetails.Checked;

            var ok = new SimpleButton { Text = "OK", Location = new Point(256, 394), Size = new Size(75, 23) };
            // This button has no DialogResult; Accept closes the form only when the input is
            // valid.
            ok.Click += (s, e) => Accept();
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 394), Size = new Size(75, 23) };
            Controls.AddRange(new Control[]
            {
                labelTitle, new LabelControl { Text = "Amount", Location = new Point(12, 53) }, spinEditAmount, panelMethods,
                new LabelControl { Text = "Payment type", Location = new Point(12, 159) }, comboBoxEditOtherType,
                new LabelControl { Text = "Apply", Location = new Point(12, 187) }, listDeposits,
                checkEditDetails, ok, cancel
            });
            Controls.AddRange(depositControls);
            Controls.AddRange(detailControls);
            CancelButton = cancel;
            // Both groups start hidden, and the caller can turn them on after construction.
            ShowDeposit = false;
            ShowPaymentDetails = false;
        }

        void AddMethod(string text, PaymentMethod method, bool enabled)
        {
            // Cash starts checked, which matches PaymentMethod's initial value. A disabled radio
            // button is still shown but cannot be picked.
            var radio = new RadioButton { Text = text, Tag = method, Enabled = enabled, AutoSize = true, Checked = method == PaymentMethod.Cash };
            radio.CheckedChanged += (s, e) =>
            {
                // CheckedChanged also fires on the button that loses the check; only the newly
                // checked one updates the state.
                if (!radio.Checked)
                    return;
                PaymentMethod = method;
                comboBoxEditOtherType.Enabled = method == PaymentMethod.Other;
                listDeposits.Enabled = method == PaymentMethod.CustomerDepositCredit;
            };
            panelMethods.Controls.Add(radio);
        }

        /// <summary>
        /// Other needs a payment type, deposits at least one deposit, and the amount must be
        /// positive.
        /// </summary>
        void Accept()
        {
            string error = null;
            // The checks run in order and only the first failure is reported. For example, a zero
            // amount with Other and no type shows only "Enter an amount.".
            if (Amount <= 0)
                error = "Enter an amount.";
            else if (PaymentMethod == PaymentMethod.Other && OtherPaymentType == null)
                error = "Choose a payment type.";
            else if (PaymentMethod == PaymentMethod.CustomerDepositCredit && SelectedDeposits.Count == 0)
                error = "Choose the deposits or credits to apply.";
            if (error != null)
            {
                XtraMessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        public void SetDescription(string title, string description)
        {
            // Replaces the amount-due title. The title and description are put into the markup as
            // given.
            labelTitle.Text = string.Format("<size=+4>{0}</size><br>{1}", title, description);
        }

        public PaymentMethod PaymentMethod { get; private set; } = PaymentMethod.Cash;
        public decimal Amount => spinEditAmount.Value;
        public string Memo => textEditMemo.Text;
        public string Reference => textEditReference.Text;
        public PaymentType OtherPaymentType => (comboBoxEditOtherType.EditValue as Item<PaymentType>)?.Value;
        /// <summary>
        /// Builds a new list on each call. For any method other than deposits, the list is empty
        /// even if items are ticked.
        /// </summary>
        public IList<DepositCredit> SelectedDeposits => PaymentMethod == PaymentMethod.CustomerDepositCredit ? listDeposits.CheckedItems.Cast<Item<DepositCredit>>().Select(i => i.Value).ToList() : new List<DepositCredit>();

        public Employee Employee
        {
            get => (comboBoxEditEmployee.EditValue as Item<Employee>)?.Value;
            // Matches by reference among the listed employees. A value that is not in the list, or
            // null, clears the selection.
            set => comboBoxEditEmployee.EditValue = comboBoxEditEmployee.Properties.Items.Cast<Item<Employee>>().FirstOrDefault(i => i.Value == value);
        }

        public bool RequireDepositSignature
        {
            get => checkEditRequireSignature.Checked;
            set => checkEditRequireSignature.Checked = value;
        }

        /// <summary>
        /// Buying a deposit also asks who it is for and whether the customer signs for it.
        /// </summary>
        public bool ShowDeposit
        {
            get => comboBoxEditEmployee.Visible;
            set { foreach (var c in depositControls) c.Visible = value; }
        }

        public bool ShowPaymentDetails
        {
            get => checkEditDetails.Checked;
            set
            {
                // Writing the check box keeps it in step when the property is set from code.
                checkEditDetails.Checked = value;
                foreach (var c in detailControls) c.Visible = value;
            }
        }

        /// <summary>
        /// Pairs an object with its display text; ToString is what the combos and the checked list
        /// show.
        /// </summary>
        class Item<T>
        {
            public Item(T value, string text) { Value = value; Text = text; }
            public T Value { get; }
            public string Text { get; }
            public override string ToString() => Text;
        }
    }
}
