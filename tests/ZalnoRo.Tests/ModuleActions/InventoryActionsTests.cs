/*
 * Tests the inventory list and detail actions. Items come from ModuleJobTests.SavedItem with a
 * given sale price. Each popup action is opened, given a pick or a batch object and accepted, and
 * the results are read back through a new object space. Move to category and assign department
 * change every selected item. Adding items to service types links each stocked item to each chosen
 * type once, carrying the last quantity. Save and Clone saves the item and opens a copy with the
 * next barcode.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleActions
{
	public class InventoryActionsTests : ActionTestsBase
	{
		/// <summary>Picks the popup list's first object of the given name, as a user clicks it.</summary>
		static void Pick<T>(Window popup, Func<T, bool> which)
		{
			var list = (ListView)popup.View;
			// First throws when nothing matches, so a choice that is not offered fails the test.
			list.Select(list.CollectionSource.List.Cast<T>().First(which));
		}

		[Fact]
		public void Move_to_category_and_assign_department_change_every_selected_item()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(InventoryItem));
			InventoryItem ring = ModuleJobTests.SavedItem(os, 10m), stud = ModuleJobTests.SavedItem(os, 12m);
			InventoryCategory category = os.GetObjects<InventoryCategory>().Last();
			InventoryDepartment department = os.GetObjects<InventoryDepartment>().Last();
			Window window = ShowList<InventoryItem>(os, ring, stud);

			var move = Action<PopupWindowShowAction>(window, "MoveToCategory");
			Window popup = move.ShowPopupWindow();
			Pick<InventoryCategory>(popup, c => c.Oid == category.Oid);
			move.DoExecute(popup);
			var assign = Action<PopupWindowShowAction>(window, "AssignInventoryDepartment");
			popup = assign.ShowPopupWindow();
			Pick<InventoryDepartment>(popup, d => d.Oid == department.Oid);
			assign.DoExecute(popup);

			IObjectSpace saved = App.CreateObjectSpace(typeof(InventoryItem));
			Assert.All(new[] { ring, stud }.Select(i => saved.GetObject(i)), i => Assert.Equal((category.Oid, department.Oid), (i.Category.Oid, i.Department.Oid)));
			// Accepting with nothing picked changes nothing.
			popup = move.ShowPopupWindow();
			((ListView)popup.View).Select();
			// Accepting with an empty selection.
			move.DoExecute(popup);
			// The category set by the earlier move is kept.
			Assert.Equal(category.Oid, App.CreateObjectSpace(typeof(InventoryItem)).GetObject(ring).Category.Oid);
		}

		[Fact]
		public void Add_items_to_service_types_links_each_stocked_item_to_each_chosen_service_type_once()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(InventoryItem));
			InventoryItem ring = ModuleJobTests.SavedItem(os, 10m), stud = ModuleJobTests.SavedItem(os, 12m);
			Window window = ShowList<InventoryItem>(os, ring, stud);
			var add = Action<PopupWindowShowAction>(window, "AddInventoryItemsToServiceTypes");

			for(int run = 0; run < 2; run++)
			{
				Window popup = add.ShowPopupWindow();
				var batch = (LocationServiceTypeInventoryItemBatch)popup.View.CurrentObject;
				// 1 on the first run and 2 on the second.
				batch.QuantityUsedInService = 1 + run;
				ListView types = ((DetailView)popup.View).GetItems<ListPropertyEditor>().Single(i => i.PropertyName == "ServiceTypes").ListView;
				types.Select(batch.ServiceTypes.Take(2).ToArray());
				add.DoExecute(popup);
			}
			var links = App.CreateObjectSpace(typeof(LocationServiceTypeInventoryItem)).GetObjects<LocationServiceTypeInventoryItem>();
			// 2 items × 2 types = 4; the second run added no rows.
			Assert.Equal(4, links.Count);
			// Every link carries 2, the second run's quantity.
			Assert.All(links, l => Assert.Equal(2d, l.QuantityUsedInService));

			// An item not stocked at this studio cannot be added.
			os.Delete(stud.LocationContext);
			os.CommitChanges();
			((ListView)window.View).Select(ring, stud);
			Assert.False(add.Enabled);
		}

		[Fact]
		public void Save_and_clone_saves_the_item_and_opens_a_copy_with_a_new_barcode_at_the_studio()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(InventoryItem));
			InventoryItem ring = ModuleJobTests.SavedItem(os, 10m);
			// Set but not saved; SaveAndClone must commit it.
			ring.LocationContext.Barcode = "10000001";
			Window window = ShowDetail(os, ring);

			Action<SimpleAction>(window, "SaveAndClone").DoExecute();
			Assert.Equal("10000001", App.CreateObjectSpace(typeof(InventoryItem)).GetObject(ring).LocationContext.Barcode);
			var copy = (InventoryItem)window.View.CurrentObject;
			Assert.NotSame(ring, copy);
			Assert.Equal(ring.Name, copy.Name);
			// One row for the studio, with the next barcode.
			LocationInventoryItem row = Assert.Single(copy.Locations);
			// The barcode is one above the original's, so 10000001 becomes 10000002, and the price
			// of 10 is copied.
			Assert.Equal(("My Studio", 10m, "10000002"), (row.Location.Name, row.SalePrice, row.Barcode));
			// A customer is not cloneable.
			Assert.False(Action<SimpleAction>(ShowDetail(os, NewCustomer(os, "Ada", "Lovelace")), "SaveAndClone").Active);
		}
	}
}
