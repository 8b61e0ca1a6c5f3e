/*
 * Links a Vendor to one Location as an XPO persistent object, with the vendor number that studio
 * uses, an active flag and aggregated notes. A new row is active and may get its number at
 * construction, based on the signed-in user's current studio. The pair of number and studio must
 * be unique, but rows with no number are not checked.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// A vendor's link to one studio, with the vendor number the studio knows it by.
    /// </summary>
    [EntityNumberSequenceId("vendorNumber")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "VendorNumber;Location", SkipNullOrEmptyValues = true)]
    public class LocationVendor : BaseObject
    {
        public LocationVendor(Session session) : base(session) { }

        /// <summary>
        /// Like customer numbers, a vendor number is generated only for a signed-in user at a
        /// studio with incremental numbering.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            IsActive = true;
            // When no user is authenticated, nothing is looked up and VendorNumber stays null. An
            // unknown CurrentLocationId also yields null from GetObjectByKey, which the ?. turns
            // into no number.
            if (SecuritySystem.IsAuthenticated)
            {
                var currentLocation = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                if (currentLocation?.EntityNumberGenerationType == EntityNumberGenerationType.Incremental)
                {
                    // The number is generated in this session at construction, before the caller
                    // sets anything else, so Location does not need to be assigned yet.
                    VendorNumber = EntityHelper.GenerateEntityNumberIncremental<LocationVendor>(Session);
                }
            }
        }

        Vendor fVendor;
        /// <summary>
        /// Vendor has no required-field rule, unlike Location, so a row can be saved without a
        /// vendor.
        /// </summary>
        [Association("VendorLocation")]
        public Vendor Vendor
        {
            get => fVendor;
            set => SetPropertyValue(nameof(Vendor), ref fVendor, value);
        }

        Location fLocation;
        [Association("LocationVendor")]
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get => fLocation;
            set => SetPropertyValue(nameof(Location), ref fLocation, value);
        }

        string fVendorNumber;
        /// <summary>
        /// Because the class-level rule skips null or empty values, several rows at one studio may
        /// have no number. Two rows both numbered "100" at the same studio block the save.
        /// </summary>
        [Size(50)]
        public string VendorNumber
        {
            get => fVendorNumber;
            set => SetPropertyValue(nameof(VendorNumber), ref fVendorNumber, value);
        }

        bool fIsActive;
        public bool IsActive
        {
            get => fIsActive;
            set => SetPropertyValue(nameof(IsActive), ref fIsActive, value);
        }

        [Association("LocationVendorNote"), Aggregated]
        public XPCollection<LocationVendorNote> Notes => GetCollection<LocationVendorNote>(nameof(Notes));
    }
}
