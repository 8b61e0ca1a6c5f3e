/*
 * Holds a customer's deposit or credit as a persisted XPO object whose amount is kept in a
 * starting-balance history item, not in a field of its own. AfterConstruction creates that item
 * and stamps the creator, time, current location and any default expiration. Amount and
 * SetStartingBalance read and write the item through GetStartingBalanceHistoryItem, and OnSaving
 * rejects a new object that has none. Balances are evaluated by the session from criteria over
 * History and ReturnRefundHistoryItems for this Oid. Forfeit, Tip and Refund add further history
 * items, and HistoryChanged raises notifications for the computed balances. The class attributes
 * lock editing after the first save for non-administrators and hide payment details unless the
 * type is Deposit.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using System.Collections.Generic;
using System;
using DevExpress.Xpo.DB;
using DevExpress.Data.Linq.Helpers;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Filtering;
using ZalnoRo.ExpressApp.Module.Attributes;
using DevExpress.ExpressApp.Editors;

namespace ZalnoRo.ExpressApp.Module.Entities {
	/// <summary>
	/// The "*" in the first rule's targets disables every item while CanEdit is false. The caption
	/// format and ToString build the same text: customer name, amount and type.
	/// </summary>
	[DefaultClassOptions]
	[ImageName("BO_DepositCredit")]
	[ModelDefault("Caption", "Deposit/Credit")]
	[LocationContextCriteria("[Location].Oid = CurrentLocationId() Or RedeemableAtAnyLocation = True")]
	[EntityVisibilityCriteria("[Employee].Oid = CurrentUserId()")]
	[Appearance("DepositCredit_DisabledAfterSaved",
		TargetItems = "Employee;ExpirationDate;Memo;History;Notes;DateTime;*",
		Enabled = false,
		Criteria = "!CanEdit")]
	[Appearance("DepositCredit_DateTimeDisabled",
		TargetItems = "DateTime",
		Enabled = false,
		Criteria = "!CanBackdate")]
	[ObjectCaptionFormat("{0:Customer.FullName} {0:Amount:c} {0:DepositCreditType}")]
	[Appearance("DepositCredit_PaymentDetailsHidden",
		TargetItems = "Payment.PaymentType;Payment.CreditCardNumber;Payment.CreditCardName;Payment.CreditCardExpirationDate;Payment.GiftCardNumber",
		Visibility = ViewItemVisibility.Hide,
		Criteria = "DepositCreditType != 'Deposit'")]
	[Appearance("DepositCredit_PaymentGiftCardDetailsHiddenWhenNotGiftCard",
		Visibility = ViewItemVisibility.Hide,
		TargetItems = "Payment.GiftCardNumber",
		Criteria = "Payment.PaymentType Is Null Or Payment.PaymentType.BehaviorType <> 'GiftCard'")]
	[Appearance("DepositCredit_HighlightWhenAvailableBalance",
		TargetItems = "AvailableBalance",
		BackColor = "Highlight",
		Criteria = "AvailableBalance > 0")]
	[DefaultProperty(nameof(Name))]
	public class DepositCredit : BaseObject, ISupportZalnoRoNotes, ISupportPaymentAuthorization {
		public DepositCredit(Session session) : base(session) {
		}
		/// <summary>
		/// XPO calls this only for newly created objects, not when an object is loaded, so existing
		/// records keep their stored values.
		/// </summary>
		public override void AfterConstruction() {
			base.AfterConstruction();
			// The fields are written directly, so no property-change notification is raised for
			// these defaults.
			fCreatedBy = SecuritySystem.CurrentUserName;
			fDateTime = DateTime.Now;
			// Assigned through the property so its setter also copies the location's
			// RedeemableAtAnyLocation default. GetObjectByKey returns null when no location
			// matches, and then no expiration is set.
			Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			// For example, a location default of 30 days sets the expiration 30 days from now. A
			// default of zero or less leaves ExpirationDate at DateTime.MinValue, which IsExpired
			// treats as never expiring.
			if (fLocation != null && fLocation.DefaultDepositCreditExpirationDays > 0) {
				fExpirationDate = DateTime.Now.AddDays(Location.DefaultDepositCreditExpirationDays);
			}
			// The item is not kept in a field. It is found later by query, so Amount,
			// SetStartingBalance and OnSaving all depend on its DepositCredit and HistoryItemType
			// being set here.
			DepositCreditHistoryItem historyItem = new DepositCreditHistoryItem(Session);
			historyItem.HistoryItemType = DepositCreditHistoryItemType.StartingBalance;
			historyItem.DepositCredit = this;
		}

		/// <summary>
		/// The amount lives on the starting-balance item, so a missing item leaves nothing to write
		/// to. The payment amount is kept equal to it whenever a payment is attached.
		/// </summary>
		public void SetStartingBalance(decimal startingBalance) {
			GetStartingBalanceHistoryItem().AdjustmentAmount = startingBalance;
			if (fPayment != null) {
				fPayment.Amount = startingBalance;
			}
		}

		[Browsable(false)]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		bool CanEdit {
			get {
				var isAdmin = SecurityHelper.IsCurrentUserInRole("Administrator");
				return Session.IsNewObject(this) || isAdmin;
			}
		}
		[Browsable(false)]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		bool CanBackdate {
			get {
				var isAdmin = SecurityHelper.IsCurrentUserInRole("Administrator");
				return Session.IsNewObject(this) || isAdmin || SecuritySystem.IsGranted(new BackdatePermissionRequest());
			}
		}

		/// <summary>
		/// Evaluated from the alias, so it is null when Location is null.
		/// </summary>
		[PersistentAlias("Location.Oid")]
		[VisibleInListView(false)]
		[VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		public Guid? LocationId => (Guid?)EvaluateAlias(nameof(LocationId));

		Location fLocation;
		[Association("LocationDepositCredit")]
		[RuleRequiredField(DefaultContexts.Save)]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public Location Location {
			get { return fLocation; }
			// Outside loading and saving, each new location resets RedeemableAtAnyLocation to that
			// location's default and overwrites any earlier choice. The field is written directly,
			// so OnChanged is raised by hand.
			set {
				SetPropertyValue(nameof(Location), ref fLocation, value);
				if (!IsSaving && !IsLoading && fLocation != null) {
					fRedeemableAtAnyLocation = fLocation.DefaultDepositCreditRedeemableAtAnyLocation;
					OnChanged(nameof(RedeemableAtAnyLocation));
				}
			}
		}

		bool fRedeemableAtAnyLocation;
		/// <summary>
		/// Works with the class LocationContextCriteria, which also shows records from other
		/// locations when this is true. It is hidden in detail views unless more than one location
		/// is licensed.
		/// </summary>
		[ModelDefault("Caption", "Redeemable at any connected studio")]
		[Appearance(
			"DepositCredit.RedeemableAtAnyLocation_HiddenWhenNotLicensed",
			Context = "DetailView",
			Visibility = ViewItemVisibility.Hide,
			Criteria = "LicensedLocationCount() <= 1")]
		public bool RedeemableAtAnyLocation {
			get { return fRedeemableAtAnyLocation; }
			set { SetPropertyValue(nameof(RedeemableAtAnyLocation), ref fRedeemableAtAnyLocation, value); }
		}

		DateTime fDateTime;
		[Indexed, ModelDefault("Caption", "Date/Time"),
		ModelDefault("DisplayFormat", "g"),
		ModelDefault("EditMask", "g"),
		ModelDefault("ShowClock", "True"),
		RuleRequiredField(DefaultContexts.Save)]
		public DateTime DateTime {
			get { return fDateTime; }
			set { SetPropertyValue(nameof(DateTime), ref fDateTime, value); }
		}

		string fCreatedBy;
		[Size(128)]
		[ModelDefault("AllowEdit", "False")]
		public string CreatedBy {
			get { return fCreatedBy; }
			set { SetPropertyValue(nameof(CreatedBy), ref fCreatedBy, value); }
		}

		Customer fCustomer;
		[Association("CustomerDepositCredit"), RuleRequiredField]
		public Customer Customer {
			get { return fCustomer; }
			set { SetPropertyValue(nameof(Customer), ref fCustomer, value); }
		}

		/// <summary>
		/// Aggregated, so the payment is owned by this object. It is required on save only when the
		/// type is Deposit.
		/// </summary>
		DepositPayment fPayment;
		[Aggregated]
		[ExpandObjectMembers(ExpandObjectMembers.Never)]
		[Appearance(
		 "DepositCredit_PaymentHiddenWhenNotDeposit",
		 Criteria = "DepositCreditType != 'Deposit'",
		 Visibility = ViewItemVisibility.Hide)]
		[RuleRequiredField(DefaultContexts.Save, CustomMessageTemplate = "Payment is required when type is set to Deposit (Credits do not require payment)", TargetCriteria = "DepositCreditType = 'Deposit'")]
		public DepositPayment Payment {
			get { return fPayment; }
			// The link to the payment is kept by hand in both directions. During loading only the
			// field is set, so stored back-references are left alone. Otherwise the old payment is
			// detached only if it still points here, and the new one is pointed at this object.
			set {
				if (fPayment == value) {
					return;
				}
				DepositPayment oldValue = fPayment;
				fPayment = value;
				if (IsLoading) {
					return;
				}
				if (oldValue != null && oldValue.DepositCredit == this) {
					oldValue.DepositCredit = null;
				}
				if (fPayment != null) {
					fPayment.DepositCredit = this;
				}
				OnChanged(nameof(Payment));
			}
		}

		Appointment fAppointment;
		[Association("AppointmentDepositsCredits")]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public Appointment Appointment {
			get { return fAppointment; }
			set { SetPropertyValue(nameof(Appointment), ref fAppointment, value); }
		}

		/// <summary>
		/// Persisted under the column name DepositCreditType. The public property is read-only, so
		/// the type changes only through SetDepositCreditType.
		/// </summary>
		[Persistent("DepositCreditType")]
		DepositCreditType fDepositCreditType;
		[PersistentAlias(nameof(fDepositCreditType)), ModelDefault("Caption", "Type")]
		public DepositCreditType DepositCreditType => fDepositCreditType;

		/// <summary>
		/// Left at DateTime.MinValue when no default applies, which IsExpired reads as "no
		/// expiration".
		/// </summary>
		DateTime fExpirationDate;
		public DateTime ExpirationDate {
			get { return fExpirationDate; }
			set { SetPropertyValue(nameof(ExpirationDate), ref fExpirationDate, value); }
		}

		Employee fEmployee;
		[ImmediatePostData]
		[Association("EmployeeDepositCredit")]
		[DataSourceCriteria("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True")]
		[Appearance(
			"DepositCredit.Employee_HideWhenNotDeposit",
			Context = "DetailView",
			Visibility = ViewItemVisibility.Hide,
			Criteria = "DepositCreditType != 'Deposit'")]
		public Employee Employee {
			get { return fEmployee; }
			// Pre-fills the amount only when it is still zero, so an amount already entered is
			// never replaced. For example, a recommended deposit of 50 with Amount 0 sets the
			// starting item's AdjustmentAmount to 50, and also the payment amount if a payment
			// exists.
			set {
				SetPropertyValue(nameof(Employee), ref fEmployee, value);
				if (!IsSaving && !IsLoading && fEmployee != null && fEmployee.LocationContext != null && fEmployee.LocationContext.RecommendedDepositAmount > 0 && Amount == 0) {
					SetStartingBalance(fEmployee.LocationContext.RecommendedDepositAmount);
					OnChanged(nameof(Amount));
					if (fPayment != null && fDepositCreditType == DepositCreditType.Deposit) {
						fPayment.Amount = Amount;
					}
				}
			}
		}

		Employee fSaleEmployee;
		[ModelDefault("Caption", "Sales Person")]
		[DataSourceCriteria("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True")]
		[Appearance(
			"DepositCredit.SaleEmployee_HideWhenNotDeposit",
			Context = "DetailView",
			Visibility = ViewItemVisibility.Hide,
			Criteria = "DepositCreditType != 'Deposit'")]
		public Employee SaleEmployee {
			get { return fSaleEmployee; }
			set { SetPropertyValue(nameof(SaleEmployee), ref fSaleEmployee, value); }
		}

		/// <summary>
		/// In criteria the alias sums RegisterAmount of the starting-balance items. In memory the
		/// getter reads the AdjustmentAmount of the single item found, or 0 when there is none.
		/// </summary>
		[PersistentAlias("History[HistoryItemType = 'StartingBalance'].Sum(RegisterAmount)")]
		[ImmediatePostData]
		[ModelDefault("DisplayFormat", "{0:c}")]
		[ModelDefault("AllowEdit", "False")]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInDetailView(false)]
		public decimal Amount {
			get {
				var startingBalance = GetStartingBalanceHistoryItem()?.AdjustmentAmount;
				return startingBalance.GetValueOrDefault(0);
			}
			set {
				SetStartingBalance(value);
			}
		}

		/// <summary>
		/// Both constants also have the alias "0", so criteria see zero as well. As a result,
		/// EmployeePaybackBalance works out to minus TotalEmployeePaidBack.
		/// </summary>
		[Browsable(false)]
		[PersistentAlias("0")]
		public decimal EmployeePayoutBalance {
			get { return 0m; }
		}
		[Browsable(false)]
		[PersistentAlias("0")]
		public decimal TotalEmployeePayouts {
			get { return 0m; }
		}

		[Browsable(false)]
		public DepositCreditStatus DepositCreditStatus { get { return DepositCreditStatus.Active; } }

		string fMemo;
		[Size(128)]
		public string Memo {
			get { return fMemo; }
			set {
				SetPropertyValue(nameof(Memo), ref fMemo, value);
			}
		}

		/// <summary>
		/// Delayed loading means the image bytes are fetched only when this property is read.
		/// </summary>
		[ImageEditor]
		[Size(SizeAttribute.Unlimited)]
		[Delayed(true)]
		public byte[] CustomerSignatureImage {
			get {
				return GetDelayedPropertyValue<byte[]>(nameof(CustomerSignatureImage));
			}
			set {
				SetDelayedPropertyValue(nameof(CustomerSignatureImage), value);
			}
		}

		[Delayed(true)]
		[Size(SizeAttribute.Unlimited)]
		[Browsable(false)]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public byte[] CustomerSignatureData {
			get {
				return GetDelayedPropertyValue<byte[]>(nameof(CustomerSignatureData));
			}
			set {
				SetDelayedPropertyValue(nameof(CustomerSignatureData), value);
			}
		}

		[SearchMemberOptions(SearchMemberMode.Exclude)]
		[PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, AvailableBalance - ReturnRefundHistoryItems[].Sum(RefundTotalAmount), AvailableBalance)")]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public decimal RefundableAmount => Convert.ToDecimal(Session.Evaluate<DepositCredit>(CriteriaOperator.Parse("Iif(ReturnRefundHistoryItems.Exists, AvailableBalance - ReturnRefundHistoryItems[].Sum(RefundTotalAmount), AvailableBalance)"), new BinaryOperator("Oid", Oid)));

		[SearchMemberOptions(SearchMemberMode.Exclude)]
		[PersistentAlias("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundTotalAmount), ToDecimal(0))")]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public decimal RefundedAmount => Convert.ToDecimal(Session.Evaluate<DepositCredit>(CriteriaOperator.Parse("Iif(ReturnRefundHistoryItems.Exists, ReturnRefundHistoryItems[].Sum(RefundTotalAmount), ToDecimal(0))"), new BinaryOperator("Oid", Oid)));

		[ModelDefault("Caption", "Refunds")]
		[Association("DepositCreditReturnRefundHistoryItem"), Aggregated]
		[Appearance(
			"DepositRefundsHiddenWhenNoRefunds",
			Context = "DetailView",
			Visibility = ViewItemVisibility.Hide,
			Criteria = "Not ReturnRefundHistoryItems[]")]
		public XPCollection<DepositCreditReturnRefundHistoryItem> ReturnRefundHistoryItems => GetCollection<DepositCreditReturnRefundHistoryItem>(nameof(ReturnRefundHistoryItems));

		[Association("DepositCreditHistory"), Aggregated]
		public XPCollection<DepositCreditHistoryItem> History => GetCollection<DepositCreditHistoryItem>(nameof(History));

		[Association("DepositCreditNote"), Aggregated]
		public XPCollection<DepositCreditNote> Notes => GetCollection<DepositCreditNote>(nameof(Notes));

		[ModelDefault("DisplayName", "Payouts")]
		[ProtectedPayoutMember]
		[Association("DepositCreditPayout"), Aggregated]
		[Appearance(
			"DepositPayoutsHiddenWhenNoPayouts",
			Context = "DetailView",
			Visibility = ViewItemVisibility.Hide,
			Criteria = "Not Payouts[]")]
		public XPCollection<DepositCreditPayout> Payouts => GetCollection<DepositCreditPayout>(nameof(Payouts));

		[PersistentAlias("Not IsNull(ExpirationDate) And ExpirationDate < Today()")]
		protected bool IsExpired => ExpirationDate > DateTime.MinValue && DateTime.Today > ExpirationDate;
		[PersistentAlias("Iif(IsExpired, 0, History[].Sum(RegisterAmount))")]
		[ModelDefault("DisplayFormat", "{0:c}")]
		public decimal AvailableBalance => Convert.ToDecimal(Session.EvaluateInTransaction(Session.GetClassInfo<DepositCredit>(),
			CriteriaOperator.Parse("Iif(IsExpired, 0, History[].Sum(RegisterAmount))"),
			new BinaryOperator("Oid", Oid)));

		[PersistentAlias("Iif(IsExpired, History[].Sum(RegisterAmount), 0)")]
		[ModelDefault("DisplayFormat", "{0:c}")]
		public decimal ExpiredBalance => Convert.ToDecimal(Session.EvaluateInTransaction(Session.GetClassInfo<DepositCredit>(),
			CriteriaOperator.Parse("Iif(IsExpired, History[].Sum(RegisterAmount), 0)"),
			new BinaryOperator("Oid", Oid)));

		[ProtectedPayoutMember]
		[SearchMemberOptions(SearchMemberMode.Exclude)]
		[PersistentAlias("Iif([<DepositCreditHistoryItemPayback>][DepositCreditHistoryItem.DepositCredit.Oid = ^.Oid].Exists, Abs([<DepositCreditHistoryItemPayback>][DepositCreditHistoryItem.DepositCredit.Oid = ^.Oid].Sum(Amount)), 0)")]
		[ModelDefault("DisplayFormat", "{0:c}")]
		public decimal TotalEmployeePaidBack => Convert.ToDecimal(EvaluateAlias(nameof(TotalEmployeePaidBack)));

		[ProtectedPayoutMember]
		[SearchMemberOptions(SearchMemberMode.Exclude)]
		[PersistentAlias("TotalEmployeePayouts - TotalEmployeePaidBack")]
		[ModelDefault("DisplayFormat", "{0:c}")]
		public decimal EmployeePaybackBalance => Convert.ToDecimal(EvaluateAlias(nameof(EmployeePaybackBalance)));

		/// <summary>
		/// The computed balances have no setters to raise their own notifications, so they are
		/// raised here. ExpiredBalance and RefundedAmount are not notified.
		/// </summary>
		public void HistoryChanged() {
			OnChanged(nameof(AvailableBalance));
			OnChanged(nameof(RefundableAmount));
		}

		/// <summary>
		/// Writes the field and notifies, so type-based appearance rules and the Payment
		/// requirement are re-evaluated.
		/// </summary>
		public void SetDepositCreditType(DepositCreditType depositCreditType) {
			fDepositCreditType = depositCreditType;
			OnChanged(nameof(DepositCreditType));
		}
		public string Name => ToString();
		/// <summary>
		/// GetStartingBalanceHistoryItem queries the session, so any failure while formatting falls
		/// back to the type's full name.
		/// </summary>
		public override string ToString() {
			try {
				return string.Format("{0} {1:c} {2}", Customer?.FullName, GetStartingBalanceHistoryItem()?.AdjustmentAmount, DepositCreditType);
			} catch {
				return base.GetType().FullName;
			}
		}

		/// <summary>
		/// The in-transaction search also finds items not yet committed, such as the one made in
		/// AfterConstruction. It returns the first match or null and runs a query on each call.
		/// </summary>
		public DepositCreditHistoryItem GetStartingBalanceHistoryItem() {
			return Session.FindObject<DepositCreditHistoryItem>(PersistentCriteriaEvaluationBehavior.InTransaction, new GroupOperator(
							new BinaryOperator("DepositCredit", this),
							new BinaryOperator("HistoryItemType", DepositCreditHistoryItemType.StartingBalance)));
		}

		/// <summary>
		/// A new, non-deleted object must have a starting-balance item, either committed or
		/// pending. The exception aborts the save.
		/// </summary>
		protected override void OnSaving() {
			base.OnSaving();
			if (Session.IsNewObject(this) && !IsDeleted && Session.FindObject<DepositCreditHistoryItem>(PersistentCriteriaEvaluationBehavior.InTransaction, new GroupOperator(
				new BinaryOperator("DepositCredit", this),
				new BinaryOperator("HistoryItemType", DepositCreditHistoryItemType.StartingBalance))) == null) {
				throw new REV23DesktopInvalidOperationException("A deposit/credit history item with type of Starting Balance is required.");
			}
		}

		/// <summary>
		/// Clears the CreditRefund reference of the first invoice found pointing here, so the
		/// invoice does not keep a link to the deleted object. Only that one invoice is cleared.
		/// </summary>
		protected override void OnDeleting() {
			var relatedRefund = Session.FindObject<CustomerInvoice>(
				new BinaryOperator(nameof(CustomerInvoice.CreditRefund), this)
			);
			if (relatedRefund != null) {
				relatedRefund.CreditRefund = null;
			}
			base.OnDeleting();
		}

		public Type GetZalnoRoNoteType() {
			return typeof(DepositCreditNote);
		}

		public ZalnoRoNote CreateZalnoRoNote(Session session) {
			return new DepositCreditNote(session) {
				DepositCredit = this,
			};
		}

		public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) {
			return null;
		}

		public Payment GetPaymentToAuthorize() {
			return Payment;
		}

		/// <summary>
		/// The item is created in this object's session and is stored only when that session
		/// commits.
		/// </summary>
		public DepositCreditHistoryItem CreateDepositCreditHistoryItem(DepositCreditHistoryItemType depositCreditHistoryItemType, decimal amount) {
			return new DepositCreditHistoryItem(Session) {
				DepositCredit = this,
				HistoryItemType = depositCreditHistoryItemType,
				AdjustmentAmount = amount,
			};
		}

		/// <summary>
		/// An amount of zero means "everything": the current sum of all RegisterAmount values,
		/// uncommitted items included and expiry ignored. For example, history summing to 75 yields
		/// a forfeit item of 75.
		/// </summary>
		public DepositCreditHistoryItem Forfeit(decimal amount = 0m) {
			if (amount == 0m) amount = Convert.ToDecimal(Session.EvaluateInTransaction(Session.GetClassInfo<DepositCredit>(),
				CriteriaOperator.Parse("History[].Sum(RegisterAmount)"),
				new BinaryOperator("Oid", Oid)));
			return CreateDepositCreditHistoryItem(DepositCreditHistoryItemType.FundsForfeit, amount);
		}

		/// <summary>
		/// Uses the same zero-means-everything default as Forfeit.
		/// </summary>
		public DepositCreditHistoryItem Tip(decimal amount = 0m) {
			if (amount == 0m) amount = Convert.ToDecimal(Session.EvaluateInTransaction(Session.GetClassInfo<DepositCredit>(),
				CriteriaOperator.Parse("History[].Sum(RegisterAmount)"),
				new BinaryOperator("Oid", Oid)));
			DepositCreditHistoryItem depositCreditHistoryItem = CreateDepositCreditHistoryItem(DepositCreditHistoryItemType.Tip, amount);
			// The owner assigns the tip commission so it will show up as if being paid back rather than an actual labor cost.
			depositCreditHistoryItem.CommissionPercent = 100;
			return depositCreditHistoryItem;
		}
		/// <summary>
		/// No default here; the given amount is recorded as-is, including zero.
		/// </summary>
		public DepositCreditHistoryItem Refund(decimal amount) {
			return CreateDepositCreditHistoryItem(DepositCreditHistoryItemType.FundsRefunded, amount);
		}
	}
}
