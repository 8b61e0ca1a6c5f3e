/*
 * Records a walkout at a location: the time, a required reason, a description and who entered it.
 * New records take the current location, the current user name and the current time. The location
 * is hidden from every view and serves the location context criterion, while LocationId exposes
 * its key as a read-only alias. Whether ReasonText is shown and required follows the chosen
 * reason's RequireReasonText flag.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [DefaultClassOptions()]         // Included in reports.
    [NavigationItem()]              // Make this accessible from the Navigation Bar as a top-level item.
    [VisibleInReports()]            // Make report designer list shows item
    [ImageName("BO_Walkout")]       // Set the image used for the Navigation Item.
    [CreatableItem()]               // Can create new ones manually.
    [LocationContextCriteria("[Location].Oid = CurrentLocationId()")]   // This requires Location-based context criteria.
    public class Walkout : BaseObject
    {
        public Walkout(Session session) : base(session) { }
        /// <summary>
        /// Runs only for newly created walkouts, so loaded records keep their stored location,
        /// creator and time.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Set the location and createdby to the current context.
            Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            // The user name is stored as plain text rather than as a reference, and the field is
            // read-only in the UI.
            CreatedBy = DevExpress.ExpressApp.SecuritySystem.CurrentUserName;

            // Inside this class DateTime.Now still binds to System.DateTime. When a property
            // shares its name with its type, C# resolves a static member access such as Now
            // through the type.
            DateTime = DateTime.Now;
        }

        #region fDateTime
        private DateTime fDateTime;
        /// <summary>
        /// The "g" format shows and edits the value as a short date plus a short time, and the
        /// index backs queries by date.
        /// </summary>
        [ModelDefault("Caption", "Date/Time")]
        [ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g")]
        [Indexed()]
        public DateTime DateTime
        {
            get { return fDateTime; }
            set { SetPropertyValue(nameof(DateTime), ref fDateTime, value); }
        }
        #endregion

        // Context antipattern:  Location is used for context constraints, do NOT use it for layouts restrictions.
        #region Hidden, Context Helper Properties
        [PersistentAlias("Location.Oid")]
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public Guid? LocationId { get { return (Guid?)EvaluateAlias(nameof(LocationId)); } }

        #region fLocation
        /// <summary>
        /// Required on save, so a walkout whose Location came back null fails validation instead of
        /// being stored.
        /// </summary>
        private Location fLocation;
        [Association("LocationWalkout")]
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        [RuleRequiredField(DefaultContexts.Save)]
        public Location Location
        {
            get { return fLocation; }
            set { SetPropertyValue(nameof(Location), ref fLocation, value); }
        }
        #endregion
        #endregion

        #region fWalkoutReason
        private WalkoutReason fWalkoutReason;
        /// <summary>
        /// ImmediatePostData makes the ReasonText appearance rule re-evaluate as soon as a reason
        /// is picked.
        /// </summary>
        [XafDisplayName("Reason")]
        [RuleRequiredField(DefaultContexts.Save)]
        [ImmediatePostData()]
        public WalkoutReason WalkoutReason
        {
            get { return fWalkoutReason; }
            set { SetPropertyValue(nameof(WalkoutReason), ref fWalkoutReason, value); }
        }
        #endregion

        #region fResonText
        private string fReasonText;
        /// <summary>
        /// The required rule fires only when the chosen reason has RequireReasonText set, and the
        /// appearance hides the field in every other case, including before any reason is chosen.
        /// </summary>
        [XafDisplayName("Reason Description")]
        [RuleRequiredField(DefaultContexts.Save, TargetCriteria = nameof(WalkoutReason) + "." + nameof(WalkoutReason.RequireReasonText))]
        [Appearance(nameof(Walkout) + "." + nameof(ReasonText) + "_HiddenWhenNotRequired",
            Visibility = ViewItemVisibility.Hide,
            Criteria = nameof(WalkoutReason) + " is null or !" + nameof(WalkoutReason) + "." + nameof(WalkoutReason.RequireReasonText))]
        [Size(256)]
        public string ReasonText
        {
            get { return fReasonText; }
            set { SetPropertyValue(nameof(ReasonText), ref fReasonText, value); }
        }
        #endregion

        #region fCreatedBy
        private string fCreatedBy;
        [Size(128)]
        [ModelDefault("AllowEdit", "False")]
        public string CreatedBy
        {
            get { return fCreatedBy; }
            set { SetPropertyValue(nameof(CreatedBy), ref fCreatedBy, value); }
        }
        #endregion
    }
}
