/*
 * Models one line of an invoice as an abstract persistent XPO object whose price, quantity, tax
 * rate and non-taxable flag drive three stored figures: subtotal, tax and total. Each of those
 * setters recomputes the figures through UpdateTotalAmount, but only while the object is neither
 * loading nor saving, so values read from the database are kept as stored. Read-only alias
 * properties expose the stored fields, and further aliases derive refunded and still-refundable
 * amounts from the aggregated return/refund history. Saving or deleting an item asks the owning
 * invoice to recompute its amounts and balance.
 */
using System;
using System.ComponentModel;

using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ImageName("BO_Invoice")]
    [DateRangeCriteria("[Invoice.DateTime] Between(?, ?)")]
    public abstract class InvoiceItem : BaseObject
    {
        private Invoice fInvoice;
        /// <summary>
        /// These calculation inputs and the stored results below are protected internal, so derived
        /// item types can read them or write them directly without going through the setters.
        /// </summary>
        protected internal double fQuantity;
        protected internal decimal fItemPrice;
        protected internal decimal fItemTaxRate;
        private string fDescription;

        /// <summary>
        /// Stored under the column name given in the attribute; UpdateTotalAmount writes it, and it
        /// is read back through the TaxAmount alias property.
        /// </summary>
        [Persistent("TaxAmount")]
        protected internal decimal fTaxAmount;

        [Persistent("Subtotal")]
        protected internal decimal fSubtotal;

        [Persistent("TotalAmount")]
        protected internal decimal fTotalAmount;

        [Persistent("TotalDiscount")]
        protected internal decimal fTotalDiscount;

        private bool fNonTaxable;

        /// <summary>
        /// ImmediatePostData pushes an editor change to the object at once, so dependent values
        /// shown in the view refresh without leaving the field.
        /// </summary>
        [Association("InvoiceItem")]
        [RuleRequiredField(DefaultContexts.Save)]
        [ImmediatePostData]
        public Invoice Invoice
        {
            get
            {
                return fInvoice;
            }
            set
            {
                SetPropertyValue("Invoice", ref fInvoice, value);
            }
        }

        /// <summary>
        /// Saving fails validation unless the quantity is above zero; the n0 format and mask show
        /// it as a whole number.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0)]
        [ImmediatePostData]
        [ModelDefault("DisplayFormat", "n0")]
        [ModelDefault("EditMask", "n0")]
        public double Quantity
        {
            get
            {
                return fQuantity;
            }
            set
            {
                SetPropertyValue("Quantity", ref fQuantity, value);

                // When XPO fills the object from the database or during save, the stored subtotal,
                // tax and total are left as they are instead of being recomputed.
                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalAmount();
                }
            }
        }

        /// <summary>
        /// The price editor is disabled for every item type except CustomerInvoiceSpecialOrderItem.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Sale Price")]
        [Appearance("InvoiceItemItemPriceDisabledWhenNotSpecialOrder", Enabled = false, Criteria = "not (IsInstanceOfType(This, 'ZalnoRo.ExpressApp.Module.Entities.CustomerInvoiceSpecialOrderItem'))")]
        public decimal ItemPrice
        {
            get
            {
                return fItemPrice;
            }
            set
            {
                SetPropertyValue("ItemPrice", ref fItemPrice, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalAmount();
                }
            }
        }

        /// <summary>
        /// Held as a percentage, for example 8.25 for 8.25%; GetTaxAmount divides it by 100.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        public decimal ItemTaxRate
        {
            get
            {
                return fItemTaxRate;
            }
            set
            {
                SetPropertyValue("ItemTaxRate", ref fItemTaxRate, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalAmount();
                }
            }
        }

        [Size(256)]
        [ModelDefault("AllowEdit", "False")]
        public string Description
        {
            get
            {
                return fDescription;
            }
            set
            {
                SetPropertyValue("Description", ref fDescription, value);
            }
        }

        /// <summary>
        /// When set, tax is computed with a rate of zero while ItemTaxRate keeps its value, so
        /// clearing the flag restores the earlier tax.
        /// </summary>
        [ImmediatePostData]
        public bool NonTaxable
        {
            get { return fNonTaxable; }
            set
            {
                SetPropertyValue("NonTaxable", ref fNonTaxable, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalAmount();
                }
            }
        }

        public InvoiceItem(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The fields are written directly, not through SetPropertyValue, so OnChanged is raised by
        /// hand for each one to refresh bindings. The subtotal must be set first because
        /// GetTaxAmount reads fSubtotal. Example: price 19.99 and quantity 3 give 59.97; a rate of
        /// 8.25 gives 4.947525, rounded to 4.95; the total is 64.92.
        /// </summary>
        protected internal virtual void UpdateTotalAmount()
        {
            fSubtotal = GetSubtotal();
            OnChanged("Subtotal");

            fTaxAmount = GetTaxAmount();
            OnChanged("TaxAmount");

            fTotalAmount = fSubtotal + fTaxAmount;
            OnChanged("TotalAmount");
        }

        /// <summary>
        /// Quantity is a double, so it is cast to decimal before the multiplication; a NaN or
        /// out-of-range quantity makes the cast throw OverflowException.
        /// </summary>
        public static decimal GetSubtotal(decimal amount, double quantity)
        {
            return amount * (decimal)quantity;
        }

        protected internal virtual decimal GetSubtotal()
        {
            return GetSubtotal(fItemPrice, fQuantity);
        }

        /// <summary>
        /// Reads the current fSubtotal, so it gives a correct result only after the subtotal has
        /// been refreshed.
        /// </summary>
        protected internal virtual decimal GetTaxAmount()
        {
            return GetTaxAmount(fSubtotal, fNonTaxable ? 0 : fItemTaxRate);
        }

        /// <summary>
        /// Rounds to two decimals using the given midpoint mode. Example: a 0.20 amount at 12.5% is
        /// 0.025, which becomes 0.02 with ToEven (the default) and 0.03 with AwayFromZero.
        /// </summary>
        public static decimal GetTaxAmount(decimal taxableAmount, decimal taxRate, MidpointRounding roundingMode = MidpointRounding.ToEven)
        {
            return Math.Round(taxableAmount * (taxRate / 100.0m), 2, roundingMode);
        }

        #region Persistent Properties

        /// <summary>
        /// Read-only view of the stored field; the alias lets criteria and list views use it as a
        /// normal property. Like the price, it is disabled except on
        /// CustomerInvoiceSpecialOrderItem.
        /// </summary>
        [PersistentAlias("fTaxAmount")]
        [ModelDefault("DisplayFormat", "{0:c2}")]
        [Appearance("InvoiceItemItemTaxAmountDisabledWhenNotSpecialOrder", Enabled = false, Criteria = "not (IsInstanceOfType(This, 'ZalnoRo.ExpressApp.Module.Entities.CustomerInvoiceSpecialOrderItem'))")]
        public decimal TaxAmount
        {
            get
            {
                return fTaxAmount;
            }
        }

        [PersistentAlias("fSubtotal")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Subtotal
        {
            get
            {
                return fSubtotal;
            }
        }

        [PersistentAlias("fTotalAmount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TotalAmount
        {
            get
            {
                return fTotalAmount;
            }
        }

        [PersistentAlias("fTotalDiscount")]
        [ModelDefault("DisplayFormat", "{0:c2}")]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public decimal TotalDiscount
        {
            get
            {
                return fTotalDiscount;
            }
        }

        /// <summary>
        /// Aggregated, so history entries are owned by this item and deleted with it. In the detail
        /// view the list is hidden while it has no entries.
        /// </summary>
        [Association("InvoiceItemReturnRefundHistoryItem"), Aggregated]
        [ModelDefault("Caption", "Returns/Refunds")]
        [Appearance("InvoiceItemRefundsHiddenWhenNoRefunds", Visibility = ViewItemVisibility.Hide, Criteria = "Not ReturnRefundHistoryItems[]", Context = "DetailView")]
        public XPCollection<InvoiceItemReturnRefundHistoryItem> ReturnRefundHistoryItems
        {
            get { return GetCollection<InvoiceItemReturnRefundHistoryItem>("ReturnRefundHistoryItems"); }
        }

        /// <summary>
        /// Ordered quantity minus the sum of refunded quantities. Example: quantity 5 with refunds
        /// of 2 and 1 gives 2; with no history it gives the full quantity.
        /// </summary>
        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, Quantity - ReturnRefundHistoryItems[].Sum(RefundQuantity), Quantity)")]
        [ModelDefault("DisplayFormat", "n0")]
        [ModelDefault("EditMask", "n0")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public double RefundableQuantity
        {
            get
            {
                // Evaluates the same expression as the alias through the session, restricted to
                // this item's Oid, and converts the boxed result to double.
                return Convert.ToDouble(Session.Evaluate<InvoiceItem>(CriteriaOperator.Parse("Iif(ReturnRefundHistoryItems.Exists, Quantity - ReturnRefundHistoryItems[].Sum(RefundQuantity), Quantity)"), new BinaryOperator("Oid", Oid)));
            }
        }

        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, Subtotal - ReturnRefundHistoryItems[].Sum(RefundSubtotal), Subtotal)")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public decimal RefundableAmount
        {
            get
            {
                return Convert.ToDecimal(Session.Evaluate<InvoiceItem>(CriteriaOperator.Parse("Iif(ReturnRefundHistoryItems.Exists, Subtotal - ReturnRefundHistoryItems[].Sum(RefundSubtotal), Subtotal)"), new BinaryOperator("Oid", Oid)));
            }
        }

        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundQuantity), ToDouble(0))")]
        [ModelDefault("DisplayFormat", "n0")]
        [ModelDefault("EditMask", "n0")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public double RefundedQuantity
        {
            get
            {
                return (double)EvaluateAlias("RefundedQuantity");
            }
        }

        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundSubtotal), ToDecimal(0))")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public decimal RefundedSubtotal
        {
            get
            {
                return (decimal)EvaluateAlias("RefundedSubtotal");
            }
        }

        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundTaxAmount), ToDecimal(0))")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public decimal RefundedTaxAmount
        {
            get
            {
                return (decimal)EvaluateAlias("RefundedTaxAmount");
            }
        }

        [PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundTotalAmount), ToDecimal(0))")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public decimal RefundedTotalAmount
        {
            get
            {
                return (decimal)EvaluateAlias("RefundedTotalAmount");
            }
        }
        #endregion

        /// <summary>
        /// Holds the owning invoice between OnDeleting and OnDeleted, so the invoice can still be
        /// updated after the deletion has run.
        /// </summary>
        Invoice invoice;

        /// <summary>
        /// The invoice is captured before base.OnDeleting, while the association is still set.
        /// </summary>
        protected override void OnDeleting()
        {
            invoice = Invoice;

            base.OnDeleting();
        }

        protected override void OnDeleted()
        {
            base.OnDeleted();

            // Recalculation is skipped when there was no invoice, or when the invoice is itself
            // being deleted.
            if (invoice != null && !invoice.IsDeleted)
            {
                invoice.UpdateAmountsAndBalance();
            }
        }

        /// <summary>
        /// Runs on every save of the item, so the invoice's totals and balance follow this item's
        /// stored figures.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            if (Invoice != null)
            {
                Invoice.UpdateAmountsAndBalance();
            }
        }
    }
}
