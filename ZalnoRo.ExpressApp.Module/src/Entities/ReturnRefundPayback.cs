/*
 * Payout record tied to a single return/refund item. Its Amount is what the item's
 * TotalEmployeePaidBack sums. When the item is assigned during editing, the item's location and
 * employee are copied onto this payout.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.XtraScheduler;
using SD = System.Drawing;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    public class ReturnRefundPayback : Payout
    {
        public ReturnRefundPayback(Session session) : base(session) { }

        private ReturnRefundHistoryItem fReturnRefundHistoryItem;
        public ReturnRefundHistoryItem ReturnRefundHistoryItem
        {
            get { return fReturnRefundHistoryItem; }
            set
            {
                SetPropertyValue<ReturnRefundHistoryItem>("ReturnRefundHistoryItem", ref fReturnRefundHistoryItem, value);
                // The copy is made only for non-null values and outside loading or saving, so
                // clearing the item keeps the existing location and employee, and stored rows are
                // not rewritten on load.
                if (!IsSaving && !IsLoading)
                {
                    if (value != null)
                    {
                        this.Location = value.Location;
                        this.Employee = value.Employee;
                    }
                }
            }
        }
    }
}
