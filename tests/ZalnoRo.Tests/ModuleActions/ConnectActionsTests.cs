/*
 * Tests the Connect actions under a licence for two studios. The constructor sets the licensed
 * studio count to 2 and creates the second studio, unsaved, in a shared object space. Each test
 * ties a record to that studio, and Connect<T> then commits everything, opens the action's popup
 * from a nested list of T, selects the picked keys and accepts. The linking actions (customers,
 * employees, vendors, templates, taxes) pick the record itself, which ends up belonging to both
 * studios. The copying actions (service types, inventory items) pick the other studio and copy its
 * settings onto the current studio's row.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.Tests.ModuleActions
{
	/// <summary>
	/// The Connect actions of a licence for two studios: records of the other studio linked to or
	/// copied into the one logged on at, from the popup each opens over its list.
	/// </summary>
	public class ConnectActionsTests : ActionTestsBase
	{
		/// <summary>
		/// Shared by every step of a test; nothing in it is saved until Connect&lt;T&gt; commits.
		/// </summary>
		readonly IObjectSpace os;
		readonly Location other;

		public ConnectActionsTests()
		{
			// A licence for two studios, as LicenseManager sets it from such a licence.
			REV23LicenseContext.Instance.LocationCount = 2;
			os = App.CreateObjectSpace(typeof(Location));
			other = os.CreateObject<Location>();
			other.Name = "Other Studio";
		}

		/// <summary>
		/// The studio of the current logon, loaded in os so it can be added to or removed from
		/// collections there.
		/// </summary>
		Location Here { get { return os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId); } }

		/// <summary>
		/// Saves, runs the action from the list of T nested as a dashboard item shows it, picks the
		/// popup's objects of those keys (the popup must offer them) and accepts; the keys offered.
		/// </summary>
		Guid[] Connect<T>(string action, params Guid[] picked)
		{
			// Commits first, so the records the test just created in os are saved before the popup
			// lists them.
			os.CommitChanges();
			ListView list = App.CreateListView(typeof(T).Name + "_ListView", new CollectionSource(os, typeof(T)), false);
			// Shown in a nested frame over a dashboard item, the only way these tests show the
			// Connect actions.
			NestedFrame frame = App.CreateNestedFrame(new DashboardViewItem(list.Id, list), TemplateContext.NestedFrame);
			frame.SetView(list);
			var connect = Action<PopupWindowShowAction>(frame, action);
			Window popup = connect.ShowPopupWindow();
			// Everything the popup lists, captured before the selection so the keys can be
			// returned.
			var offered = ((ListView)popup.View).CollectionSource.List.Cast<BaseObject>().ToList();
			((ListView)popup.View).Select(picked.Select(key => offered.Single(o => o.Oid == key)).ToArray());
			connect.DoExecute(popup);
			// Returned so a test can assert what the popup did or did not offer.
			return offered.Select(o => o.Oid).ToArray();
		}

		/// <summary>
		/// Gives a new object space on each read, so lookups go to saved data rather than to
		/// objects cached in os.
		/// </summary>
		IObjectSpace Saved { get { return App.CreateObjectSpace(typeof(Location)); } }

		[Fact]
		public void Connect_customers_offers_the_other_studios_customers_and_links_the_picked_one_here()
		{
			Customer here = NewCustomer(os, "Here", "Client"), elsewhere = NewCustomer(os, "Else", "Where");
			elsewhere.Locations.Single().Location = other;

			// The customer already at this studio must not be offered; only the other studio's
			// customer is.
			Assert.DoesNotContain(here.Oid, Connect<Customer>("ImportCustomers", elsewhere.Oid));

			// The sorted names show the customer now has location links to both studios.
			Assert.Equal(new[] { "My Studio", "Other Studio" }, Saved.GetObject(elsewhere).Locations.Select(l => l.Location.Name).OrderBy(n => n));
		}

		[Fact]
		public void Connect_employees_links_the_picked_employee_of_the_other_studio_here()
		{
			Employee ink = NewArtist(os, "ink");
			ink.Locations.Single().Location = other;

			Connect<Employee>("ImportEmployees", ink.Oid);

			Assert.Equal(new[] { "My Studio", "Other Studio" }, Saved.GetObject(ink).Locations.Select(l => l.Location.Name).OrderBy(n => n));
		}

		[Fact]
		public void Connect_vendors_links_the_picked_vendor_of_the_other_studio_here()
		{
			var vendor = os.CreateObject<Vendor>();
			vendor.Name = "Body Jewels";
			vendor.Locations.Single().Location = other;

			Connect<Vendor>("ImportVendors", vendor.Oid);

			Assert.Equal(new[] { "My Studio", "Other Studio" }, Saved.GetObject(vendor).Locations.Select(l => l.Location.Name).OrderBy(n => n));
		}

		[Fact]
		public void Connect_templates_adds_this_studio_to_the_picked_template_of_the_other_studio()
		{
			var template = os.CreateObject<Template>();
			template.Name = "Release";
			template.ObjectTypeName = typeof(Customer).FullName;
			// Templates start out linked to the current studio; swapping it for the other studio
			// gives a template found only there.
			template.Locations.Remove(Here);
			template.Locations.Add(other);

			Connect<Template>("ImportTemplates", template.Oid);

			Assert.Equal(new[] { "My Studio", "Other Studio" }, Saved.GetObject(template).Locations.Select(l => l.Name).OrderBy(n => n));
		}

		[Fact]
		public void Connect_taxes_adds_this_studio_to_the_picked_tax_of_the_other_studio()
		{
			var tax = os.CreateObject<Tax>();
			tax.Name = "City tax";
			tax.Locations.Remove(Here);
			tax.Locations.Add(other);

			Connect<Tax>("ImportTaxes", tax.Oid);

			Assert.Equal(new[] { "My Studio", "Other Studio" }, Saved.GetObject(tax).Locations.Select(l => l.Name).OrderBy(n => n));
		}

		[Fact]
		public void Connect_service_types_copies_the_picked_studios_service_type_settings_here()
		{
			var sleeve = os.CreateObject<ServiceType>();
			sleeve.Name = "Sleeve";
			sleeve.Category = os.GetObjects<ServiceCategory>().First();
			// A new service type starts with exactly one location row, which is moved here to the
			// other studio along with its amount and age.
			LocationServiceType there = sleeve.Locations.Single();
			there.Location = other;
			there.Amount = 900m;
			there.RequiredAge = 21;

			// Passes the other studio's key, because this popup lists studios rather than service
			// types.
			Connect<ServiceType>("ImportServiceTypes", other.Oid);

			LocationServiceType here = Saved.GetObject(sleeve).Locations.Single(l => l.Location.Oid == Here.Oid);
			Assert.Equal((900m, 21), (here.Amount, here.RequiredAge));
		}

		[Fact]
		public void Connect_inventory_items_copies_the_picked_studios_item_settings_here()
		{
			var ring = os.CreateObject<InventoryItem>();
			ring.Name = "Ring";
			LocationInventoryItem there = ring.Locations.Single();
			there.Location = other;
			there.SalePrice = 25m;
			there.ReorderPoint = 4;

			Connect<InventoryItem>("ImportInventoryItems", other.Oid);

			LocationInventoryItem here = Saved.GetObject(ring).Locations.Single(l => l.Location.Oid == Here.Oid);
			// ReorderPoint is compared as 4d because its type is double.
			Assert.Equal((25m, 4d), (here.SalePrice, here.ReorderPoint));
		}
	}
}
