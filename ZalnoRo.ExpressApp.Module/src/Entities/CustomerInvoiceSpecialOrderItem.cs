/*
 * A persistent XPO invoice line for a special-order item that tracks the item's ordering lifecycle
 * and the sales person's commission. Setting Status stamps the matching date. Changing price,
 * cost, quantity or any commission setting runs UpdateEmployeePayout, which feeds the current
 * field values into GetPayoutAmounts and stores the result in the read-only EmployeePayout.
 * Derived members then compare that payout with the sum of linked payout records to give a
 * remaining balance. Two static refund helpers reuse the same tax and payout math to work out how
 * much an amount-based or quantity-based refund is worth.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Filtering;
using System.Security;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo.Metadata;

using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // The Appearance rules key off EmployeeCommissionType. Dollar shows only the dollar amount,
    // Percent and PercentMarkup show only the percentage, and None hides the payout figures. The
    // commission type is disabled until a sales person is chosen. The Payouts list is hidden in
    // the detail view while it has no records. DateRangeCriteria and LocationContextCriteria
    // filter lists by the parent invoice's date and location.
    [VisibleInReports()]
    [NavigationItem(true)]
    [DevExpress.ExpressApp.DC.XafDisplayName("Special Order Item")]
    [Appearance("CustomerInvoiceSpecialOrderItem.EmployeeCommissionType_DisabledWhenEmployeeIsNull", Enabled = false, Criteria = "Employee is null",
        TargetItems = "EmployeeCommissionType")]
    [Appearance("CustomerInvoiceSpecialOrderItem.EmployeeCommissionDollar_HiddenWhenNotDollar", Visibility = ViewItemVisibility.Hide, Criteria = "EmployeeCommissionType != 'Dollar'",
        TargetItems = "EmployeeCommissionDollar")]
    [Appearance("CustomerInvoiceSpecialOrderItem.EmployeeCommissionPercent_HiddenWhenNotPercent", Visibility = ViewItemVisibility.Hide,
        Criteria = "Not EmployeeCommissionType in ('Percent', 'PercentMarkup')", TargetItems = "EmployeeCommissionPercent")]
    [Appearance("CustomerInvoiceSpecialOrderItem.EmployeePayout_HiddenWhenNoCommission", Visibility = ViewItemVisibility.Hide, Criteria = "EmployeeCommissionType = 'None'",
        TargetItems = "EmployeePayout")]
    [Appearance("CustomerInvoiceSpecialOrderItem.EmployeePayoutSubtotal_HiddenWhenNoCommission", Visibility = ViewItemVisibility.Hide,
        Criteria = "EmployeeCommissionType = 'None'", TargetItems = "EmployeePayoutSubtotal")]
    [Appearance("CustomerInvoiceSpecialOrderItem.EmployeePayoutBalancel_HiddenWhenNoCommission", Visibility = ViewItemVisibility.Hide,
        Criteria = "EmployeeCommissionType = 'None'", TargetItems = "EmployeePayoutBalance")]
    [Appearance("CustomerInvoiceSpecialOrderItemPayoutssHiddenWhenNoPayouts", Visibility = ViewItemVisibility.Hide,
        Criteria = "Not Payouts[]", Context = "DetailView", TargetItems = "Payouts")]
    [CreatableItem(false)]
    [ZalnoRo.ExpressApp.Module.Attributes.DateRangeCriteria("[Invoice.DateTime] Between(?, ?)")]
    [ZalnoRo.ExpressApp.Module.Attributes.LocationContextCriteria("[Invoice.Location].Oid = CurrentLocationId()")]
    [ZalnoRo.ExpressApp.Module.Attributes.VisibleInTemplates()]
    [ImageName("BO_CustomerInvoiceSpecialOrderItem")]
    public class CustomerInvoiceSpecialOrderItem : InvoiceItem, ISupportZalnoRoNotes
    {
        public CustomerInvoiceSpecialOrderItem(Session session)
            : base(session)
        {
        }
        // Gives each new item an initial status and a quantity of one. It copies the location's
        // default tax rate when the parent invoice and location are already set.
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // NotOrdered falls into the default branch of the Status setter, so no lifecycle date
            // is stamped here.
            this.Status = SpecialOrderItemStatus.NotOrdered;
            this.Quantity = 1;

            if (this.Invoice != null && this.Invoice.Location != null && this.Invoice.Location.DefaultInventoryItemTax != null)
            {
                // Writes the backing field directly rather than through a setter, then raises the
                // change notification by hand so bound views refresh.
                fItemTaxRate = this.Invoice.Location.DefaultInventoryItemTax.Rate;
                this.OnChanged("fItemTaxRate");
            }
        }

        private string fItemName;
        [Size(256), RuleRequiredField()]
        public string ItemName
        {
            get { return fItemName; }
            set
            {
                SetPropertyValue("ItemName", ref this.fItemName, value);

                // Copying the name into Description only on user edits keeps a stored Description
                // from being overwritten while the object is loaded or saved.
                if (!IsSaving && !IsLoading)
                {
                    this.Description = value;
                }
            }
        }

        private string fItemPartNumber;
        public string ItemPartNumber
        {
            get { return fItemPartNumber; }
            set { SetPropertyValue("ItemPartNumber", ref this.fItemPartNumber, value); }
        }

        private string fItemOrderNumber;
        [ModelDefault("Caption", "Order Number")]
        public string ItemOrderNumber
        {
            get { return fItemOrderNumber; }
            set { SetPropertyValue("ItemOrderNumber", ref this.fItemOrderNumber, value); }
        }

        private decimal fItemCost;
        [ImmediatePostData()]
        public decimal ItemCost
        {
            get { return fItemCost; }
            set
            {
                // Cost feeds ItemMarkup, which the PercentMarkup commission is based on, so the
                // stored payout must be refreshed.
                SetPropertyValue("ItemCost", ref this.fItemCost, value);

                if (!this.IsSaving && !this.IsLoading)
                {
                    this.UpdateEmployeePayout();
                }
            }
        }

        // The alias lets criteria and reports use the markup, while the getter computes it from
        // the fields: price 120 and cost 80 give 40.
        [PersistentAlias("ItemPrice - ItemCost")]
        public decimal ItemMarkup
        {
            get { return this.fItemPrice - fItemCost; }
        }

        private Employee fEmployee;
        [ModelDefault("Caption", "Sales Person")]
        [ImmediatePostData()]
        [DataSourceCriteria("[IsActive] = True " +
            "And Locations[Location.Oid = CurrentLocationId() And IsActive = True] " +
            "And !IsBuiltInAccount")]
        [Association("EmployeeCustomerInvoiceSpecialOrderItem")]
        public Employee Employee
        {
            get { return fEmployee; }
            set
            {
                SetPropertyValue("Employee", ref this.fEmployee, value);

                // Recomputes the payout on user edits only, not while the object is loaded or
                // saved.
                if (!IsSaving && !IsLoading)
                {
                    this.UpdateEmployeePayout();
                }
            }
        }

        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session)
        {
            return null;
        }



        /// <summary>
        /// Gets refund amounts by the amount of the refund.
        /// </summary>
        /// <param name="invoiceItem">The invoice item.</param>
        /// <param name="refundAmount">The refund amount.</param>
        /// <param name="refundSubtotal">The refund subtotal.</param>
        /// <param name="refundTaxAmount">The refund tax amount.</param>
        /// <param name="refundTotalAmount">The refund total amount.</param>
        /// <param name="employeePaybackAmount">The employee payback amount.</param>
        /// <param name="locationPaybackAmount">The location payback amount.</param>
        internal static void GetRefundAmountsByAmount(CustomerInvoiceSpecialOrderItem invoiceItem
            , decimal refundAmount
            , out decimal refundSubtotal
            , out decimal refundTaxAmount
            , out decimal refundTotalAmount
            , out decimal employeePaybackAmount
            , out decimal locationPaybackAmount)
        {
            // All outputs are zeroed first, so a null item returns all zeros.
            // locationPaybackAmount is never set to anything else in this method.
            refundTotalAmount = refundTaxAmount = refundSubtotal = decimal.Zero;
            locationPaybackAmount = employeePaybackAmount = decimal.Zero;

            if (invoiceItem == null) { return; }

            // The refund amount is treated as a single unit with no discount, and tax is then
            // taken on that subtotal with banker's rounding (a half cent goes to the even cent).
            refundSubtotal = Service.GetSubtotal(refundAmount, 1, 0);
            refundTaxAmount = InvoiceItem.GetTaxAmount(refundSubtotal, invoiceItem.ItemTaxRate, MidpointRounding.ToEven);

            decimal tempEmployeePayout;
            // Reruns the commission formula on the refunded amount as one unit with no discount.
            // The displayed percentage is divided by 100 to get back the fraction the formula
            // expects, so 15 becomes 0.15.
            GetPayoutAmounts(refundAmount
                , invoiceItem.ItemMarkup
                , 1
                , invoiceItem.EmployeeCommissionType
                , invoiceItem.EmployeeCommissionPercent / 100
                , invoiceItem.EmployeeCommissionDollar
                , 0
                , DiscountPayoutAdjustmentType.Subtotal
                , out tempEmployeePayout);

            employeePaybackAmount = tempEmployeePayout;

            refundTotalAmount = refundSubtotal + refundTaxAmount;
        }

        /// <summary>
        /// Gets refund amounts by the quantity of the refund.
        /// </summary>
        /// <param name="invoiceItem">The invoice item.</param>
        /// <param name="refundQuantity">The refund quantity.</param>
        /// <param name="refundSubtotal">The refund subtotal.</param>
        /// <param name="refundTaxAmount">The refund tax amount.</param>
        /// <param name="refundTotalAmount">The refund total amount.</param>
        /// <param name="employeePaybackAmount">The employee payback amount.</param>
        /// <param name="locationPaybackAmount">The location payback amount.</param>
        internal static void GetRefundAmountsByQuantity(CustomerInvoiceSpecialOrderItem invoiceItem
            , double refundQuantity
            , out decimal refundSubtotal
            , out decimal refundTaxAmount
            , out decimal refundTotalAmount
            , out decimal employeePaybackAmount
            , out decimal locationPaybackAmount)
        {
            // Same contract as GetRefundAmountsByAmount: zeroed outputs, a zero result for a null
            // item, and the location payback left at zero.
            refundTotalAmount = refundTaxAmount = refundSubtotal = decimal.Zero;
            locationPaybackAmount = employeePaybackAmount = decimal.Zero;

            if (invoiceItem == null) { return; }

            // The refunded subtotal is the item's unit price over refundQuantity with no discount,
            // taxed at the item's rate with banker's rounding.
            refundSubtotal = CustomerInvoiceItem.GetSubtotal(invoiceItem.ItemPrice, refundQuantity, 0);
            refundTaxAmount = InvoiceItem.GetTaxAmount(refundSubtotal, invoiceItem.ItemTaxRate, MidpointRounding.ToEven);

            decimal tempEmployeePayout;
            // Payback is the commission earned on refundQuantity units at the original price, with
            // no discount taken into account.
            GetPayoutAmounts(invoiceItem.ItemPrice
                , invoiceItem.ItemMarkup
                , refundQuantity
                , invoiceItem.EmployeeCommissionType
                , invoiceItem.EmployeeCommissionPercent / 100
                , invoiceItem.EmployeeCommissionDollar
                , 0
                , DiscountPayoutAdjustmentType.Subtotal
                , out tempEmployeePayout);

            employeePaybackAmount = tempEmployeePayout;

            refundTotalAmount = refundSubtotal + refundTaxAmount;
        }

        private Vendor fVendor;
        public Vendor Vendor
        {
            get { return fVendor; }
            set
            {
                SetPropertyValue("Vendor", ref this.fVendor, value);
            }
        }

        private DateTime fOrderDateTime;
        [ModelDefault("Caption", "Order Date")]
        public DateTime OrderDateTime
        {
            get { return fOrderDateTime; }
            set { SetPropertyValue("OrderDateTime", ref this.fOrderDateTime, value); }
        }

        private DateTime fExpectedDateTime;
        [ModelDefault("Caption", "Expected Delivery Date")]
        public DateTime ExpectedDateTime
        {
            get { return fExpectedDateTime; }
            set { SetPropertyValue("ExpectedDateTime", ref this.fExpectedDateTime, value); }
        }

        private DateTime fReceivedDateTime;
        [ModelDefault("Caption", "Received Date")]
        public DateTime ReceivedDateTime
        {
            get { return fReceivedDateTime; }
            set { SetPropertyValue("ReceivedDateTime", ref this.fReceivedDateTime, value); }
        }

        private DateTime fNotifiedReadyForPickUpDateTime;
        [ModelDefault("Caption", "Notified Customer Date")]
        public DateTime NotifiedReadyForPickUpDateTime
        {
            get { return fNotifiedReadyForPickUpDateTime; }
            set { SetPropertyValue("NotifiedReadyForPickUpDateTime", ref this.fNotifiedReadyForPickUpDateTime, value); }
        }

        private DateTime fPickedUpDateTime;
        [ModelDefault("Caption", "Picked Up Date")]
        public DateTime PickedUpDateTime
        {
            get { return fPickedUpDateTime; }
            set { SetPropertyValue("PickedUpDateTime", ref this.fPickedUpDateTime, value); }
        }

        private SpecialOrderItemStatus fStatus;
        [ImmediatePostData()]
        public SpecialOrderItemStatus Status
        {
            get { return fStatus; }
            set
            {
                SetPropertyValue("Status", ref this.fStatus, value);

                // Dates are stamped only on user edits, so loading a saved item keeps its recorded
                // dates.
                if (!IsSaving && !IsLoading)
                {
                    // The switch runs even if the value did not change, so assigning the same
                    // status again re-stamps its date. Each date field is written directly and
                    // announced by hand.
                    switch (value)
                    {
                        case SpecialOrderItemStatus.Ordered:
                            this.fOrderDateTime = DateTime.Now;
                            OnChanged("OrderDateTime");
                            break;
                        case SpecialOrderItemStatus.Received:
                            this.fReceivedDateTime = DateTime.Now;
                            OnChanged("ReceivedDateTime");
                            break;
                        case SpecialOrderItemStatus.WaitingForPickUp:
                            this.fNotifiedReadyForPickUpDateTime = DateTime.Now;
                            OnChanged("NotifiedReadyForPickUpDateTime");
                            break;
                        case SpecialOrderItemStatus.PickedUp:
                            this.fPickedUpDateTime = DateTime.Now;
                            OnChanged("PickedUpDateTime");
                            break;
                        // Backordered, Shipped, NotOrdered and any other status record no date.
                        case SpecialOrderItemStatus.Backordered:
                        case SpecialOrderItemStatus.Shipped:
                        default:
                            break;
                    }
                }
            }
        }

        private MerchandiseCommissionType fEmployeeCommissionType;
        [ImmediatePostData()]
        [ProtectedPayoutMember()]
        [ModelDefault("Caption", "Commission Type")]
        public MerchandiseCommissionType EmployeeCommissionType
        {
            get { return fEmployeeCommissionType; }
            set
            {
                SetPropertyValue("EmployeeCommissionType", ref this.fEmployeeCommissionType, value);

                // Unlike the ItemCost and Employee setters, this recomputes during saving too and
                // skips only loading. The same holds for the two commission setters below.
                if (!this.IsLoading)
                {
                    this.UpdateEmployeePayout();
                }
            }
        }

        private decimal fEmployeeCommissionDollar;
        [ImmediatePostData()]
        [ProtectedPayoutMember()]
        [ModelDefault("Caption", "Commission Amount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal EmployeeCommissionDollar
        {
            get { return fEmployeeCommissionDollar; }
            set
            {
                SetPropertyValue("EmployeeCommissionDollar", ref this.fEmployeeCommissionDollar, value);

                if (!this.IsLoading)
                {
                    this.UpdateEmployeePayout();
                }
            }
        }

        // Stored as a fraction under the column name EmployeeCommissionPercent, while the public
        // property of that name is non-persistent and shows it as a percentage.
        [Persistent("EmployeeCommissionPercent")]
        private decimal fEmployeeCommissionPercentCore;
        [NonPersistent()]
        [ImmediatePostData()]
        [ProtectedPayoutMember()]
        [ModelDefault("Caption", "Commission Percentage")]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal EmployeeCommissionPercent
        {
            // Entering 15 stores 0.15, and reading returns 15 again. The 0 to 100 range rule
            // applies to the displayed value.
            get { return fEmployeeCommissionPercentCore * 100; }
            set
            {
                this.fEmployeeCommissionPercentCore = value / 100;
                // The field is written directly, so the change is raised by hand before the payout
                // is recomputed.
                OnChanged("EmployeeCommissionPercent");

                if (!this.IsLoading)
                {
                    this.UpdateEmployeePayout();
                }
            }
        }

        // Has no setter and is written only by UpdateEmployeePayout. The alias to the field lets
        // criteria such as EmployeePayoutSubtotal refer to it.
        [Persistent("EmployeePayout")]
        private decimal fEmployeePayout;
        [PersistentAlias("fEmployeePayout")]
        [ProtectedPayoutMember()]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal EmployeePayout
        {
            get { return fEmployeePayout; }
        }

        [PersistentAlias("EmployeePayout")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ProtectedPayoutMember()]
        public decimal EmployeePayoutSubtotal
        {
            get
            {
                // EvaluateAlias runs the PersistentAlias expression, so this currently returns the
                // same value as EmployeePayout.
                return System.Convert.ToDecimal(this.EvaluateAlias("EmployeePayoutSubtotal"));
            }
        }

        // What is still owed: with a payout of 30 and payout records of 10 and 5, the balance is
        // 15.
        [PersistentAlias("EmployeePayoutSubtotal - TotalEmployeePayouts")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ProtectedPayoutMember()]
        public decimal EmployeePayoutBalance
        {
            get
            {
                return System.Convert.ToDecimal(this.EvaluateAlias("EmployeePayoutBalance"));
            }
        }

        // A free join sums the Amount of every payout record pointing at this item. The Exists
        // check makes an item with no records yield 0 rather than an empty aggregate.
        [PersistentAlias("Iif([<CustomerInvoiceSpecialOrderItemPayout>][^.Oid = CustomerInvoiceSpecialOrderItem.Oid].Exists, " +
            "[<CustomerInvoiceSpecialOrderItemPayout>][^.Oid = CustomerInvoiceSpecialOrderItem.Oid].Sum(Amount), 0)")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ProtectedPayoutMember()]
        public decimal TotalEmployeePayouts
        {
            get
            {
                return System.Convert.ToDecimal(this.EvaluateAlias("TotalEmployeePayouts"));
            }
        }

        // Works out the commission for a line without touching any object, so the refund helpers
        // and UpdateEmployeePayout share one formula. employeeCommissionPercentCore is a fraction,
        // not a percentage.
        public static void GetPayoutAmounts(
            decimal amount
            , decimal markup
            , double quantity
            , MerchandiseCommissionType employeeCommissionType
            , decimal employeeCommissionPercentCore
            , decimal employeeCommssionAmount
            , decimal totalCustomerDiscountAmount
            , DiscountPayoutAdjustmentType discountPayoutAdjustmentType
            , out decimal employeePayout)
        {
            employeePayout = default(decimal);

            decimal subtotal = InvoiceItem.GetSubtotal(amount, quantity);

            decimal customerDiscountPercentage = default(decimal);

            // The discount share is computed only when the gross amount is positive, which avoids
            // dividing by zero on a zero price or quantity.
            if (amount * (decimal)quantity > 0)
            {
                // A discount of 20 on 2 units at 100 gives a share of 0.1.
                customerDiscountPercentage = totalCustomerDiscountAmount / (amount * (decimal)quantity);
            }

            if (employeeCommissionType == MerchandiseCommissionType.Dollar)
            {
                // Dollar commission is reduced by the same share as the customer's discount: a 10
                // commission with a 0.1 share becomes 9.
                employeePayout = CommissionHelper.GetDollarCommissionAmount(employeeCommssionAmount, quantity);

                if (customerDiscountPercentage > 0)
                {
                    employeePayout -= employeePayout * customerDiscountPercentage;
                }
            }
            else
            {
                // Percent applies the rate to the line subtotal, and PercentMarkup applies it to
                // the markup. For None or any other type the payout stays 0.
                if (employeeCommissionType == MerchandiseCommissionType.Percent)
                {
                    employeePayout = CommissionHelper.GetPercentCommissionAmount(subtotal, employeeCommissionPercentCore);
                }

                if (employeeCommissionType == MerchandiseCommissionType.PercentMarkup)
                {
                    employeePayout = CommissionHelper.GetPercentCommissionAmount(markup, employeeCommissionPercentCore);
                }
            }

            // In Employee mode the whole discount comes out of the payout, which can take it below
            // zero. Every caller in this class passes Subtotal, which skips this step.
            if (discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Employee)
            {
                employeePayout -= totalCustomerDiscountAmount;
            }
        }

        // Builds the payout from the raw fields: price, quantity, total discount and the
        // fractional percentage. It then stores the result and raises the change so views show it.
        protected internal void UpdateEmployeePayout()
        {
            decimal employeePayout;
            GetPayoutAmounts(fItemPrice
                , this.ItemMarkup
                , fQuantity
                , fEmployeeCommissionType
                , fEmployeeCommissionPercentCore
                , fEmployeeCommissionDollar
                , fTotalDiscount
                , DiscountPayoutAdjustmentType.Subtotal
                , out employeePayout);

            this.fEmployeePayout = employeePayout;
            this.OnChanged("EmployeePayout");
        }

        // The base class owns Quantity and ItemPrice, so their change notifications are caught
        // here to keep the stored payout current. The base handler runs first.
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            if (propertyName == "Quantity")
            {
                this.UpdateEmployeePayout();
            }

            if (propertyName == "ItemPrice")
            {
                this.UpdateEmployeePayout();
            }
        }

        public System.Type GetZalnoRoNoteType()
        {
            return typeof(CustomerInvoiceSpecialOrderItemNote);
        }

        // Setting the back reference places the new note in this item's Notes association.
        public ZalnoRoNote CreateZalnoRoNote(Session session)
        {
            CustomerInvoiceSpecialOrderItemNote note = new CustomerInvoiceSpecialOrderItemNote(session);
            note.CustomerInvoiceSpecialOrderItem = this;
            return note;
        }

        // Aggregated, so the notes are owned by the item and go with it when it is deleted.
        [Association("CustomerInvoiceSpecialOrderItemNote")]
        [Aggregated()]
        public XPCollection<CustomerInvoiceSpecialOrderItemNote> Notes
        {
            get
            {
                return GetCollection<CustomerInvoiceSpecialOrderItemNote>("Notes");
            }
        }

        // Payout records whose amounts are summed by TotalEmployeePayouts and subtracted in
        // EmployeePayoutBalance. They are aggregated, so they belong to this item.
        [ProtectedPayoutMember()]
        [Association("CustomerInvoiceSpecialOrderItemPayout")]
        [Aggregated()]
        public XPCollection<CustomerInvoiceSpecialOrderItemPayout> Payouts
        {
            get
            {
                return GetCollection<CustomerInvoiceSpecialOrderItemPayout>("Payouts");
            }
        }
    }
}
