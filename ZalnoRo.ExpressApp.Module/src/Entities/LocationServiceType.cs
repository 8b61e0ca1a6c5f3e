/*
 * Holds one service type's settings for one studio as an XPO persistent object. Each Location and
 * ServiceType pair is unique among rows with the same deletion state. New rows start active, with
 * a required age of 18, Location as the pricing source and Remainder commission. As in
 * LocationInventoryItem, setting Location on a new row fills an empty Tax from the studio's
 * DefaultInventoryItemTax. The inventory items a service uses hang off it as aggregated
 * LocationServiceTypeInventoryItem rows.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// A service type's settings at one studio: price, tax, forms, commission, points, piercing
    /// defaults and follow-up.
    /// </summary>
    [VisibleInReports]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "Location;ServiceType;IsDeleted")]
    public class LocationServiceType : BaseObject
    {
        public LocationServiceType(Session session) : base(session) { }

        /// <summary>
        /// These defaults apply only to objects created in code. Rows loaded from the database keep
        /// their stored age, pricing source and commission type.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Active = true;
            RequiredAge = 18;
            DefaultPricingSource = ServicePricingSourceType.Location;
            CommissionType = CommissionType.Remainder;
        }

        Location fLocation;
        [Association("LocationServiceType")]
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get => fLocation;
            set
            {
                SetPropertyValue(nameof(Location), ref fLocation, value);
                // A new row takes the studio's default sales tax.
                if (!IsSaving && !IsLoading && value != null && fTax == null)
                {
                    // The tax is assigned through the property so the change is tracked. A row
                    // that already has a tax keeps it when its studio changes.
                    Tax = value.DefaultInventoryItemTax;
                }
            }
        }

        ServiceType fServiceType;
        [Association("ServiceTypeLocation")]
        [RuleRequiredField(DefaultContexts.Save)]
        public ServiceType ServiceType
        {
            get => fServiceType;
            set => SetPropertyValue(nameof(ServiceType), ref fServiceType, value);
        }

        bool fActive;
        public bool Active
        {
            get => fActive;
            set => SetPropertyValue(nameof(Active), ref fActive, value);
        }

        decimal fAmount;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }

        Tax fTax;
        public Tax Tax
        {
            get => fTax;
            set => SetPropertyValue(nameof(Tax), ref fTax, value);
        }

        /// <summary>
        /// RequiredAge is a plain int with no range rule. It starts at 18 for new rows and can be
        /// changed for each service at each studio.
        /// </summary>
        int fRequiredAge;
        public int RequiredAge
        {
            get => fRequiredAge;
            set => SetPropertyValue(nameof(RequiredAge), ref fRequiredAge, value);
        }

        /// <summary>
        /// The aftercare, consent and guardian consent forms are independent optional Template
        /// references. A null value means no form of that kind is set for this service at this
        /// studio.
        /// </summary>
        Template fAftercareForm;
        public Template AftercareForm
        {
            get => fAftercareForm;
            set => SetPropertyValue(nameof(AftercareForm), ref fAftercareForm, value);
        }

        Template fConsentForm;
        public Template ConsentForm
        {
            get => fConsentForm;
            set => SetPropertyValue(nameof(ConsentForm), ref fConsentForm, value);
        }

        Template fGuardianConsentForm;
        public Template GuardianConsentForm
        {
            get => fGuardianConsentForm;
            set => SetPropertyValue(nameof(GuardianConsentForm), ref fGuardianConsentForm, value);
        }

        ServicePricingSourceType fDefaultPricingSource;
        /// <summary>
        /// The pricing source and commission type post immediately, so the view can refresh the
        /// price and commission fields that depend on them as soon as either is changed.
        /// </summary>
        [ImmediatePostData]
        public ServicePricingSourceType DefaultPricingSource
        {
            get => fDefaultPricingSource;
            set => SetPropertyValue(nameof(DefaultPricingSource), ref fDefaultPricingSource, value);
        }

        CommissionType fCommissionType;
        [ImmediatePostData]
        public CommissionType CommissionType
        {
            get => fCommissionType;
            set => SetPropertyValue(nameof(CommissionType), ref fCommissionType, value);
        }

        decimal fCommissionDollar;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal CommissionDollar
        {
            get => fCommissionDollar;
            set => SetPropertyValue(nameof(CommissionDollar), ref fCommissionDollar, value);
        }

        /// <summary>
        /// A whole percentage: 40 means 40%.
        /// </summary>

        decimal fCommissionPercent;
        /// <summary>
        /// The range rule is checked only when saving, so 0 and 100 pass while 100.5 stops the
        /// commit.
        /// </summary>
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal CommissionPercent
        {
            get => fCommissionPercent;
            set => SetPropertyValue(nameof(CommissionPercent), ref fCommissionPercent, value);
        }

        DynamicCommission fDynamicCommission;
        public DynamicCommission DynamicCommission
        {
            get => fDynamicCommission;
            set => SetPropertyValue(nameof(DynamicCommission), ref fDynamicCommission, value);
        }

        bool fRequireAmount;
        public bool RequireAmount
        {
            get => fRequireAmount;
            set => SetPropertyValue(nameof(RequireAmount), ref fRequireAmount, value);
        }

        bool fRequireArea;
        public bool RequireArea
        {
            get => fRequireArea;
            set => SetPropertyValue(nameof(RequireArea), ref fRequireArea, value);
        }

        bool fCreateFollowUpTask;
        /// <summary>
        /// CreateFollowUpTask posts immediately so the follow-up fields below can refresh.
        /// FollowUpDays is a plain int with no range rule and starts at 0.
        /// </summary>
        [ImmediatePostData]
        public bool CreateFollowUpTask
        {
            get => fCreateFollowUpTask;
            set => SetPropertyValue(nameof(CreateFollowUpTask), ref fCreateFollowUpTask, value);
        }

        int fFollowUpDays;
        public int FollowUpDays
        {
            get => fFollowUpDays;
            set => SetPropertyValue(nameof(FollowUpDays), ref fFollowUpDays, value);
        }

        bool fSendSmsEmailFollowUp;
        public bool SendSmsEmailFollowUp
        {
            get => fSendSmsEmailFollowUp;
            set => SetPropertyValue(nameof(SendSmsEmailFollowUp), ref fSendSmsEmailFollowUp, value);
        }

        ServiceTypeBulkDiscountCode fBulkDiscountCode;
        public ServiceTypeBulkDiscountCode BulkDiscountCode
        {
            get => fBulkDiscountCode;
            set => SetPropertyValue(nameof(BulkDiscountCode), ref fBulkDiscountCode, value);
        }

        /// <summary>
        /// The piercing gauge, length or diameter, and dermal anchor rise are optional references.
        /// Null means no default is filled in for this service.
        /// </summary>
        Gauge fDefaultPiercingGauge;
        public Gauge DefaultPiercingGauge
        {
            get => fDefaultPiercingGauge;
            set => SetPropertyValue(nameof(DefaultPiercingGauge), ref fDefaultPiercingGauge, value);
        }

        LengthDiameter fDefaultPiercingLengthDiameter;
        public LengthDiameter DefaultPiercingLengthDiameter
        {
            get => fDefaultPiercingLengthDiameter;
            set => SetPropertyValue(nameof(DefaultPiercingLengthDiameter), ref fDefaultPiercingLengthDiameter, value);
        }

        LengthDiameter fDefaultPiercingDermalAnchorRise;
        public LengthDiameter DefaultPiercingDermalAnchorRise
        {
            get => fDefaultPiercingDermalAnchorRise;
            set => SetPropertyValue(nameof(DefaultPiercingDermalAnchorRise), ref fDefaultPiercingDermalAnchorRise, value);
        }

        bool fOverridePoints;
        /// <summary>
        /// The points settings mirror those of LocationInventoryItem: an override flag, a points
        /// type, a subtotal multiple and a custom amount, the last two stored as doubles.
        /// </summary>
        [ImmediatePostData]
        public bool OverridePoints
        {
            get => fOverridePoints;
            set => SetPropertyValue(nameof(OverridePoints), ref fOverridePoints, value);
        }

        PointsType fPointsType;
        [ImmediatePostData]
        public PointsType PointsType
        {
            get => fPointsType;
            set => SetPropertyValue(nameof(PointsType), ref fPointsType, value);
        }

        double fPointsSubtotalMultiple;
        public double PointsSubtotalMultiple
        {
            get => fPointsSubtotalMultiple;
            set => SetPropertyValue(nameof(PointsSubtotalMultiple), ref fPointsSubtotalMultiple, value);
        }

        double fPointsCustom;
        public double PointsCustom
        {
            get => fPointsCustom;
            set => SetPropertyValue(nameof(PointsCustom), ref fPointsCustom, value);
        }

        /// <summary>
        /// Deleting this row deletes its item links. The same link is also aggregated under its
        /// LocationInventoryItem, so deleting either end removes it.
        /// </summary>
        [Association("LocationServiceTypeLocationServiceTypeInventoryItem"), Aggregated]
        public XPCollection<LocationServiceTypeInventoryItem> InventoryItems => GetCollection<LocationServiceTypeInventoryItem>(nameof(InventoryItems));
    }
}
