/*
 * Stores named blocks of text that are looked up by a unique KeyName, with an optional long Value
 * and per-location and per-language child records. IsBuiltInCustomText drives two behaviours:
 * appearance rules make KeyName and FriendlyName read-only for built-in records, and OnDeleting
 * refuses to delete them. The Locations and Translations collections are aggregated, so their
 * LocationCustomText and CustomTextTranslation records are owned by the parent text. The KEY_
 * constants are the key strings that built-in records carry in KeyName.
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
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Drawing;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	/// <summary>
	/// One record per text key; validation keeps KeyName present and unique among saved records, so
	/// a key resolves to at most one CustomText.
	/// </summary>
	[NavigationItem]
	[ImageName("BO_CustomText")]
	public class CustomText : BaseObject // Custom
	{
		public CustomText(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// XPO calls AfterConstruction only for newly created objects, not for loaded ones, so
			// records made in the UI start as non-built-in. Built-in records must have the flag
			// set explicitly after construction. The field is written directly, so no change
			// notification is raised here.
			fIsBuiltInCustomText = false;
		}

		private string fKeyName;
		private string fFriendlyName;
		private bool fIsBuiltInCustomText;

		#region Built-in keys

		/// <summary>
		/// Key values compared against KeyName; since KeyName is unique on save, each constant
		/// matches at most one saved record.
		/// </summary>
		public const string KEY_DEPOSIT_POLICY = "DEPOSIT_POLICY";

		public const string KEY_SALES_RECEIPT_FOOTER_MESSAGE = "SALES_RECEIPT_FOOTER_MESSAGE";
		public const string KEY_CREDIT_CARD_RECEIPT_FOOTER_MESSAGE = "CREDIT_CARD_RECEIPT_FOOTER_MESSAGE";

		public const string KEY_SIGNATURE_PAD_SERVICE_AGREEMENT = "SIGNATURE_PAD_SERVICE_AGREEMENT";
		public const string KEY_SIGNATURE_PAD_DEPOSIT_AGREEMENT = "SIGNATURE_PAD_DEPOSIT_AGREEMENT";

		public const string KEY_WORKFLOW_APPOINTMENT_CONFIRMATION_EMAIL_SUBJECT = "WORKFLOW_APPOINTMENT_CONFIRMATION_EMAIL_SUBJECT";
		public const string KEY_WORKFLOW_APPOINTMENT_CONFIRMATION_SMS_SUBJECT = "WORKFLOW_APPOINTMENT_CONFIRMATION_SMS_SUBJECT";
		public const string KEY_WORKFLOW_APPOINTMENT_REMINDER_EMAIL_SUBJECT = "WORKFLOW_APPOINTMENT_REMINDER_EMAIL_SUBJECT";
		public const string KEY_WORKFLOW_APPOINTMENT_REMINDER_SMS_SUBJECT = "WORKFLOW_APPOINTMENT_REMINDER_SMS_SUBJECT";

		public const string KEY_WORKFLOW_AFTERCARE_EMAIL_SUBJECT = "WORKFLOW_AFTERCARE_EMAIL_SUBJECT";

		public const string KEY_WORKFLOW_APPOINTMENT_CANCELLATION_SMS_SUBJECT = "WORKFLOW_APPOINTMENT_CANCELLATION_SMS_SUBJECT";

		public const string KEY_WORKFLOW_CONSENT_FORM_CUSTOMER_COPY_EMAIL_SUBJECT = "WORKFLOW_CONSENT_FORM_CUSTOMER_COPY_EMAIL_SUBJECT";

		public const string KEY_WORKFLOW_SERVICE_FOLLOW_UP_EMAIL_SUBJECT = "WORKFLOW_SERVICE_FOLLOW_UP_EMAIL_SUBJECT";
		public const string KEY_WORKFLOW_SERVICE_FOLLOW_UP_SMS_SUBJECT = "WORKFLOW_SERVICE_FOLLOW_UP_SMS_SUBJECT";

		public const string KEY_WORKFLOW_NEW_CUSTOMER_EMAIL_SUBJECT = "WORKFLOW_NEW_CUSTOMER_EMAIL_SUBJECT";

		public const string KEY_SERVICEQUEUE_PAGE_SMS_TEXT = "SERVICEQUEUE_PAGE_SMS_TEXT";

		#endregion

		// Key Name
		[Size(100)]
		[RuleRequiredField(DefaultContexts.Save)]
		[RuleUniqueValue(DefaultContexts.Save)]
		[Appearance("CustomText.KeyName_DisabledWhenBuiltIn", Criteria = "IsBuiltInCustomText", Enabled = false)]
		[NonCloneable]
		public string KeyName
		{
			// Required and unique at save, up to 100 characters. It is read-only in views while
			// IsBuiltInCustomText is true. NonCloneable leaves the key empty on a clone, so the
			// copy needs a new key before it can pass the unique rule.
			get { return fKeyName; }
			set { SetPropertyValue<string>(nameof(KeyName), ref fKeyName, value); }
		}

		// Friendly Name
		[Size(100)]
		[RuleRequiredField(DefaultContexts.Save)]
		[Appearance("CustomText.FriendlyName_DisabledWhenBuiltIn", Criteria = "IsBuiltInCustomText", Enabled = false)]
		public string FriendlyName
		{
			get { return fFriendlyName; }
			set { SetPropertyValue<string>(nameof(FriendlyName), ref fFriendlyName, value); }
		}

		// Value
		[Delayed(true)]
		[Size(-1)]
		[VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(true)]
		public string Value
		{
			// Delayed loading reads this unlimited-size column only when Value is first accessed,
			// so list views, which hide it, avoid fetching every text body.
			get { return GetDelayedPropertyValue<string>(nameof(Value)); }
			set { SetDelayedPropertyValue<string>(nameof(Value), value); }
		}

		// IsBuiltInCustomText
		[NonCloneable]
		[VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
		public bool IsBuiltInCustomText
		{
			// Hidden from all views. NonCloneable means a clone keeps the false value set in
			// AfterConstruction, so a copy of a built-in text can be edited and deleted.
			get { return fIsBuiltInCustomText; }
			set { SetPropertyValue<bool>(nameof(IsBuiltInCustomText), ref fIsBuiltInCustomText, value); }
		}

		// Location
		[Aggregated]
		[Association("LocationCustomText")]
		[Appearance("CustomText.Locations_HiddenWhenNotLicensed", Criteria = "LicensedLocationCount() <= 1", Visibility = ViewItemVisibility.Hide, Context = "DetailView")]
		public XPCollection<LocationCustomText> Locations
		{
			// Per-location overrides of this text, hidden in the detail view when
			// LicensedLocationCount() is 1 or less.
			get { return GetCollection<LocationCustomText>(nameof(Locations)); }
		}

		// Translations
		[Aggregated]
		[Association("CustomTextTranslation")]
		public XPCollection<CustomTextTranslation> Translations
		{
			get { return GetCollection<CustomTextTranslation>(nameof(Translations)); }
		}

		protected override void OnDeleting()
		{
			// Throwing here aborts the delete before base.OnDeleting runs, so a built-in record
			// and its aggregated children stay in place.
			if (fIsBuiltInCustomText)
			{
				throw new REV23DesktopInvalidOperationException("Built-in custom text cannot be deleted.");
			}

			base.OnDeleting();
		}

	}
}
