/*
 * Holds one location's override of a CustomText value, plus its own translations. A new override
 * is bound to the location in ZalnoRoSecuritySystem.CurrentLocationId. Choosing the CustomText
 * copies the parent's Value in as starting text when nothing has been entered yet. The combined
 * unique rule on Location, CustomText and IsDeleted allows only one live override per location and
 * text.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.Drawing;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[XafDisplayName("Location Custom Text Override")]
	[RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "Location;CustomText;IsDeleted")]
	[ImageName("BO_CustomText")]
	public class LocationCustomText : BaseObject // Custom
	{
		public LocationCustomText(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// This looks up the current location's Location object by its key in this session.
			Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
		}


		// CustomText
		private CustomText fCustomText;
		[RuleRequiredField(DefaultContexts.Save)]
		[Association("LocationCustomText")]
		public CustomText CustomText
		{
			get { return fCustomText; }
			set
			{
				SetPropertyValue<CustomText>(nameof(CustomText), ref fCustomText, value);

				// The copy happens only during interactive edits, not load or save, and only into
				// an empty Value, so stored or typed override text is never replaced.
				if (!IsSaving && !IsLoading && value != null && string.IsNullOrEmpty(Value))
				{
					Value = value.Value;
				}
			}
		}


		// Location
		private Location fLocation;
		[RuleRequiredField(DefaultContexts.Save)]
        public Location Location
		{
			get { return fLocation; }
			set { SetPropertyValue<Location>(nameof(Location), ref fLocation, value); }
		}

		// Value
		[Delayed(true)]
		[Size(-1)]
		[VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(true)]
		public string Value
		{
			// Delayed loading fetches this unlimited-size text only when it is first read.
			get { return GetDelayedPropertyValue<string>(nameof(Value)); }
			set { SetDelayedPropertyValue<string>(nameof(Value), value); }
		}

		// Translations
		[Association("LocationCustomTextTranslation"), Aggregated]
        public XPCollection<LocationCustomTextTranslation> Translations
		{
			get { return GetCollection<LocationCustomTextTranslation>(nameof(Translations)); }
		}
	}
}
