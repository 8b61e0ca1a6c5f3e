/*
 * Defines a named bulk discount code for service types. It holds an active flag, three switches
 * that control when the discount applies, the locations it is offered at, and its quantity tiers.
 * New codes start active, with customer matching and the manual-discount check turned on. A new
 * code is also linked to the signed-in user's current location. Tiers are aggregated, so they are
 * edited inside the code and deleted along with it.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using ZalnoRo.ExpressApp.Module.Entities.ReportParameters.Helpers;
using ZalnoRo.ExpressApp.Module.Entities.Interfaces;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ImageName("BO_BulkDiscount")]
    [NavigationItem, VisibleInReports]
    [XafDisplayName("Service Type Discount Code")]
    public class ServiceTypeBulkDiscountCode : BaseObject
    {
        public ServiceTypeBulkDiscountCode(Session session) : base(session) { }

        /// <summary>
        /// XPO runs AfterConstruction only for newly created objects, not for ones loaded from the
        /// database. These defaults therefore never overwrite saved values. MatchServiceType is not
        /// set and starts false.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Active = true;
            MatchCustomer = true;
            SkipIfManualDiscountIsGreater = true;

            // The current location id is only read when a user is signed in. Without a session,
            // the new code starts with no locations.
            if (DevExpress.ExpressApp.SecuritySystem.IsAuthenticated)
            {
                Locations.Add(Session.GetObjectByKey<Location>(ZalnoRo.ExpressApp.Module.Security.ZalnoRoSecuritySystem.CurrentLocationId));
            }
        }

        string fName;
        /// <summary>
        /// The Name must be present and unique among saved codes, with a column size of 128.
        /// </summary>
        [ToolTip("The name of this service type bulk discount code.", "Name"), Size(128)]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        bool fActive;
        public bool Active
        {
            get { return fActive; }
            set { SetPropertyValue("Active", ref fActive, value); }
        }

        bool fMatchCustomer;
        [ModelDefault("Caption", "Customer must match for discount to apply")]
        public bool MatchCustomer
        {
            get { return fMatchCustomer; }
            set { SetPropertyValue("MatchCustomer", ref fMatchCustomer, value); }
        }

        bool fMatchServiceType;

        [ModelDefault("Caption", "Service Type must match for discount to apply")]
        public bool MatchServiceType
        {
            get { return fMatchServiceType; }
            set { SetPropertyValue("MatchServiceType", ref fMatchServiceType, value); }
        }

        bool fSkipIfManualDiscountIsGreater;

        [ModelDefault("Caption", "Don't apply discount if a manually applied discount is greater")]
        public bool SkipIfManualDiscountIsGreater
        {
            get { return fSkipIfManualDiscountIsGreater; }
            set { SetPropertyValue("SkipIfManualDiscountIsGreater", ref fSkipIfManualDiscountIsGreater, value); }
        }

        /// <summary>
        /// This is a many-to-many link whose intermediate table is named after the association.
        /// Renaming the association renames the table. The detail view hides the list when the
        /// criteria function LicensedLocationCount() returns 1 or less.
        /// </summary>
        [Association("LocationServiceTypeBulkDiscountCode", UseAssociationNameAsIntermediateTableName = true)]
        [Appearance("ServiceTypeBulkDiscountCodeLocationsHiddenWhenNotLicensed", Criteria = "LicensedLocationCount() <= 1", Visibility = ViewItemVisibility.Hide, Context = "DetailView")]
        public XPCollection<Location> Locations
        {
            get { return GetCollection<Location>("Locations"); }
        }

        /// <summary>
        /// The Association name must match the one on
        /// ServiceTypeBulkDiscountTier.ServiceTypeBulkDiscountCode for XPO to pair the two sides.
        /// </summary>
        [Association("ServiceTypeBulkDiscountTier"), Aggregated]
        public XPCollection<ServiceTypeBulkDiscountTier> Tiers
        {
            get { return GetCollection<ServiceTypeBulkDiscountTier>("Tiers"); }
        }
    }
}
