/*
 * Records one change to a gift card's funds and works out the discount and net subtotal for that
 * change. Editing the amount, discount type, percentage or dollar discount outside loading and
 * saving reruns UpdateSubtotal, which writes two persisted fields exposed by read-only
 * TotalDiscount and Subtotal. Saving notifies the owning GiftCard and recalculates the linked
 * CustomerInvoice. Deleting first stores those two references so OnDeleted can still update them.
 * Deleting a FundsAdded entry also deletes its gift card.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using System;
    using System.Reflection;

    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.ConditionalAppearance;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Validation;
    using ZalnoRo.ExpressApp.Module.Helpers;

    [VisibleInReports()]
    [ImageName("BO_GiftCard")]
    public class GiftCardHistoryItem : BaseObject {

        #region Constructors

        public GiftCardHistoryItem(DevExpress.Xpo.Session session) : base(session) { }

        #endregion

        #region Public Properties

        GiftCard fGiftCard;
        /// <summary>
        /// Required on save; the named association pairs this item with the gift card's history
        /// collection.
        /// </summary>
        [Association("GiftCardHistory"), RuleRequiredField(DefaultContexts.Save)]
        public GiftCard GiftCard {
            get { return fGiftCard; }
            set {
                SetPropertyValue<GiftCard>("GiftCard", ref fGiftCard, value);
            }
        }
                
        DateTime fDateTime;
        [ModelDefault("Caption", "Date/Time"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g"), ModelDefault("ShowClock", "True"), Indexed()]
        public DateTime DateTime {
            get { return fDateTime; }
            set {
                SetPropertyValue<DateTime>("DateTime", ref fDateTime, value);
            }
        }

        GiftCardHistoryItemType fHistoryItemType;
        /// <summary>
        /// Posted immediately so RegisterAmount, whose sign depends on this type, refreshes as soon
        /// as the type changes.
        /// </summary>
        [ImmediatePostData]
        public GiftCardHistoryItemType HistoryItemType {
            get { return fHistoryItemType; }
            set {
                SetPropertyValue<GiftCardHistoryItemType>("HistoryItemType", ref fHistoryItemType, value);                
            }
        }

        decimal fAdjustmentAmount;
        [ImmediatePostData]
        public decimal AdjustmentAmount {
            get { return fAdjustmentAmount; }
            set {
                SetPropertyValue<decimal>("AdjustmentAmount", ref fAdjustmentAmount, value);
                // Skipped while XPO loads or saves, so totals come back as they were stored
                // instead of being recomputed from fields that may not all be set yet.
                if(!IsSaving && !IsLoading) {
                    UpdateSubtotal();
                }
            }
        }

        /// <summary>
        /// The sign comes from the type and not from the entered amount: 25 or -25 gives -25 for
        /// FundsRemoved and +25 for any other type.
        /// </summary>
        [PersistentAlias("Iif(HistoryItemType == 'FundsRemoved', Abs(AdjustmentAmount) * -1.0m, Abs(AdjustmentAmount) * 1.0m)")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal RegisterAmount {
            // The alias is evaluated as a criteria expression, and its result is converted to
            // decimal.
            get { return Convert.ToDecimal(EvaluateAlias("RegisterAmount")); }
        }

        CustomerInvoice fCustomerInvoice;
        /// <summary>
        /// Read-only in the UI; the link is set elsewhere through the invoice association.
        /// </summary>
        [ModelDefault("AllowEdit", "False")]
        [Association("CustomerInvoiceGiftCardHistoryItem")]
        public CustomerInvoice CustomerInvoice {
            get { return fCustomerInvoice; }
            set { 
                SetPropertyValue<CustomerInvoice>("CustomerInvoice", ref fCustomerInvoice, value); 
            }
        }

        DiscountType fCustomerDiscountType;
        [ModelDefault("Caption", "Discount Type"), ImmediatePostData]
        public DiscountType CustomerDiscountType {
            get { return fCustomerDiscountType; }
            set {
                SetPropertyValue<DiscountType>("CustomerDiscountType", ref fCustomerDiscountType, value);
                if(!IsSaving && !IsLoading) {
                    UpdateSubtotal();
                }
			}
		}

		/// <summary>
		/// Stored as a fraction in the CustomerDiscountPercent column; the property below only
		/// converts it to and from a percentage.
		/// </summary>
		[Persistent("CustomerDiscountPercent")]
		decimal fCustomerDiscountPercentCore;
		[NonPersistent]
		[ModelDefault("DisplayFormat", "{0:N}%"), ModelDefault("EditMask", "##0.##\\%"), ModelDefault("Caption", "Discount Percentage"), ImmediatePostData]
		[RuleRange(DefaultContexts.Save, 0, 100)]
		[Appearance("GiftCardHistoryItemCustomerDiscountPercentHidden", Visibility = ViewItemVisibility.Hide, Criteria = "CustomerDiscountType != 'Percent'")]
		public decimal CustomerDiscountPercent {
            // A stored 0.15 is read as 15, and entering 15 stores 0.15.
            get { return fCustomerDiscountPercentCore * 100; }
            set {
                fCustomerDiscountPercentCore = value / 100;
                // Raised by hand because the field is set directly, so it fires even when the
                // value does not change.
                OnChanged(nameof(CustomerDiscountPercent));
                if(!IsSaving && !IsLoading) {
                    UpdateSubtotal();
                }
            }
        }

        decimal fCustomerDiscountDollar;
        [ModelDefault("DisplayFormat", "{0:c}"), ModelDefault("Caption", "Discount Amount"), ImmediatePostData]
        [Appearance("GiftCardHistoryItemCustomerDiscountDollarHidden", Visibility = ViewItemVisibility.Hide, Criteria = "CustomerDiscountType != 'Dollar'")]
        public decimal CustomerDiscountDollar {
            get { return fCustomerDiscountDollar; }
            set {
                SetPropertyValue<decimal>("CustomerDiscountDollar", ref fCustomerDiscountDollar, value);
                if(!IsSaving && !IsLoading) {
                    UpdateSubtotal();
                }
            }
        }

        /// <summary>
        /// Aliased to the stored field so criteria and reports can use it; hidden in every view.
        /// </summary>
        [PersistentAlias("fTotalDiscount")]
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TotalDiscount {
            get {
                return fTotalDiscount;
            }
        }

        [PersistentAlias("fSubtotal")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Subtotal {
            get { return fSubtotal; }
        }

        #endregion

        #region Public Methods

		[Persistent("TotalDiscount")]
		protected internal decimal fTotalDiscount;
        [Persistent("Subtotal")]
        protected internal decimal fSubtotal;
        /// <summary>
        /// Passes the raw amount, a zero, the discount type, the percentage as a fraction and the
        /// dollar discount to DiscountHelper, then stores the result as the total discount.
        /// </summary>
        protected internal void UpdateSubtotal() {
            decimal discountAmount = DiscountHelper.GetDiscountAmount(this.fAdjustmentAmount, 0, this.fCustomerDiscountType, this.fCustomerDiscountPercentCore, this.fCustomerDiscountDollar);
            this.fTotalDiscount = discountAmount;
            this.OnChanged("TotalDiscount");
            // For example, an adjustment of 100 with a discount of 15 leaves a subtotal of 85;
            // change notifications let bound views refresh both values.
            this.fSubtotal = this.fAdjustmentAmount - discountAmount;
            this.OnChanged("Subtotal");
        }

        public override void AfterConstruction() {
            base.AfterConstruction();
            // New items default to the current local time and to added funds.
            DateTime = DateTime.Now;
            HistoryItemType = GiftCardHistoryItemType.FundsAdded;
        }

        protected override void OnSaving() {
            base.OnSaving();
            // Lets the gift card react to its history changing; the invoice is recalculated only
            // while it is not deleted.
            if(fGiftCard != null) {
                fGiftCard.HistoryChanged();
            }
            if(fCustomerInvoice != null && !fCustomerInvoice.IsDeleted) {
                fCustomerInvoice.UpdateAmountsAndBalance();
            }
        }

        GiftCard oldGiftCard = null;
        CustomerInvoice oldInvoice = null;
        protected override void OnDeleting() {
            base.OnDeleting();
            // Stored before deletion so OnDeleted can still reach both objects after deletion.
            oldGiftCard = this.fGiftCard;
            oldInvoice = this.fCustomerInvoice;
            // Deleting a FundsAdded entry removes the gift card itself.
            if(HistoryItemType == GiftCardHistoryItemType.FundsAdded && GiftCard != null) {
                GiftCard.Delete();
            }
        }

        #endregion

        /// <summary>
        /// Uses the references saved in OnDeleting to recalculate the invoice, unless it is
        /// deleted, and to notify the gift card.
        /// </summary>
        protected override void OnDeleted() {
            base.OnDeleted();
            if(oldInvoice != null && !oldInvoice.IsDeleted) {
                oldInvoice.UpdateAmountsAndBalance();
            }
            if(oldGiftCard != null) {
                oldGiftCard.HistoryChanged();
            }
        }
    }
}
