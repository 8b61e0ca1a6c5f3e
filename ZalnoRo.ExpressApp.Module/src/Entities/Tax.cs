/*
 * Persistent tax with a unique required name, a rate, discount calculation and midpoint rounding
 * modes, and the locations it applies to. The rate is stored as a fraction and exposed as a
 * percentage. New taxes default to Subtotal calculation and ToEven rounding and, when a user is
 * signed in, are linked to the current location.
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
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[
		NavigationItem,
		ImageName("BO_Tax"),
		DefaultProperty(nameof(Name)),
		LocationContextCriteria("Locations[Oid = CurrentLocationId()]", Exclusions = "Tax_LookupListView_Import")
	]
	public class Tax : BaseObject, ICloneable
	{
		private string fName;
		/// <summary>
		/// Stored as a fraction of 1 in the column named Rate. The public Rate property is
		/// non-persistent and converts to and from this field.
		/// </summary>
		[Persistent("Rate")]
		private decimal rateCore;
		private TaxCalculationType fCalculationType;
		private TaxMidpointRoundingType fMidpointRoundingType;

		[
			ToolTip("The name of this tax.", nameof(Name)),
			Size(128),
			RuleRequiredField(DefaultContexts.Save),
			RuleUniqueValue(DefaultContexts.Save)
		]
		public string Name
		{
			get => fName;
			set => SetPropertyValue(nameof(Name), ref fName, value);
		}

		[
			ToolTip("The tax rate for this tax item as a percentage.", nameof(Rate)),
			NonPersistent,
			ModelDefault("DisplayFormat", "{0:N}%"),
			ModelDefault("EditMask", @"##0.##\%"),
			RuleRange(DefaultContexts.Save, 0, 100)
		]
		public decimal Rate
		{
			// Example: entering 8.25 stores 0.0825, which reads back as 8.25. RuleRange checks the
			// percentage value, so valid input runs from 0 to 100.
			get => rateCore * 100;
			set => SetPropertyValue(nameof(Rate), ref rateCore, value / 100);
		}

		[XafDisplayName("Discount Calculation")]
		public TaxCalculationType CalculationType
		{
			get => fCalculationType;
			set => SetPropertyValue(nameof(CalculationType), ref fCalculationType, value);
		}

		[XafDisplayName("Midpoint Rounding")]
		public TaxMidpointRoundingType MidpointRoundingType
		{
			get => fMidpointRoundingType;
			set => SetPropertyValue(nameof(MidpointRoundingType), ref fMidpointRoundingType, value);
		}

		[
			Association("LocationTax", UseAssociationNameAsIntermediateTableName = true),
			Appearance("Tax.Locations_HiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")
		]
		public XPCollection<Location> Locations => GetCollection<Location>(nameof(Locations));

		public Tax(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// Assigned to the fields directly, so these defaults raise no change notifications.
			fCalculationType = TaxCalculationType.Subtotal;
			fMidpointRoundingType = TaxMidpointRoundingType.ToEven;

			// Adds the current location, fetched by key, only when a user is signed in. Otherwise
			// the tax starts with no locations.
			if (SecuritySystem.IsAuthenticated)
				Locations.Add(Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId));
		}

		public object Clone()
		{
			// MemberwiseClone makes a shallow copy. The clone shares the Session and every
			// referenced object with the original.
			return MemberwiseClone();
		}
	}
}
