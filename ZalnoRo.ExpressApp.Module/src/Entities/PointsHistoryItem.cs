/*
 * Records one change to a customer's loyalty points: when it happened, how many points, its type,
 * and the location it belongs to. A new entry is stamped with the current time and the current
 * security location. Setting the location derives the expiration date from that location's expiry
 * days. RegisterPoints turns the stored point count into a signed figure by type. Saving a new
 * Earned entry tells the linked customer that its points history changed.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using System;
    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.ConditionalAppearance;
		using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Validation;
    using ZalnoRo.ExpressApp.Module.Security;
	using ZalnoRo.ExpressApp.Module.Attributes;
	using ZalnoRo.ExpressApp.Module.Helpers;

	[VisibleInReports(true)]
	[ImageName("BO_Point")]
    [LocationContextCriteria("Location.Oid = CurrentLocationId() Or RedeemableAtAnyLocation = True")]
    [DateRangeCriteria("[DateTime] Between(?, ?)")]
    public class PointsHistoryItem : BaseObject {

        #region Constructors

        public PointsHistoryItem(Session session) : base(session) { }

        #endregion

        #region Properties
                
        DateTime fDateTime;
        [ModelDefault("Caption", "Date/Time"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g"), ModelDefault("ShowClock", "True")]
        public DateTime DateTime {
            get { return fDateTime; }
            set {
                SetPropertyValue<DateTime>("DateTime", ref fDateTime, value);
            }
        }

        /// <summary>
        /// Only the Location setter or a direct assignment writes this; changing DateTime later
        /// leaves the expiration date where it was.
        /// </summary>
        DateTime fExpirationDate;
        [ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g")]
        public DateTime ExpirationDate {
            get { return fExpirationDate; }
            set {
                SetPropertyValue<DateTime>("ExpirationDate", ref fExpirationDate, value);
            }
        }

        Location fLocation;
        /// <summary>
        /// Location must be set before saving but is hidden from every view, so in practice it is
        /// filled in by AfterConstruction, not picked by the user.
        /// </summary>
        [RuleRequiredField(DefaultContexts.Save), VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public Location Location {
            get { return fLocation; }
            set {
                SetPropertyValue<Location>("Location", ref fLocation, value);
                // Expiration is the entry date plus the location's expiry days, so 90 days from a
                // 1st of month entry gives a date 90 days later; zero or negative days leave the
                // expiration date unchanged.
                if(!IsSaving && !IsLoading && (fLocation != null && fLocation.PointExpirationDays > 0)) {
                    ExpirationDate = DateTime.AddDays((double)fLocation.PointExpirationDays);
                }
            }
        }

        bool fRedeemableAtAnyLocation;
        /// <summary>
        /// The option is hidden in detail views unless more than one location is licensed.
        /// </summary>
        [Appearance("PointsRedeemableAtAnyLocationHiddenWhenNotLicensed", Criteria = "LicensedLocationCount() <= 1", Context = "DetailView", Visibility = ViewItemVisibility.Hide)]
        public bool RedeemableAtAnyLocation {
            get { return fRedeemableAtAnyLocation; }
            set {
                SetPropertyValue<bool>("RedeemableAtAnyLocation", ref fRedeemableAtAnyLocation, value);
            }
        }

        /// <summary>
        /// Customer is required on save, but OnSaving still checks it for null before notifying it.
        /// </summary>
        Customer fCustomer;
        [Association("CustomerPointsHistory"), RuleRequiredField(DefaultContexts.Save)]
        public Customer Customer {
            get { return fCustomer; }
            set { 
                SetPropertyValue<Customer>("Customer", ref fCustomer, value); 
            }
        }

        /// <summary>
        /// Views show the invoice as read-only. Unlike Customer, it carries no Association
        /// attribute.
        /// </summary>
        CustomerInvoice fCustomerInvoice;
        [ModelDefault("AllowEdit", "False")]
        public CustomerInvoice CustomerInvoice {
            get { return fCustomerInvoice; }
            set { 
                SetPropertyValue<CustomerInvoice>("CustomerInvoice", ref fCustomerInvoice, value); 
            }
        }

        /// <summary>
        /// The type does two jobs. It sets the sign in RegisterPoints, and it decides whether
        /// saving notifies the customer; only Earned triggers that.
        /// </summary>
        PointsHistoryItemType fHistoryItemType;
        public PointsHistoryItemType HistoryItemType {
            get { return fHistoryItemType; }
            set {
                SetPropertyValue<PointsHistoryItemType>("HistoryItemType", ref fHistoryItemType, value);                
            }
        }

        /// <summary>
        /// Points keeps whatever sign was entered; sums should use RegisterPoints, which applies
        /// the type's sign to the absolute value.
        /// </summary>
        double fPoints;
        [ModelDefault("DisplayFormat", "n"), ModelDefault("EditMask", "n")]
        public double Points {
            get { return fPoints; }
            set {
                SetPropertyValue<double>("Points", ref fPoints, value);
            }
        }

        /// <summary>
        /// Redeemed entries always count negative whatever sign was entered: 50 or -50 redeemed
        /// registers -50, any other type +50.
        /// </summary>
        [PersistentAlias("Iif(HistoryItemType == 'Redeemed', Abs(Points) * -1.0, Abs(Points) * 1.0)")]
        [ModelDefault("DisplayFormat", "n"), ModelDefault("EditMask", "n")]
        public double RegisterPoints => Convert.ToDouble(EvaluateAlias("RegisterPoints"));

        DepositCredit fIssuedCredit;
        public DepositCredit IssuedCredit {
            get { return fIssuedCredit; }
            set {
                SetPropertyValue<DepositCredit>("IssuedCredit", ref fIssuedCredit, value);
            }
        }

        #endregion

        #region Methods

        public override void AfterConstruction() {
            base.AfterConstruction();
            // DateTime is set before Location so the expiration date computed in the Location
            // setter uses the creation time.
            DateTime = DateTime.Now;
            // Assigning through the property runs the Location setter, so the loaded location's
            // expiry days produce an expiration date at creation.
            this.Location = this.Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
        }

        protected override void OnSaving() {
            base.OnSaving();
            // Only a newly saved Earned entry notifies the customer; edits and other types do not.
            if(Session.IsNewObject(this) && fCustomer != null && HistoryItemType == PointsHistoryItemType.Earned) {
                fCustomer.PointsHistoryChanged();
            }
        }

        #endregion

    }
}
