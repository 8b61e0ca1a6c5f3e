/*
 * Models one merchandise line on a customer invoice as an XPO persistent object. Picking an
 * inventory item pulls price, tax rate, bulk discount code, the customer's merchandise discount
 * and a default salesperson from the item's record for the invoice's location. From then on,
 * changes to quantity, price and discount keep discount, subtotal, tax and line total in step and
 * push them up to the invoice. Employee commission defaults come from the item's override or from
 * the employee's location context, and the payout is recomputed after the totals because it reads
 * the stored total discount. Each customer discount property has a hidden manual twin that UI
 * edits keep in step: SetDiscount replaces only the effective values, and RevertToManualDiscount
 * copies the twins back. Static helpers work out refund subtotal, tax, total and employee payback
 * for refunds by amount or by quantity, including lines whose quantity straddles a bulk discount
 * tier.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	/// <summary>
	/// The class-level appearance rule turns off editing of InventoryItem and Quantity once
	/// OnHandChanged is true, so a line that has already moved stock on hand cannot have its item
	/// or count changed in the UI.
	/// </summary>
	[VisibleInReports]
    [VisibleInDashboards]
	[ImageName("BO_CustomerInvoiceItem")]
	[LocationContextCriteria("[Invoice.Location].Oid = CurrentLocationId()")]
    [DateRangeCriteria("[Invoice.DateTime] Between(?, ?)")]
    [Appearance("QuantityDisabledAfterRemoved"
		, Criteria = "OnHandChanged"
		, TargetItems = "InventoryItem;Quantity"
		, Enabled = false)]
	public class CustomerInvoiceItem : InvoiceItem
    {
        private Employee fEmployee;
        private InventoryItem fInventoryItem;
        private DiscountType fCustomerDiscountType;
        /// <summary>
        /// Customer discount held as a fraction (15% is stored as 0.15) and persisted under the
        /// column CustomerDiscountPercent; the non-persistent property of that name scales it by
        /// 100.
        /// </summary>
        [Persistent("CustomerDiscountPercent")]
        private decimal fCustomerDiscountPercentCore;
        private BulkDiscountCode fBulkDiscountCode;
        private decimal fCustomerDiscountDollar;
        private DiscountPayoutAdjustmentType fCustomerDiscountPayoutAdjustmentType;
        /// <summary>
        /// The Manual* fields keep the discount last entered through the UI. SetDiscount never
        /// writes them, which is what lets RevertToManualDiscount restore them.
        /// </summary>
        private DiscountType fManualCustomerDiscountType;
        /// <summary>
        /// Fraction form of the manual discount percent, persisted under its own column, following
        /// the same scaling as fCustomerDiscountPercentCore.
        /// </summary>
        [Persistent("ManualCustomerDiscountPercent")]
        private decimal fManualCustomerDiscountPercentCore;
        private decimal fManualCustomerDiscountDollar;
        private DiscountPayoutAdjustmentType fManualCustomerDiscountPayoutAdjustmentType;
        private MerchandiseCommissionType fEmployeeCommissionType;
        private decimal fEmployeeCommissionDollar;
        /// <summary>
        /// Commission percent as a fraction, e.g. 5% is held as 0.05; GetPayoutAmounts expects it
        /// in this form.
        /// </summary>
        [Persistent("EmployeeCommissionPercent")]
        private decimal fEmployeeCommissionPercentCore;
        /// <summary>
        /// Stored payout. The EmployeePayout property is a read-only alias over this field, so
        /// UpdateEmployeePayout is the only place in this class that writes it.
        /// </summary>
        [Persistent("EmployeePayout")]
        private decimal fEmployeePayout;

        /// <summary>
        /// Cache for the LocationInventoryItem getter. It is checked against fInventoryItem on each
        /// read outside save and load, so a stale record for a previous item is replaced.
        /// </summary>
        private LocationInventoryItem locationInventoryItem;
        private BulkDiscountTier fAppliedBulkDiscountTier;
        private PointsType fItemPointsType;
        private double fItemPointsSubtotalMultiple;
        private double fItemPointsCustom;
        /// <summary>
        /// True once this line has changed stock on hand. OnDeleting uses it to decide whether
        /// Quantity is added back to stock.
        /// </summary>
        private bool fOnHandChanged;

        public CustomerInvoiceItem(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // AfterConstruction runs only for newly created objects, not ones loaded from the
            // database, so stored quantities are not reset to one.
            Quantity = 1;
        }

        /// <summary>
        /// Salesperson for the line. The lookup offers only active employees who are also active at
        /// the current location. Assigning one resets commission values to that employee's defaults
        /// and recomputes the payout.
        /// </summary>
        [ImmediatePostData]
        [DataSourceCriteria("IsActive = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True]")]
        [ModelDefault("Caption", "Sales Person")]
        [Association("EmployeeCustomerInvoiceItem")]
        public Employee Employee
        {
            get { return fEmployee; }
            set
            {
                SetPropertyValue(nameof(Employee), ref fEmployee, value);

                // While loading, recomputing would overwrite stored commission values and payout
                // with current defaults, so it is skipped.
                if (!IsLoading)
                {
                    UpdateDefaultCommissionValues();
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Required on save. The lookup offers only items that are sellable and active at the
        /// current location.
        /// </summary>
        [Association("InventoryItemCustomerInvoiceItem")]
        [RuleRequiredField(DefaultContexts.Save)]
        [ImmediatePostData]
        [DataSourceCriteria("[Locations][[Location.Oid] = CurrentLocationId() And [Sellable] = True And [Active] = True]")]
        public InventoryItem InventoryItem
        {
            get { return fInventoryItem; }
            set
            {
                // The old value is kept so defaults are applied only when a different item is
                // chosen, not when the same item is assigned again.
                var previousInventoryItem = fInventoryItem;
                SetPropertyValue(nameof(InventoryItem), ref fInventoryItem, value);

                // During save or load only the reference is stored and none of the defaults below
                // run, so persisted price, tax and discounts stay as they were.
                if (IsSaving || IsLoading)
                {
                    return;
                }

                // Price, tax, discount and commission defaults come only from the location record.
                // If the item has none at the invoice's location, only the description is updated.
                if (fInventoryItem != null && (previousInventoryItem != fInventoryItem))
                {
                    Description = fInventoryItem.Name;

                    if (LocationInventoryItem != null)
                    {
                        ItemPrice = LocationInventoryItem.SalePrice;

                        // Tax rate is written to the field and announced by hand. No tax on the
                        // location record means a rate of 0.
                        if (LocationInventoryItem.Tax != null)
                        {
                            fItemTaxRate = LocationInventoryItem.Tax.Rate;
                            OnChanged(nameof(ItemTaxRate));
                        }
                        else
                        {
                            fItemTaxRate = .0m;
                            OnChanged(nameof(ItemTaxRate));
                        }

                        // Each item change copies the location's bulk discount code, replacing any
                        // earlier one, including with null.
                        BulkDiscountCode = LocationInventoryItem.BulkDiscountCode;

                        // The customer's merchandise discount applies only to items without a bulk
                        // code. If the customer or its context is null, the lifted comparison with
                        // 0 is false. The fields are written directly, so the manual twins stay
                        // unchanged; a context value of 10 is stored as 0.10.
                        if (BulkDiscountCode == null)
                        {
                            if (Invoice is CustomerInvoice customerInvoice)
                            {
                                if (customerInvoice.Customer?.LocationContext?.MerchandiseDiscountPercent > 0)
                                {
                                    fCustomerDiscountType = DiscountType.Percent;
                                    fCustomerDiscountPercentCore = customerInvoice.Customer.LocationContext.MerchandiseDiscountPercent / 100;
                                }
                            }
                        }

                        // Totals are rebuilt after the discount is in place so TotalDiscount
                        // already includes it.
                        UpdateTotalAmount();

                        // A department default employee replaces any salesperson already chosen.
                        // The field is set directly, bypassing the Employee setter, so commission
                        // and payout are refreshed explicitly just below.
                        if (fInventoryItem.Department?.DefaultEmployee != null)
                        {
                            fEmployee = fInventoryItem.Department.DefaultEmployee;
                            OnChanged(nameof(Employee));
                        }

                        UpdateDefaultCommissionValues();
                        UpdateEmployeePayout();
                    }
                }
                else if (fInventoryItem == null)
                {
                    fItemPrice = .0m;
                    fItemTaxRate = .0m;
                    fBulkDiscountCode = null;
                    OnChanged(nameof(ItemPrice));
                    OnChanged(nameof(ItemTaxRate));
                    OnChanged(nameof(BulkDiscountCode));
                    UpdateTotalAmount();
                }
            }
        }

        /// <summary>
        /// Effective discount type that the totals use.
        /// </summary>
        [ModelDefault("Caption", "Discount Type")]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        public DiscountType CustomerDiscountType
        {
            get
            {
                return fCustomerDiscountType;
            }

            set
            {
                SetPropertyValue(nameof(CustomerDiscountType), ref fCustomerDiscountType, value);

                // UI edits are copied into the manual twin so RevertToManualDiscount can restore
                // them later. During save or load the twin is left as loaded.
                if (!IsSaving && !IsLoading)
                {
                    ManualCustomerDiscountType = value;
                    UpdateTotalAmount();
                    UpdateEmployeePayout();
                }
            }
        }

        [NonPersistent]
        [ModelDefault("Caption", "Discount Percentage")]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", @"##0.##\%")]
        [Appearance("CustomerInvoiceItem.CustomerDiscountPercent_HiddenWhenNotPercent", Criteria = "CustomerDiscountType != 'Percent'", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal CustomerDiscountPercent
        {
            // Shown as 0 to 100 while the field holds a fraction: entering 15 stores 0.15, and
            // reading gives back 15.
            get { return fCustomerDiscountPercentCore * 100; }
            set
            {
                // This bypasses SetPropertyValue, so the change notification fires even when the
                // value is the same.
                fCustomerDiscountPercentCore = value / 100;
                OnChanged(nameof(CustomerDiscountPercent));

                if (!IsSaving && !IsLoading)
                {
                    ManualCustomerDiscountPercent = value;
                    UpdateTotalAmount();
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Read-only in the UI and hidden when null. The InventoryItem setter sets it from the
        /// location record and clears it when the item is cleared.
        /// </summary>
        [ModelDefault("AllowEdit", "False")]
        [Appearance("CustomerInvoiceItem.BulkDiscountCode_HiddenWhenNull", Criteria = "BulkDiscountCode is null", Visibility = ViewItemVisibility.Hide)]
        public BulkDiscountCode BulkDiscountCode
        {
            get => fBulkDiscountCode;
            set => SetPropertyValue(nameof(BulkDiscountCode), ref fBulkDiscountCode, value);
        }

        /// <summary>
        /// Fixed discount amount. It is used when CustomerDiscountType is Dollar and is hidden
        /// otherwise.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Discount Amount")]
        [Appearance("CustomerInvoiceItem.CustomerDiscountDollar_HiddenWhenNotDollar", Criteria = "CustomerDiscountType != 'Dollar'", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        public decimal CustomerDiscountDollar
        {
            get
            {
                return fCustomerDiscountDollar;
            }

            set
            {
                SetPropertyValue(nameof(CustomerDiscountDollar), ref fCustomerDiscountDollar, value);

                if (!IsSaving && !IsLoading)
                {
                    ManualCustomerDiscountDollar = value;
                    UpdateTotalAmount();
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Chooses how GetPayoutAmounts lets the customer discount affect the employee payout. Only
        /// the payout is recomputed, because the totals do not read this value.
        /// </summary>
        [ModelDefault("Caption", "Payout Adjustment")]
        [Appearance("CustomerInvoiceItem.DiscountPayoutAdjustmentType_HiddenWhenNoDiscount", Criteria = "CustomerDiscountType = 'None'", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        public DiscountPayoutAdjustmentType CustomerDiscountPayoutAdjustmentType
        {
            get
            {
                return fCustomerDiscountPayoutAdjustmentType;
            }

            set
            {
                SetPropertyValue(nameof(CustomerDiscountPayoutAdjustmentType), ref fCustomerDiscountPayoutAdjustmentType, value);

                if (!IsSaving && !IsLoading)
                {
                    ManualCustomerDiscountPayoutAdjustmentType = value;
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Hidden twin of CustomerDiscountType. Setting it directly also reruns totals and payout,
        /// but UpdateTotalAmount reads only the effective CustomerDiscount* fields, so the twin
        /// changes nothing until RevertToManualDiscount copies it over.
        /// </summary>
        [ModelDefault("Caption", "Discount Type")]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DiscountType ManualCustomerDiscountType
        {
            get
            {
                return fManualCustomerDiscountType;
            }

            set
            {
                SetPropertyValue(nameof(ManualCustomerDiscountType), ref fManualCustomerDiscountType, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalAmount();
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Hidden twin of CustomerDiscountPercent, with the same 0 to 100 scaling over a fraction
        /// field and the same save-time range check.
        /// </summary>
        [NonPersistent]
        [ModelDefault("Caption", "Discount Percentage")]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", @"##0.##\%")]
        [Appearance("CustomerInvoiceItem.ManualCustomerDiscountPercent_HiddenWhenNotPercent", Criteria = "ManualCustomerDiscountType != 'Percent'", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public decimal ManualCustomerDiscountPercent
        {
            // Example: a stored fraction of 0.2 reads back as 20.
            get { return fManualCustomerDiscountPercentCore * 100; }
            set
            {
                fManualCustomerDiscountPercentCore = value / 100;
                OnChanged(nameof(ManualCustomerDiscountPercent));

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalAmount();
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Hidden twin of CustomerDiscountDollar.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Discount Amount")]
        [Appearance("CustomerInvoiceItem.ManualCustomerDiscountDollar_HiddenWhenNotDollar", Criteria = "ManualCustomerDiscountType != 'Dollar'", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public decimal ManualCustomerDiscountDollar
        {
            get
            {
                return fManualCustomerDiscountDollar;
            }

            set
            {
                SetPropertyValue(nameof(ManualCustomerDiscountDollar), ref fManualCustomerDiscountDollar, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateTotalAmount();
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Hidden twin of CustomerDiscountPayoutAdjustmentType. Changing it reruns only the payout.
        /// </summary>
        [ModelDefault("Caption", "Payout Adjustment")]
        [Appearance("CustomerInvoiceItem.ManualDiscountPayoutAdjustmentType_HiddenWhenNoDiscount", Criteria = "ManualCustomerDiscountType = 'None'", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedDiscountMember]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DiscountPayoutAdjustmentType ManualCustomerDiscountPayoutAdjustmentType
        {
            get
            {
                return fManualCustomerDiscountPayoutAdjustmentType;
            }

            set
            {
                SetPropertyValue(nameof(ManualCustomerDiscountPayoutAdjustmentType), ref fManualCustomerDiscountPayoutAdjustmentType, value);

                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// The discount is subtracted only when the undiscounted amount is positive. If the
        /// two-argument overload yields 30 and the discount is 5, the result is 25; a result of 0
        /// or below is returned without the discount.
        /// </summary>
        public static decimal GetSubtotal(decimal amount, double quantity, decimal totalCustomerDiscount)
        {
            var subtotal = GetSubtotal(amount, quantity);

            if (subtotal > 0)
            {
                subtotal -= totalCustomerDiscount;
            }

            return subtotal;
        }

        internal protected override decimal GetTaxAmount()
        {
            // Non-taxable lines use rate 0 but still go through the same rounding call.
            var taxRate = NonTaxable ? 0 : fItemTaxRate;
            // Taxes with calculation type Subtotal use the discounted fSubtotal, so
            // UpdateTotalAmount must set fSubtotal before calling this. Any other type, or no tax
            // record, taxes the undiscounted price times quantity.
            var baseAmount = LocationInventoryItem?.Tax?.CalculationType == TaxCalculationType.Subtotal ? fSubtotal : GetSubtotal(fItemPrice, fQuantity, .0m);
            // The rounding mode is matched by name. With no tax record, or a name that matches no
            // MidpointRounding member, TryParse leaves the default value, ToEven.
            Enum.TryParse(LocationInventoryItem?.Tax?.MidpointRoundingType.ToString(), out MidpointRounding midpointRounding);

            return GetTaxAmount(baseAmount, taxRate, midpointRounding);
        }

        /// <summary>
        /// This reads the stored fTotalDiscount, which is current only after UpdateTotalAmount has
        /// run.
        /// </summary>
        internal protected override decimal GetSubtotal()
        {
            return GetSubtotal(fItemPrice, fQuantity, fTotalDiscount);
        }

        /// <summary>
        /// Discount worked out from the effective customer fields, with the percent passed as a
        /// fraction. UpdateTotalAmount stores the result as TotalDiscount.
        /// </summary>
        public decimal GetCustomerDiscountAmount()
        {
            return DiscountHelper.GetDiscountAmount(fItemPrice, fQuantity, fCustomerDiscountType, fCustomerDiscountPercentCore, fCustomerDiscountDollar);
        }

        /// <summary>
        /// Same calculation, using the manual twin fields.
        /// </summary>
        public decimal GetManualCustomerDiscountAmount()
        {
            return DiscountHelper.GetDiscountAmount(fItemPrice, fQuantity, fManualCustomerDiscountType, fManualCustomerDiscountPercentCore, fManualCustomerDiscountDollar);
        }

        /// <summary>
        /// Turned off in the UI when there is no salesperson, or when the location record is
        /// missing or not commissionable. In those cases UpdateEmployeePayout leaves the payout
        /// alone anyway.
        /// </summary>
        [ImmediatePostData]
        [ProtectedPayoutMember]
        [Appearance("CustomerInvoiceItem.EmployeeCommissionType_DisabledWhenNotCommissionableOrEmployeeIsNull", Enabled = false, Criteria = "(LocationInventoryItem is null or !LocationInventoryItem.Commissionable) or Employee is null")]
        [ModelDefault("Caption", "Commission Type")]
        public MerchandiseCommissionType EmployeeCommissionType
        {
            get { return fEmployeeCommissionType; }
            set
            {
                SetPropertyValue(nameof(EmployeeCommissionType), ref fEmployeeCommissionType, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Fixed commission amount, used when EmployeeCommissionType is Dollar.
        /// </summary>
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ModelDefault("Caption", "Commission Amount")]
        [Appearance("CustomerInvoiceItem.EmployeeCommissionDollar_HiddenWhenNotDollar", Criteria = "EmployeeCommissionType != 'Dollar'", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedPayoutMember]
        public decimal EmployeeCommissionDollar
        {
            get { return fEmployeeCommissionDollar; }
            set
            {
                SetPropertyValue(nameof(EmployeeCommissionDollar), ref fEmployeeCommissionDollar, value);
                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// Used for both Percent and PercentMarkup; the 0 to 100 value is stored as a fraction.
        /// </summary>
        [NonPersistent]
        [ModelDefault("Caption", "Commission Percentage")]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", @"##0.##\%")]
        [Appearance("CustomerInvoiceItem.EmployeeCommissionPercent_HiddenWhenNotPercent", Criteria = @"Not EmployeeCommissionType in ('Percent', 'PercentMarkup')", Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [ProtectedPayoutMember]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal EmployeeCommissionPercent
        {
            get { return fEmployeeCommissionPercentCore * 100; }
            set
            {
                fEmployeeCommissionPercentCore = value / 100;
                OnChanged(nameof(EmployeeCommissionPercent));

                if (!IsSaving && !IsLoading)
                {
                    UpdateEmployeePayout();
                }
            }
        }

        /// <summary>
        /// The alias maps the stored field so criteria and reports can query it. The getter returns
        /// the field directly.
        /// </summary>
        [PersistentAlias("fEmployeePayout")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal EmployeePayout
        {
            get
            {
                return fEmployeePayout;
            }
        }

        /// <summary>
        /// Evaluates to the same value as EmployeePayout.
        /// </summary>
        [PersistentAlias("EmployeePayout")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal EmployeePayoutSubtotal
        {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(EmployeePayoutSubtotal))); }
        }

        /// <summary>
        /// Payout still owed on this line: a payout of 30 with recorded payouts of 10 and 5 gives
        /// 15.
        /// </summary>
        [PersistentAlias("EmployeePayoutSubtotal - TotalEmployeePayouts")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal EmployeePayoutBalance
        {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(EmployeePayoutBalance))); }
        }

        /// <summary>
        /// Sums Amount over every CustomerInvoiceItemPayout whose CustomerInvoiceItem is this line.
        /// The Exists check returns 0 when there are none, not an empty aggregate.
        /// </summary>
        [PersistentAlias("Iif([<CustomerInvoiceItemPayout>][^.Oid = CustomerInvoiceItem.Oid].Exists, [<CustomerInvoiceItemPayout>][^.Oid = CustomerInvoiceItem.Oid].Sum(Amount), 0)")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        [ProtectedPayoutMember]
        public decimal TotalEmployeePayouts
        {
            get { return Convert.ToDecimal(EvaluateAlias(nameof(TotalEmployeePayouts))); }
        }

        /// <summary>
        /// The alias lets criteria find the record for the invoice's location and item. The getter
        /// instead caches a session lookup on the same two keys.
        /// </summary>
        [PersistentAlias("[<LocationInventoryItem>][Location = ^.Invoice.Location And InventoryItem = ^.InventoryItem].Single()")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public LocationInventoryItem LocationInventoryItem
        {
            get
            {
                // During save or load the cached value is returned as it is, possibly null,
                // without querying.
                if (!IsSaving && !IsLoading)
                {
                    if (locationInventoryItem == null || locationInventoryItem.InventoryItem != fInventoryItem)
                    {
                        // If the invoice, its location or the item is missing, null is returned
                        // but the cache keeps any earlier record.
                        if (Invoice != null && Invoice.Location != null && fInventoryItem != null)
                        {
                            locationInventoryItem = Session.FindObject<LocationInventoryItem>(new GroupOperator(GroupOperatorType.And, new BinaryOperator("Location", Invoice.Location), new BinaryOperator("InventoryItem", fInventoryItem)));
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                return locationInventoryItem;
            }
        }

        internal protected override void UpdateTotalAmount()
        {
            // Order matters: the discount feeds the subtotal, and the subtotal feeds a
            // subtotal-based tax. Example: gross 40 with a discount of 4 gives a subtotal of 36,
            // and the tax is then worked out from 36 and added to make the total.
            fTotalDiscount = GetCustomerDiscountAmount();
            OnChanged(nameof(TotalDiscount));
            fSubtotal = GetSubtotal(ItemPrice, Quantity, fTotalDiscount);
            OnChanged(nameof(Subtotal));
            fTaxAmount = GetTaxAmount();
            OnChanged(nameof(TaxAmount));
            fTotalAmount = fSubtotal + fTaxAmount;
            OnChanged(nameof(TotalAmount));

            if (Invoice != null)
            {
                // The new line amounts are passed up so the invoice recalculates its totals and
                // balance.
                Invoice.UpdateAmountsAndBalance();
            }
        }

        private void UpdateDefaultCommissionValues()
        {
            // Defaults apply when the employee's location context pays merchandise commission, or
            // allows it on items that override commission. Otherwise the else branch clears
            // commission.
            if (fEmployee is not null && fEmployee.LocationContext is not null &&
                (fEmployee.LocationContext.MerchandiseCommissionType != MerchandiseCommissionType.None ||
                fEmployee.LocationContext.AllowMerchandiseCommissionForOverriddenItems))
            {
                // With no location record the commission fields keep their current values; only
                // the change notifications below still fire.
                if (LocationInventoryItem is not null)
                {
                    // An override on the location record takes precedence over the employee's own
                    // rates.
                    if (LocationInventoryItem.OverrideEmployeeCommission)
                    {
                        fEmployeeCommissionType = LocationInventoryItem.CommissionType;
                        fEmployeeCommissionDollar = LocationInventoryItem.CommissionDollar;
                        // Percents arrive as 0 to 100 and are stored as fractions, e.g. 5 becomes
                        // 0.05.
                        fEmployeeCommissionPercentCore = LocationInventoryItem.CommissionPercent / 100;
                    }
                    else
                    {
                        fEmployeeCommissionType = fEmployee.LocationContext.MerchandiseCommissionType;
                        fEmployeeCommissionDollar = fEmployee.LocationContext.MerchandiseCommissionDollar;
                        fEmployeeCommissionPercentCore = fEmployee.LocationContext.MerchandiseCommissionPercent / 100;
                    }
                }
            }
            else
            {
                // No employee, no context, or a context that allows no commission resets the line
                // to no commission.
                fEmployeeCommissionType = MerchandiseCommissionType.None;
                fEmployeeCommissionDollar = 0;
                fEmployeeCommissionPercentCore = 0;
            }

            OnChanged(nameof(EmployeeCommissionType));
            OnChanged(nameof(EmployeeCommissionDollar));
            OnChanged(nameof(EmployeeCommissionPercent));
        }

        /// <summary>
        /// Works out the payout for a unit price, quantity and customer discount.
        /// employeeCommissionPercentCore is a fraction, and markup is per unit. The refund helpers
        /// call this too, with refund quantities or amounts.
        /// </summary>
        public static void GetPayoutAmounts(decimal amount, decimal? markup, double quantity, MerchandiseCommissionType employeeCommissionType, decimal employeeCommissionPercentCore, decimal employeeCommssionAmount, decimal totalCustomerDiscountAmount, DiscountPayoutAdjustmentType discountPayoutAdjustmentType, out decimal employeePayout)
        {
            employeePayout = 0;

            // subtotal includes item and employee discount
            var subtotal = GetSubtotal(amount, quantity, totalCustomerDiscountAmount);
            // gross subtotal does not include the customer discount
            var grossSubtotal = GetSubtotal(amount, quantity, 0);

            // the subtotal that determines if an employee receives payout for using discounts
            var subtotalDiscountPayout = discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Location ? subtotal : grossSubtotal;
            // customer discount percent of the total amount used to apply employee payout discount when DiscountPayoutAdjustmentType set to Location
            decimal totalDiscountPercent = 0;
            // This guard avoids dividing by zero. Example: a discount of 10 on price 50 times
            // quantity 2 gives a share of 0.10; a gross of 0 or below leaves the share at 0.
            if (amount * ((decimal)quantity) > 0)
            {
                totalDiscountPercent = totalCustomerDiscountAmount / (amount * ((decimal)quantity));
            }

            // Dollar commission. With the Location adjustment the payout shrinks by the discount
            // share, so a payout of 8 with a 0.10 share becomes 7.2.
            if (employeeCommissionType == MerchandiseCommissionType.Dollar)
            {
                employeePayout = CommissionHelper.GetDollarCommissionAmount(employeeCommssionAmount, quantity);

                if (totalDiscountPercent > 0 && discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Location)
                {
                    employeePayout -= (employeePayout * totalDiscountPercent);
                }
            }
            else if (employeeCommissionType == MerchandiseCommissionType.Percent)
            {
                // There is no separate scaling here: with Location the base is already the
                // discounted subtotal, and otherwise it is the gross subtotal.
                employeePayout = CommissionHelper.GetPercentCommissionAmount(subtotalDiscountPayout, employeeCommissionPercentCore);
            }
            else if (employeeCommissionType == MerchandiseCommissionType.PercentMarkup)
            {
                // The commission base is markup times quantity, with a missing markup counting as
                // 0. The Location adjustment then reduces it by the discount share, as in the
                // Dollar case.
                var markupSubtotal = GetSubtotal(markup ?? 0, quantity);
                employeePayout = CommissionHelper.GetPercentCommissionAmount(markupSubtotal, employeeCommissionPercentCore);

                if (totalDiscountPercent > 0 && discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Location)
                {
                    employeePayout -= (employeePayout * totalDiscountPercent);
                }
            }

            // The Employee adjustment charges the whole customer discount to the payout after
            // whichever branch ran: a payout of 12 with a discount of 10 leaves 2.
            if (discountPayoutAdjustmentType == DiscountPayoutAdjustmentType.Employee)
            {
                employeePayout -= totalCustomerDiscountAmount;
            }
        }

        /// <summary>
        /// This reads fTotalDiscount, so callers that also change totals run UpdateTotalAmount
        /// first. If the location record is missing or not commissionable, the stored payout is
        /// left as it was, not cleared.
        /// </summary>
        internal protected void UpdateEmployeePayout()
        {
            decimal amount = 0;

            if (LocationInventoryItem != null && LocationInventoryItem.Commissionable)
            {
                GetPayoutAmounts(fItemPrice, LocationInventoryItem?.Markup, fQuantity, fEmployeeCommissionType, fEmployeeCommissionPercentCore, fEmployeeCommissionDollar, fTotalDiscount, fCustomerDiscountPayoutAdjustmentType, out amount);

                fEmployeePayout = amount;
                OnChanged(nameof(EmployeePayout));
            }
        }

        public static void GetRefundAmountsByAmount(CustomerInvoiceItem invoiceItem, decimal refundAmount, out decimal refundSubtotal, out decimal refundTaxAmount, out decimal refundTotalAmount, out decimal employeePayback, out decimal locationPayback)
        {
            // Every output starts at zero, so a null item returns zeros. locationPayback is only
            // ever set to zero in this method.
            refundTotalAmount = refundTaxAmount = refundSubtotal = .0m;
            locationPayback = employeePayback = .0m;

            if (invoiceItem == null)
            {
                return;
            }

            DiscountType invoiceItemDiscountType = DiscountType.None;
            decimal customerDiscountPercent = .0m;
            decimal customerDiscountDollar = .0m;

            // The line's own discount is reused only when no bulk tier was applied. A Percent type
            // qualifies even at 0%, while a Dollar type needs a positive amount; otherwise the
            // refund gets no discount.
            if (((invoiceItem.CustomerDiscountType == DiscountType.Dollar && invoiceItem.CustomerDiscountDollar > 0) || (invoiceItem.CustomerDiscountType == DiscountType.Percent && invoiceItem.CustomerDiscountPercent >= 0)) && invoiceItem.AppliedBulkDiscountTier == null)
            {
                invoiceItemDiscountType = invoiceItem.CustomerDiscountType;
                customerDiscountPercent = invoiceItem.CustomerDiscountPercent;
                customerDiscountDollar = invoiceItem.CustomerDiscountDollar;
            }

            // The discount is applied to the refunded amount as a single unit, and the line's 0 to
            // 100 percent is turned back into a fraction.
            var totalCustomerDiscount = DiscountHelper.GetDiscountAmount(refundAmount, 1, invoiceItemDiscountType, customerDiscountPercent / 100, customerDiscountDollar);

            refundSubtotal = Service.GetSubtotal(refundAmount, 1, totalCustomerDiscount);
            // The two-argument tax overload is used with the line's stored rate; the location
            // tax's calculation type and rounding setting are not consulted.
            refundTaxAmount = GetTaxAmount(refundSubtotal, invoiceItem.ItemTaxRate);

            // Payback is the payout that the refunded amount would have earned, at quantity 1,
            // using the line's commission settings and markup.
            GetPayoutAmounts(refundAmount, invoiceItem?.LocationInventoryItem?.Markup, 1, invoiceItem.EmployeeCommissionType, invoiceItem.EmployeeCommissionPercent / 100, invoiceItem.EmployeeCommissionDollar, totalCustomerDiscount, invoiceItem.CustomerDiscountPayoutAdjustmentType, out decimal amount);

            employeePayback = amount;
            refundTotalAmount = refundSubtotal + refundTaxAmount;
        }

        /// <summary>
        /// Works out refund amounts for part of a line's quantity. Lines whose quantity straddles a
        /// bulk discount tier are split into bulk-discounted and undiscounted units. As with the
        /// refund-by-amount helper, locationPayback stays zero.
        /// </summary>
        public static void GetRefundAmountsByQuantity(CustomerInvoiceItem invoiceItem, double refundQuantity, out decimal refundSubtotal, out decimal refundTaxAmount, out decimal refundTotalAmount, out decimal employeePayback, out decimal locationPayback)
        {
            refundTotalAmount = refundTaxAmount = refundSubtotal = .0m;
            locationPayback = employeePayback = .0m;

            if (invoiceItem == null)
            {
                return;
            }

            // customer discount settings for the refund item amounts (split in 2 because discounts can be dollar and percent at the same time for bulk discounts)
            // one set always gets 0 because discount dollar is either always 0 or item qty*val
            DiscountType invoiceItemDiscountType = DiscountType.None;
            decimal customerDiscountPercent = .0m;
            decimal customerDiscountDollar = .0m;

            // custom customer discount settings to be applied after the refund items split (for bulk)
            DiscountType refundItemDiscountType = DiscountType.None;
            decimal refundCustomerDiscountPercent = .0m;
            decimal refundCustomerDiscountDollar = .0m;
            double refundItemQty = 0;

            // && binds tighter than ||, so this reads (Dollar with an amount above 0) or (Percent
            // with a percent of 0 or more).
            bool isCustomerDiscounted = invoiceItem.CustomerDiscountType == DiscountType.Dollar && invoiceItem.CustomerDiscountDollar > 0 || invoiceItem.CustomerDiscountType == DiscountType.Percent && invoiceItem.CustomerDiscountPercent >= 0;

            #region Split item in half when a bulk discount is applied (only for refund)

            bool isBulkItemSplit = false;
            double refundQuantityOriginal = 0;
            double refundQuantityBulkStart = 0;
            double refundQuantityNonDiscounted = 0;
            double refundQuantityBulkEnd = 0;

            // A quantity of zero or below, or more than the line's Quantity, returns all zeros.
            if (refundQuantity <= 0 || refundQuantity > invoiceItem.Quantity)
            {
                return;
            }

            if (isCustomerDiscounted)
            {
                if (invoiceItem.AppliedBulkDiscountTier != null && invoiceItem.Invoice != null)
                {
                    // The split applies when the quantity already recorded as refunded equals this
                    // refund, or exceeds it while RefundableQuantity is not negative.
                    if ((invoiceItem.RefundedQuantity == refundQuantity ||
                        (invoiceItem.RefundedQuantity - refundQuantity) > 0 &&
                        invoiceItem.RefundableQuantity >= 0)
                    )
                    {
                        isBulkItemSplit = true;
                        // First quantity of the tier; it is used below to count how many units
                        // fall inside the tier.
                        refundQuantityBulkStart = invoiceItem.AppliedBulkDiscountTier.StartQuantity;

                        // all bulk/non-bulk quantities of the item on the invoice (added, removed, bulk only, original invoice item added)
                        CustomerInvoice.GetQuantityForItemsInBulkDiscountTier(invoiceItem.Invoice as CustomerInvoice, invoiceItem.AppliedBulkDiscountTier, out refundQuantityOriginal, out refundQuantityNonDiscounted, out refundQuantityBulkEnd);

                        // original discount settings
                        invoiceItemDiscountType = invoiceItem.CustomerDiscountType;
                        customerDiscountPercent = invoiceItem.CustomerDiscountPercent;
                        customerDiscountDollar = invoiceItem.CustomerDiscountDollar;

                        // discount settings for bulk discounted items
                        refundItemDiscountType = invoiceItem.CustomerDiscountType;
                        refundCustomerDiscountPercent = invoiceItem.CustomerDiscountPercent;
                        refundCustomerDiscountDollar = invoiceItem.CustomerDiscountDollar;
                    }
                }

                if (!isBulkItemSplit)
                {
                    // Without a split, a line with no tier refunds with its own discount, and a
                    // bulk-tiered line refunds with none.
                    if (invoiceItem.AppliedBulkDiscountTier == null)
                    {
                        invoiceItemDiscountType = invoiceItem.CustomerDiscountType;
                        customerDiscountPercent = invoiceItem.CustomerDiscountPercent;
                        customerDiscountDollar = invoiceItem.CustomerDiscountDollar;
                    }
                    else
                    {
                        invoiceItemDiscountType = DiscountType.None;
                        customerDiscountPercent = 0;
                        customerDiscountDollar = 0;
                    }
                }
            }

            #endregion

            // Discount for the refunded quantity at the line's unit price, with the percent turned
            // back into a fraction.
            var totalCustomerDiscount = DiscountHelper.GetDiscountAmount(invoiceItem.ItemPrice, refundQuantity, invoiceItemDiscountType, customerDiscountPercent / 100, customerDiscountDollar);

            // get the refund amount that if half of the item (when a bulk discount was applied to that half of the item, that won't vary the qty of the other item)
            // scale refund discount to quantity
            // ex. $1 orig item * 12 qty = $12 subtotal / 12 qty = $1 * 6 qty = $6 subtotal
            if (invoiceItemDiscountType == DiscountType.Dollar && !isBulkItemSplit)
            {
                // Only Dollar discounts on lines that are not split are scaled here; split lines
                // rebuild their discount share further down.
                totalCustomerDiscount = (totalCustomerDiscount / (decimal)invoiceItem.Quantity) * (decimal)refundQuantity;
            }

            // Subtotal and tax for the refunded units after their share of the discount.
            refundSubtotal = GetSubtotal(invoiceItem.ItemPrice, refundQuantity, totalCustomerDiscount);
            refundTaxAmount = GetTaxAmount(refundSubtotal, invoiceItem.ItemTaxRate);

            // get commissions with refund discount amount
            GetPayoutAmounts(invoiceItem.ItemPrice, invoiceItem?.LocationInventoryItem?.Markup, refundQuantity, invoiceItem.EmployeeCommissionType, invoiceItem.EmployeeCommissionPercent / 100, invoiceItem.EmployeeCommissionDollar, totalCustomerDiscount, invoiceItem.CustomerDiscountPayoutAdjustmentType, out decimal amount);

            // First estimate of the payback; the split branch below may replace it.
            employeePayback = amount;

            // commission for remaining split portion with no bulk, calculate using remaining non-bulk quantity
            if (isCustomerDiscounted && isBulkItemSplit && (refundQuantityOriginal > refundQuantity))
            {
                // Example: original 10, tier start 6, non-discounted 5, refund 2. Remaining is 5 −
                // 2 = 3, total bulk is (10 − 6) + 1 = 5, and total non-bulk is 5 − 3 = 2. A refund
                // at or above the non-bulk count refunds that many units at the bulk rate; a
                // smaller refund uses the refund quantity.
                double refundQuantityOriginalRemaining = refundQuantityNonDiscounted - refundQuantity;

                double refundQuantityBulkRefunding = 0;
                double refundQuantityTotalBulk = (refundQuantityOriginal - refundQuantityBulkStart) + 1;
                double refundQuantityTotalNonBulk = refundQuantityTotalBulk - refundQuantityOriginalRemaining;

                // get number of items to be marked as bulk, reimbursing/dicounting with the bulk value
                if ((refundQuantityOriginal - refundQuantity) == 0)
                {
                    refundQuantityBulkRefunding = refundQuantity;
                }
                else if (refundQuantity >= refundQuantityTotalNonBulk)
                {
                    refundQuantityBulkRefunding = refundQuantityTotalNonBulk;
                }
                else if (refundQuantity < refundQuantityTotalNonBulk)
                {
                    refundQuantityBulkRefunding = refundQuantity;
                }
                else
                {
                    refundQuantityBulkRefunding = 0;
                }

                // A zero or negative bulk count falls through to the undiscounted calculation in
                // the else branch.
                if (refundQuantityBulkRefunding > 0)
                {
                    // The discount for the whole original quantity is spread over the bulk units,
                    // then multiplied by the units refunded at the bulk rate. In the example, a
                    // discount D becomes D / 5 × 2.
                    var discountBulkHalf = DiscountHelper.GetDiscountAmount(invoiceItem.ItemPrice, refundQuantityOriginal, refundItemDiscountType, refundCustomerDiscountPercent / 100, refundCustomerDiscountDollar);
                    discountBulkHalf /= (decimal)refundQuantityTotalBulk;
                    discountBulkHalf *= (decimal)refundQuantityBulkRefunding;

                    decimal newRefundSubtotal = GetSubtotal(invoiceItem.ItemPrice, refundQuantity, discountBulkHalf);
                    decimal newRefundTaxAmount = GetTaxAmount(newRefundSubtotal, invoiceItem.ItemTaxRate);

                    // The subtotal works out to newRefundSubtotal. The tax moves to the new tax by
                    // the difference rounded to two decimals.
                    refundSubtotal = refundSubtotal - (refundSubtotal - newRefundSubtotal);
                    refundTaxAmount = refundTaxAmount - Math.Round((refundTaxAmount - newRefundTaxAmount), 2);

                    // get commissions with refund discount amount
                    GetPayoutAmounts(invoiceItem.ItemPrice, invoiceItem?.LocationInventoryItem?.Markup, refundQuantity, invoiceItem.EmployeeCommissionType, invoiceItem.EmployeeCommissionPercent / 100, invoiceItem.EmployeeCommissionDollar, discountBulkHalf, invoiceItem.CustomerDiscountPayoutAdjustmentType, out decimal amountBulk);

                    // Payback becomes amountBulk, computed from the bulk share of the discount.
                    employeePayback = employeePayback - (employeePayback - amountBulk);
                }
                else
                {
                    // refund subtotal and tax uses the item price (billed by the unit price, and refunded by the unit price)  invoiceItem.Subtotal (Price * Qty - DiscountPrice)
                    refundSubtotal = GetSubtotal(invoiceItem.ItemPrice, refundQuantity, 0);
                    refundTaxAmount = GetTaxAmount(refundSubtotal, invoiceItem.ItemTaxRate);

                    // get commissions with refund discount amount
                    GetPayoutAmounts(invoiceItem.ItemPrice, invoiceItem?.LocationInventoryItem?.Markup, refundQuantity, invoiceItem.EmployeeCommissionType, invoiceItem.EmployeeCommissionPercent / 100, invoiceItem.EmployeeCommissionDollar, 0, invoiceItem.CustomerDiscountPayoutAdjustmentType, out decimal amountNonBulk);

                    // Payback is the payout for the refunded units with no discount at all.
                    employeePayback = amountNonBulk;
                }
            }

            // The total is built from whichever subtotal and tax the branches above left.
            refundTotalAmount = refundSubtotal + refundTaxAmount;
        }

        /// <summary>
        /// Tier whose discount is on this line. The refund helpers use it to decide whether the
        /// line's discount is reused, dropped or split.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BulkDiscountTier AppliedBulkDiscountTier
        {
            get { return fAppliedBulkDiscountTier; }
            set { SetPropertyValue(nameof(AppliedBulkDiscountTier), ref fAppliedBulkDiscountTier, value); }
        }

        /// <summary>
        /// Points settings kept on the line. They are hidden and read-only in the UI, and nothing
        /// in this class reads them.
        /// </summary>
        [ImmediatePostData]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [ModelDefault("AllowEdit", "False")]
        public PointsType ItemPointsType
        {
            get { return fItemPointsType; }
            set { SetPropertyValue(nameof(ItemPointsType), ref fItemPointsType, value); }
        }

        [ModelDefault("AllowEdit", "False")]
        [Appearance("CustomerInvoiceItem.ItemPointsSubtotalMultiple_HiddenWhenNotSubtotalMultiple", Criteria = "ItemPointsType != 'SubtotalMultiple'", Visibility = ViewItemVisibility.Hide)]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public double ItemPointsSubtotalMultiple
        {
            get { return fItemPointsSubtotalMultiple; }
            set { SetPropertyValue(nameof(ItemPointsSubtotalMultiple), ref fItemPointsSubtotalMultiple, value); }
        }

        [ModelDefault("AllowEdit", "False")]
        [Appearance("CustomerInvoiceItem.PointsCustom_HiddenWhenNotCustom", Criteria = "ItemPointsType != 'Custom'", Visibility = ViewItemVisibility.Hide)]
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public double ItemPointsCustom
        {
            get { return fItemPointsCustom; }
            set { SetPropertyValue(nameof(ItemPointsCustom), ref fItemPointsCustom, value); }
        }

        /// <summary>
        /// Hidden flag read by the class-level appearance rule and by OnDeleting.
        /// </summary>
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool OnHandChanged
        {
            get { return fOnHandChanged; }
            set { SetPropertyValue(nameof(OnHandChanged), ref fOnHandChanged, value); }
        }

        protected override void OnSaving()
        {
            // The base save logic runs first; afterwards the invoice, cast directly to
            // CustomerInvoice, recalculates the service sale price and bulk codes for this line,
            // and its totals are refreshed last.
            base.OnSaving();

            if (Invoice != null)
            {
                ((CustomerInvoice)Invoice).CalculateServiceSalePriceForItem(this);
                ((CustomerInvoice)Invoice).CalculateBulkDiscountCodesForItem(this);
                Invoice.UpdateAmountsAndBalance();
            }
        }

        /// <summary>
        /// Writes the effective discount directly, leaving the manual twins as they were so
        /// RevertToManualDiscount can undo it. discountPercent is 0 to 100 and is stored as a
        /// fraction. Totals are rebuilt before the payout because the payout reads the new
        /// TotalDiscount.
        /// </summary>
        public void SetDiscount(DiscountType discountType, decimal discountPercent, decimal discountAmount, DiscountPayoutAdjustmentType discountPayoutAdjustmentType)
        {
            fCustomerDiscountType = discountType;
            fCustomerDiscountPercentCore = discountPercent / 100;
            fCustomerDiscountDollar = discountAmount;
            fCustomerDiscountPayoutAdjustmentType = discountPayoutAdjustmentType;

            OnChanged(nameof(CustomerDiscountType));
            OnChanged(nameof(CustomerDiscountPercent));
            OnChanged(nameof(CustomerDiscountDollar));
            OnChanged(nameof(CustomerDiscountPayoutAdjustmentType));

            UpdateTotalAmount();
            UpdateEmployeePayout();
        }

        /// <summary>
        /// Copies all four manual twin values over the effective ones, then rebuilds totals and
        /// payout in that order. The percent is copied as a fraction, so no scaling is involved.
        /// </summary>
        public void RevertToManualDiscount()
        {
            fCustomerDiscountType = fManualCustomerDiscountType;
            fCustomerDiscountPercentCore = fManualCustomerDiscountPercentCore;
            fCustomerDiscountDollar = fManualCustomerDiscountDollar;
            fCustomerDiscountPayoutAdjustmentType = fManualCustomerDiscountPayoutAdjustmentType;

            OnChanged(nameof(CustomerDiscountType));
            OnChanged(nameof(CustomerDiscountPercent));
            OnChanged(nameof(CustomerDiscountDollar));
            OnChanged(nameof(CustomerDiscountPayoutAdjustmentType));

            UpdateTotalAmount();
            UpdateEmployeePayout();
        }

        /// <summary>
        /// Payout records for this line. As an aggregated collection they are deleted with the
        /// line, and the tab is hidden in detail views when it is empty.
        /// </summary>
        [Appearance("CustomerInvoiceItemPayoutssHiddenWhenNoPayouts", Criteria = "Not Payouts[]", Visibility = ViewItemVisibility.Hide, Context = "DetailView")]
        [ProtectedPayoutMember]
        [Aggregated]
        [Association("CustomerInvoiceItemPayout")]
        public XPCollection<CustomerInvoiceItemPayout> Payouts
        {
            get
            {
                return GetCollection<CustomerInvoiceItemPayout>(nameof(Payouts));
            }
        }

        /// <summary>
        /// Only OnDeleting sets this, and it is never reset in this class.
        /// </summary>
        [Browsable(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool IsDeleting
        {
            get;
            private set;
        }

        protected override void OnDeleting()
        {
            if (Invoice != null)
            {
                // The flag is set before the invoice recalculates bulk codes, so it is already
                // true during that call.
                IsDeleting = true;
                ((CustomerInvoice)Invoice).CalculateBulkDiscountCodesForItem(this);
            }

            // Stock goes back only when this line had changed it. The handler is attached just
            // around this assignment, so only history entries raised during it are tagged.
            if (LocationInventoryItem != null && OnHandChanged)
            {
                LocationInventoryItem.HistoryItemAdded += LocationInventoryItem_HistoryItemAdded;
                LocationInventoryItem.OnHand += Quantity;
                LocationInventoryItem.HistoryItemAdded -= LocationInventoryItem_HistoryItemAdded;
            }
            base.OnDeleting();
        }

        /// <summary>
        /// Tags the stock history entry raised while OnDeleting restores stock. It is marked
        /// InvoiceItemDeleted when the whole invoice is being deleted and Return otherwise, and it
        /// is linked to the invoice.
        /// </summary>
        private void LocationInventoryItem_HistoryItemAdded(object sender, LocationInventoryItemHistoryItemEventArgs e)
        {
            InventoryItemHistoryChangeType changeType;
            if (Invoice != null && ((CustomerInvoice)Invoice).IsDeleting)
            {
                changeType = InventoryItemHistoryChangeType.InvoiceItemDeleted;
            }
            else
            {
                changeType = InventoryItemHistoryChangeType.Return;
            }

            e.LocationInventoryItemHistory.ChangeType = changeType;
            e.LocationInventoryItemHistory.CustomerInvoice = (CustomerInvoice)Invoice;
        }

        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            // While loading, the recalculations below would overwrite stored values, so they are
            // skipped.
            if (IsLoading)
            {
                return;
            }

            // Quantity and price changes rebuild totals first and then the payout, which reads the
            // new TotalDiscount.
            if (propertyName == nameof(Quantity))
            {
                UpdateTotalAmount();
                UpdateEmployeePayout();
            }

            if (propertyName == nameof(ItemPrice))
            {
                UpdateTotalAmount();
                UpdateEmployeePayout();
            }

            if (propertyName == nameof(Invoice) && Invoice != null)
            {
                if (fEmployee == null)
                {
                    // This goes through the Employee setter, so the invoice's salesperson also
                    // brings commission defaults and a payout update. A salesperson already on the
                    // line is kept.
                    Employee = ((CustomerInvoice)Invoice).Employee;
                }

                // This goes through the property setter, so the location default is also copied to
                // the manual twin and the payout is recomputed.
                CustomerDiscountPayoutAdjustmentType = Invoice.Location.DefaultDiscountPayoutAdjustmentTypeInvoiceItem;
            }
        }
    }
}
