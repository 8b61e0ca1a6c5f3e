/*
 * Defines the selectable walkout reasons, each with a required unique name and a flag that tells a
 * Walkout whether its ReasonText must be filled in.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem()]      // Make this accessible from the Navigation Bar as a top-level item.
    [ImageName("BO_WalkoutReason")]     // Set the image used for the Navigation item.
    [XafDisplayName("Walkout Reason")]
    public class WalkoutReason : BaseObject
    {
        public WalkoutReason(Session session) : base(session) { }
        /// <summary>
        /// New reasons start with the flag off, so a newly added reason does not demand a
        /// description.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            fRequireReasonText = false;
        }

        #region fName
        private string fName;
        /// <summary>
        /// Uniqueness is checked on save, so two reasons with the same name cannot both be stored.
        /// </summary>
        [RuleRequiredField(DefaultContexts.Save)]
        [RuleUniqueValue(DefaultContexts.Save)]
        [Size(100)]
        [ToolTip("The name of this walkout reason.", "Name")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }
        #endregion

        #region fRequireReasonText
        /// <summary>
        /// When true, a Walkout using this reason shows ReasonText and requires it on save; when
        /// false, the field is hidden.
        /// </summary>
        private bool fRequireReasonText;
        public bool RequireReasonText 
        {
            get { return fRequireReasonText; }
            set { SetPropertyValue(nameof(RequireReasonText), ref fRequireReasonText, value); }
        }
        #endregion

    }
}
