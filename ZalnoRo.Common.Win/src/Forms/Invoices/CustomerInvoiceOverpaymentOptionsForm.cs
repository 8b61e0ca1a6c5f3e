/*
 * Lets the user choose what to do with an invoice overpayment. The constructor puts the amount
 * into the prompt and hides the tiles that don't apply. Any tile click stores that tile's Tag as
 * the result and sets DialogResult to OK, which ends a ShowDialog call.
 */
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace ZalnoRo.Common.Win.Forms.Invoices
{
    public partial class CustomerInvoiceOverpaymentOptionsForm : DevExpress.XtraEditors.XtraForm
    {
        protected CustomerInvoiceOverpaymentOptionsForm()
        {
            InitializeComponent();
        }

        public OverpaymentOptionResult OverpaymentOptionResult { get; private set; }

        public CustomerInvoiceOverpaymentOptionsForm(decimal overpaymentAmount, int userCount, bool showChange, bool showRefund) : this()
        {
            // The designer text holds a {0:c} placeholder, so the amount shows in the current
            // culture's currency format.
            labelOverpaymentText.Text = string.Format(labelOverpaymentText.Text, overpaymentAmount);
            tileItemChange.Visible = !showRefund && showChange;
            tileItemRefund.Visible = showRefund;
            tileItemPartialSplitTip.Visible = userCount > 0;
            // The two full-tip tiles appear only for exactly one user; split tip needs at least
            // one.
            tileItemFullTipCash.Visible = tileItemFullTipCheck.Visible = userCount == 1;
        }

        private void tileControl1_ItemClick(object sender, DevExpress.XtraEditors.TileItemEventArgs e)
        {
            // The Cancel tile also returns OK, with Tag 6, so callers tell the choices apart only
            // by this value.
            OverpaymentOptionResult = (OverpaymentOptionResult)e.Item.Tag;
            DialogResult = DialogResult.OK;
        }
    }
}
