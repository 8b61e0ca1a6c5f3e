/*
 * Defines a named bulk discount that is scoped to locations and made up of quantity tiers. New
 * codes start active. When a user is signed in, a new code is also linked to that user's current
 * location. Locations form a many-to-many link, and the tiers are owned children that are edited
 * and deleted along with the code. Name must be present and unique before save.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem()]          // Make this accessible from the Navigation Bar as a top-level item.
    [VisibleInReports()]        // Let the report designer use this.
    [ImageName("BO_BulkDiscount")]         // Set the image used for the Navigation Item
    public class BulkDiscountCode : BaseObject
    {
        public BulkDiscountCode(Session session) : base(session) { }

        /// <summary>
        /// AfterConstruction runs only when a new object is created, not when one is loaded, so
        /// these defaults never overwrite stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            fActive = true;
            // Without an authenticated user there is no current location to look up, so the code
            // starts with no locations.
            if (SecuritySystem.IsAuthenticated)
            {
                Locations.Add(Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId));
            }
        }

        #region fName
        private string fName;
        [Size(128)]
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }
        #endregion

        #region fActive
        private bool fActive;
        public bool Active
        {
            get { return fActive; }
            set { SetPropertyValue(nameof(Active), ref fActive, value); }
        }
        #endregion

        #region fSkipIfManualDiscountIsGreater
        private bool fSkipIfManualDiscountIsGreater;
        /// <summary>
        /// This is only a stored flag here; the caption states the rule for weighing it against a
        /// manual discount.
        /// </summary>
        [ModelDefault("Caption", "Don't apply discount if a manually applied discount is greater")]
        public bool SkipIfManualDiscountIsGreater
        {
            get { return fSkipIfManualDiscountIsGreater; }
            set { SetPropertyValue(nameof(SkipIfManualDiscountIsGreater), ref fSkipIfManualDiscountIsGreater, value); }
        }
        #endregion

        #region Locations
        /// <summary>
        /// The editor is hidden on the detail view while LicensedLocationCount() is at most 1, but
        /// the link still exists and AfterConstruction still fills it. The link table takes the
        /// association name, LocationBulkDiscountCode, instead of a generated one.
        /// </summary>
        [DevExpress.ExpressApp.ConditionalAppearance.Appearance(nameof(BulkDiscountCode) + "." + nameof(Locations) + "_HiddenWhenNotLicensed",
            Visibility = ViewItemVisibility.Hide,
            Criteria = "LicensedLocationCount() <= 1",
            Context = "DetailView")]
        [Association("LocationBulkDiscountCode", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<Location> Locations { get { return GetCollection<Location>(nameof(Locations)); } }
        #endregion

        #region Tiers
        /// <summary>
        /// Aggregated makes the tiers part of the code, so they are saved with it and deleted when
        /// it is deleted.
        /// </summary>
        [Association("BulkDiscountTier")]
        [Aggregated()]
        public XPCollection<BulkDiscountTier> Tiers { get { return GetCollection<BulkDiscountTier>(nameof(Tiers)); } }
        #endregion

    }
}
