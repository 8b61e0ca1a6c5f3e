/*
 * Persistent vendor organization whose per-location data, including its vendor number, lives in
 * LocationVendor rows. LocationContext resolves the row for the current location. The class-level
 * Appearance rules disable the vendor number unless that location's EntityNumberGenerationType is
 * Custom, and hide it when the type is None. A new vendor, when a user is signed in, gets a row
 * for the current location plus one for every other location with AutomaticallyAddVendors set.
 * Notes are created as LocationVendorNote objects bound to the current location's row.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	/// <summary>
	/// Vendors are filtered to those with a row for the current location, except in
	/// Vendor_LookupListView_Import.
	/// </summary>
	[
		NavigationItem,
		VisibleInReports,
		ImageName("BO_Vendor"),
		DefaultProperty(nameof(Name)),
		LocationContextCriteria("Locations[Location.Oid = CurrentLocationId()]", Exclusions = "Vendor_LookupListView_Import"),
		Appearance("Vendor.VendorNumber_Disabled", TargetItems = nameof(LocationContext) + "." + nameof(LocationVendor.VendorNumber), Enabled = false, Criteria = nameof(LocationContext) + "." + nameof(LocationVendor.Location) + "." + nameof(Location.EntityNumberGenerationType) + " <> 'Custom'", Priority = 1),
		Appearance("Vendor.VendorNumber_Hidden", TargetItems = nameof(LocationContext) + "." + nameof(LocationVendor.VendorNumber), Visibility = ViewItemVisibility.Hide, Criteria = nameof(LocationContext) + "." + nameof(LocationVendor.Location) + "." + nameof(Location.EntityNumberGenerationType) + " = 'None'", Priority = 2, Context = "Any")
	]
	public class Vendor : ZalnoRoOrganization, ISupportZalnoRoNotes
    {
		[
			Association("VendorLocation"),
			Appearance("Vendor.Locations_HiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")
		]
		public XPCollection<LocationVendor> Locations => GetCollection<LocationVendor>(nameof(Locations));

		/// <summary>
		/// The alias lets criteria and the Appearance rules refer to the current location's row in
		/// queries.
		/// </summary>
		[
			PersistentAlias($"[<LocationVendor>][Vendor = ^.{nameof(BaseObject.Oid)} And {nameof(LocationVendor.Location)} = CurrentLocationId()].Single()"),
			ExpandObjectMembers(ExpandObjectMembers.InDetailView),
			VisibleInListView(false),
			VisibleInLookupListView(false)
		]
		public LocationVendor LocationContext
		{
			get
			{
				// The first matching row is cached and kept on later reads. A null result is
				// searched again on the next read.
				if (locationContext == null && SecuritySystem.IsAuthenticated)
				{
					locationContext = Locations.Where(x => x.Location?.Oid == (Guid)ZalnoRoSecuritySystem.CurrentLocationId).FirstOrDefault();
				}
				return locationContext;
			}
		}
		private LocationVendor locationContext;

		public Vendor(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			if (SecuritySystem.IsAuthenticated)
			{
				// The row for the current location is created first, linked by its Vendor
				// reference and the location fetched by key.
				LocationVendor currentLocation = new LocationVendor(Session) 
				{ 
					Vendor = this,
					Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId)
				};
				// The NotEqual condition keeps the current location, which already has a row, from
				// getting a second one. Example: with locations A (current), B and C, where only A
				// and C have AutomaticallyAddVendors, the vendor gets rows for A and C.
				foreach (Location location in new XPCollection<Location>(Session, GroupOperator.And(new BinaryOperator("Oid", ZalnoRoSecuritySystem.CurrentLocationId, BinaryOperatorType.NotEqual), new BinaryOperator(nameof(Location.AutomaticallyAddVendors), true))))
				{
					new LocationVendor(Session) { Vendor = this, Location = location };
				}
			}
		}

		public System.Type GetZalnoRoNoteType()
		{
			return typeof(LocationVendorNote);
		}

		public ZalnoRoNote CreateZalnoRoNote(Session session)
		{
			// The note is tied to LocationContext, so its LocationVendor is null when no row for
			// the current location is found.
			return new LocationVendorNote(session) { LocationVendor = LocationContext };
		}

		public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session)
		{
			return null;
		}
	}
}
