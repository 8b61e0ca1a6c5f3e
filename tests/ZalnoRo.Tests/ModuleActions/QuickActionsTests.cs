using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Kpi;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.ModuleActions
{
	/// <summary>The main window's and the Today dashboard's quick actions, notes and special-order items.</summary>
	public class QuickActionsTests : ActionTestsBase
	{
		[Fact]
		public void Record_walkout_from_the_main_window_saves_the_walkout_and_the_shown_walkout_list_lists_it()
		{
			Window main = App.MainWindow;
			IObjectSpace os = App.CreateObjectSpace(typeof(Walkout));
			main.SetView(App.CreateListView(os, typeof(Walkout), true));
			var record = Action<PopupWindowShowAction>(main, "QuickWalkout");

			Window popup = record.ShowPopupWindow();
			var walkout = (Walkout)popup.View.CurrentObject;
			walkout.WalkoutReason = popup.View.ObjectSpace.GetObjects<WalkoutReason>().First(r => !r.RequireReasonText);
			record.DoExecute(popup);

			Assert.Equal(walkout.WalkoutReason.Oid, Assert.Single(((ListView)main.View).CollectionSource.List.Cast<Walkout>()).WalkoutReason.Oid);
		}

		[Fact]
		public void New_note_on_a_service_is_added_to_its_notes()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Service));
			Service service = NewService(os, NewCustomer(os, "Ada", "Lovelace"), Artist(os, "ink"), 300m);
			os.CommitChanges();
			var newNote = Action<PopupWindowShowAction>(ShowDetail(os, service), "NewZalnoRoNote");

			Window popup = newNote.ShowPopupWindow();
			((ZalnoRoNote)popup.View.CurrentObject).Text = "Bring the stencil";
			newNote.DoExecute(popup);
			os.CommitChanges();

			Assert.Equal("Bring the stencil", App.CreateObjectSpace(typeof(Service)).GetObject(service).Notes.Single().Text);
		}

		[Fact]
		public void Special_order_items_take_a_status_and_open_their_invoice()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(CustomerInvoice));
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = NewCustomer(os, "Ada", "Lovelace");
			var ring = os.CreateObject<CustomerInvoiceSpecialOrderItem>();
			ring.ItemName = "Gold ring";
			invoice.Items.Add(ring);
			os.CommitChanges();
			Window list = ShowList<CustomerInvoiceSpecialOrderItem>(os, ring);

			var setStatus = Action<SingleChoiceAction>(list, "SetCustomerInvoiceSpecialOrderItemStatus");
			setStatus.DoExecute(setStatus.Items.Single(i => (SpecialOrderItemStatus)i.Data == SpecialOrderItemStatus.Ordered));
			Assert.Equal(SpecialOrderItemStatus.Ordered, App.CreateObjectSpace(typeof(CustomerInvoice)).GetObject(ring).Status);

			Action<SimpleAction>(list, "SpecialOrderItemOpenInvoice").DoExecute();
			Assert.Equal(invoice.Oid, Assert.IsType<CustomerInvoice>(Shown.CurrentObject).Oid);
		}

		[Fact]
		public void Today_quick_sale_opens_a_new_invoice_in_its_own_object_space()
		{
			// As the navigation's Today item opens it at a studio without a service queue.
			IObjectSpace os = App.CreateObjectSpace(typeof(Location));
			Window window = Show(App.CreateDashboardView(os, "Today_Dashboard_NoQueue", true));

			Action<SimpleAction>(window, "TodayQuickSale").DoExecute();
			var sale = (CustomerInvoice)Shown.CurrentObject;
			Assert.True(Shown.ObjectSpace.IsNewObject(sale));
			Assert.NotSame(os, Shown.ObjectSpace);
		}

		[Fact]
		public void Generate_kpi_definitions_for_studios_copies_the_selected_definition_filtered_to_the_chosen_studio()
		{
			// The context a licence for two studios sets; with one the action is not offered.
			ZalnoRo.ExpressApp.Module.REV23LicenseContext.Instance.LocationCount = 2;
			IObjectSpace os = App.CreateObjectSpace(typeof(KpiDefinition));
			var totals = os.FindObject<KpiDefinition>(new DevExpress.Data.Filtering.BinaryOperator(nameof(KpiDefinition.Name), "Today's service totals"));
			ListView definitions = App.CreateListView("KpiDefinition_ListView", new CollectionSource(os, typeof(KpiDefinition)), false);
			Window window = Show(definitions);
			definitions.Select(totals);
			var generate = Action<PopupWindowShowAction>(window, "GenerateStudioKPI");

			Window popup = generate.ShowPopupWindow();
			((ListView)popup.View).Select(((ListView)popup.View).CollectionSource.List.Cast<Location>().Single());
			generate.DoExecute(popup);

			var copy = App.CreateObjectSpace(typeof(KpiDefinition)).FindObject<KpiDefinition>(new DevExpress.Data.Filtering.BinaryOperator(nameof(KpiDefinition.Name), "Today's service totals (My Studio)"));
			Assert.Equal(totals.Expression, copy.Expression);
			Assert.EndsWith("And [Location] = '@ObjectType:ZalnoRo.ExpressApp.Module.Entities.Location@ObjectID:" + ZalnoRo.ExpressApp.Module.Security.ZalnoRoSecuritySystem.CurrentLocationId + "'", copy.Criteria);
		}
	}
}
