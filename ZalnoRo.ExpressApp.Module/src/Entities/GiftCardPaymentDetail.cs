/*
 * Links one gift card to one Payment and to the history item that records the charge. The Payment
 * setter keeps the link two-way: it points the new payment's GiftCardPaymentDetail at this object
 * and clears that link on the previous payment. Both the gift card and the payment are required on
 * save. Users cannot create these objects directly, and lists are filtered to the current
 * location's payments.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.ConditionalAppearance;
	using DevExpress.ExpressApp.Editors;
	using DevExpress.ExpressApp.Model;
	using ZalnoRo.ExpressApp.Module.Helpers;
	using ZalnoRo.ExpressApp.Module.Processes;
	using ZalnoRo.ExpressApp.Module.Objects;
	using ZalnoRo.ExpressApp.Module.Attributes;
	using ZalnoRo.ExpressApp.Module.Interfaces;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.Persistent.Validation;
	using DevExpress.Xpo;

	[CreatableItem(false)]
	[NavigationItem(false), VisibleInReports(true)]
	[LocationContextCriteria("Payment.Location.Oid = CurrentLocationId()")]
	[ImageName("CreditCard")]
	public class GiftCardPaymentDetail : BaseObject {

		#region Constructors

		public GiftCardPaymentDetail(Session session) : base(session) { }

		public override void AfterConstruction() {
			base.AfterConstruction();
		}

		#endregion

		#region Properties

		GiftCard fGiftCard;
		[RuleRequiredField(DefaultContexts.Save)]
		public GiftCard GiftCard {
			get { return fGiftCard; }
			set { SetPropertyValue<GiftCard>("GiftCard", ref fGiftCard, value); }
		}

		Payment fPayment;
		[ModelDefault("AllowEdit", "False"), RuleRequiredField(DefaultContexts.Save)]
		public Payment Payment {
			get {
				return fPayment;
			}
			set {
				// Returning on an unchanged value also ends the loop if the payment's setter
				// assigns this property back.
				if(fPayment == value) {
					return;
				}
				Payment oldPayment = fPayment;
				fPayment = value;
				// During loading only the field is set; back-links and change notification are
				// skipped.
				if(IsLoading) {
					return;
				}
				// The old payment is cleared only if it still points here, so another detail's
				// link stays intact.
				if(oldPayment != null && oldPayment.GiftCardPaymentDetail == this) {
					oldPayment.GiftCardPaymentDetail = null;
				}
				if(fPayment != null) {
					fPayment.GiftCardPaymentDetail = this;
				}
				OnChanged("Payment");
			}
		}

		/// <summary>
		/// Read-only and hidden in detail views; it is only set in code.
		/// </summary>
		GiftCardHistoryItem fGiftCardHistoryItem;
		[ModelDefault("AllowEdit", "False"), VisibleInDetailView(false)]
		public GiftCardHistoryItem GiftCardHistoryItem {
			get { return fGiftCardHistoryItem; }
			set {
				SetPropertyValue<GiftCardHistoryItem>("GiftCardHistoryItem", ref fGiftCardHistoryItem, value);
			}
		}

		#endregion
	}
}
