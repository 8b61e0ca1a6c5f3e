/*
 * Each test drives a quick action as a user would. It builds data in an object space, shows a view
 * through the program the base class holds, looks the action up by id on the window or nested
 * frame, and executes it; pop-up actions are opened with ShowPopupWindow and then executed on that
 * pop-up. Results are read back through a new object space, which sees only saved data, through
 * the view an action left shown, or through the inner list views of the Today dashboard's items.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Kpi;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.ModuleActions
{
	/// <summary>The main window's and the Today dashboard's quick actions and pop-outs, notes and special-order items.</summary>
	public class QuickActionsTests : ActionTestsBase
	{
		[Fact]
		public void Record_walkout_from_the_main_window_saves_the_walkout_and_the_shown_walkout_list_lists_it()
		{
			Window main = App.MainWindow;
			IObjectSpace os = App.CreateObjectSpace(typeof(Walkout));
			// The walkout list is put in the main window first so the assertion below can read
			// that list after the action has saved.
			main.SetView(App.CreateListView(os, typeof(Walkout), true));
			var record = Action<PopupWindowShowAction>(main, "QuickWalkout");

			Window popup = record.ShowPopupWindow();
			var walkout = (Walkout)popup.View.CurrentObject;
			// A reason whose RequireReasonText is false is picked, so no reason text has to be
			// filled in for the walkout.
			walkout.WalkoutReason = popup.View.ObjectSpace.GetObjects<WalkoutReason>().First(r => !r.RequireReasonText);
			record.DoExecute(popup);

			// Objects are compared by Oid because the list's walkout lives in the main view's
			// object space, not the pop-up's. Assert.Single also requires exactly one walkout in
			// the list.
			Assert.Equal(walkout.WalkoutReason.Oid, Assert.Single(((ListView)main.View).CollectionSource.List.Cast<Walkout>()).WalkoutReason.Oid);
		}

		[Fact]
		public void New_note_on_a_service_is_added_to_its_notes()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Service));
			Service service = NewService(os, NewCustomer(os, "Ada", "Lovelace"), Artist(os, "ink"), 300m);
			// Committed first so the service exists in storage before its detail view is shown and
			// the note is added to it.
			os.CommitChanges();
			var newNote = Action<PopupWindowShowAction>(ShowDetail(os, service), "NewZalnoRoNote");

			Window popup = newNote.ShowPopupWindow();
			((ZalnoRoNote)popup.View.CurrentObject).Text = "Bring the stencil";
			newNote.DoExecute(popup);
			// The note is added to the service in os, so os must be committed for the new object
			// space below to find it.
			os.CommitChanges();

			// GetObject loads the service into a new object space, so Notes holds only what was
			// saved; Single requires exactly one note.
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
			// The ring is passed as the list's selection, and both actions below work on that
			// selection.
			Window list = ShowList<CustomerInvoiceSpecialOrderItem>(os, ring);

			var setStatus = Action<SingleChoiceAction>(list, "SetCustomerInvoiceSpecialOrderItemStatus");
			// Each choice item carries its status in Data. The test never commits, so reading
			// Ordered through a new object space shows that the action saved the status itself.
			setStatus.DoExecute(setStatus.Items.Single(i => (SpecialOrderItemStatus)i.Data == SpecialOrderItemStatus.Ordered));
			Assert.Equal(SpecialOrderItemStatus.Ordered, App.CreateObjectSpace(typeof(CustomerInvoice)).GetObject(ring).Status);

			Action<SimpleAction>(list, "SpecialOrderItemOpenInvoice").DoExecute();
			// The opened invoice sits in another object space, so only its Oid can match the one
			// created here.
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
			// The sale's object space differs from the dashboard's, so discarding the sale leaves
			// the dashboard's space untouched.
			Assert.NotSame(os, Shown.ObjectSpace);
		}

		/// <summary>Opens Today from the main window's navigation, as the user does; the dashboard's window.</summary>
		Window Today()
		{
			// The dashboard is opened through navigation, as a user opens it, so its items and
			// controllers are set up the same way.
			SingleChoiceAction navigation = App.MainWindow.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>().ShowNavigationItemAction;
			// Navigation items are grouped, so the groups are flattened before the single item
			// with this id is found.
			navigation.DoExecute(navigation.Items.SelectMany(g => g.Items).Single(i => i.Id == "Today_Dashboard"));
			// The dashboard's window is the last window the show strategy holds.
			return App.ShowViewStrategy.Windows.Last();
		}

		/// <summary>
		/// Single throws when no dashboard item, or more than one, has the id.
		/// </summary>
		static DashboardViewItem Item(Window today, string id) { return ((DashboardView)today.View).GetItems<DashboardViewItem>().Single(i => i.Id == id); }

		/// <summary>
		/// Each appointment runs two hours from its start.
		/// </summary>
		static Appointment NewAppointment(IObjectSpace os, Customer customer, DateTime start)
		{
			var appointment = os.CreateObject<Appointment>();
			appointment.Customer = customer;
			appointment.Subject = "Sleeve";
			appointment.StartOn = start;
			appointment.EndOn = start.AddHours(2);
			return appointment;
		}

		[Fact]
		public void Today_new_walk_in_saves_the_service_and_todays_services_list_it()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Customer));
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			Employee ink = NewArtist(os, "ink");
			os.CommitChanges();
			Window today = Today();

			Action<SimpleAction>(today, "TodayQuickService").DoExecute();
			var service = (Service)Shown.CurrentObject;
			service.Customer = Shown.ObjectSpace.GetObject(ada);
			service.Employee = Shown.ObjectSpace.GetObject(ink);
			service.ServiceType = Shown.ObjectSpace.GetObjects<ServiceType>().First();
			service.Amount = 120m;
			// The Amount control's text is read after the value is set, which checks that the
			// editor shows the amount set on the object: 120m shows as "120".
			Assert.Equal("120", ((System.Windows.Forms.Control)Shown.Control).Controls.Find("Amount", true).Single().Text);
			// Accept confirms the shown service view; the Services item on the dashboard is then
			// expected to list the saved service.
			Accept();

			ListView services = (ListView)Item(today, "Services").InnerView;
			Assert.Equal(("Ada", 120m), services.CollectionSource.List.Cast<Service>().Select(s => (s.Customer.FirstName, s.Amount)).Single());
			var grid = (System.Windows.Forms.DataGridView)services.Control;
			// The grid's Customer cell shows the customer's full name, not only the first name the
			// list check reads.
			Assert.Equal("Ada Lovelace", grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single().Cells["Customer"].Value);
		}

		[Fact]
		public void Today_queued_walk_in_joins_the_walk_in_queue_of_a_studio_that_keeps_one()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Customer));
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			// The service queue is turned on at the current studio and committed, so the dashboard
			// opened below offers the queued walk-in action.
			os.GetObjectByKey<Location>(ZalnoRo.ExpressApp.Module.Security.ZalnoRoSecuritySystem.CurrentLocationId).EnableServiceQueue = true;
			os.CommitChanges();
			Window today = Today();

			Action<SimpleAction>(today, "TodayQuickWalkInQueue").DoExecute();
			var item = (ServiceQueueItem)Shown.CurrentObject;
			item.Customer = Shown.ObjectSpace.GetObject(ada);
			item.ServiceType = Shown.ObjectSpace.GetObjects<ServiceType>().First();
			Accept();

			var queued = ((ListView)Item(today, "ServiceQueue").InnerView).CollectionSource.List.Cast<ServiceQueueItem>().Single();
			Assert.Equal(("Ada", ServiceQueueItemStatus.Queued), (queued.Customer.FirstName, queued.Status));
		}

		[Fact]
		public void Today_appointments_pop_out_in_their_own_window_and_what_is_saved_there_shows_on_the_agenda()
		{
			Window today = Today();
			ListView agenda = (ListView)Item(today, "Agenda").InnerView;

			Action<SimpleAction>(today, "TodayPopoutScheduler").DoExecute();
			var scheduler = (ListView)Shown;
			Assert.Equal(typeof(Appointment), scheduler.ObjectType);
			// The scheduler's object space is a separate one, so the agenda can only show the
			// appointment after it is committed.
			Assert.NotSame(agenda.ObjectSpace, scheduler.ObjectSpace);
			IObjectSpace os = scheduler.ObjectSpace;
			// Today at 13:00 falls within today's agenda.
			NewAppointment(os, NewCustomer(os, "Ada", "Lovelace"), DateTime.Today.AddHours(13));
			os.CommitChanges();

			Assert.Equal("Ada", agenda.CollectionSource.List.Cast<Appointment>().Single().Customer.FirstName);
		}

		[Fact]
		public void Popout_scheduler_on_todays_agenda_opens_every_appointment_in_a_window_of_its_own()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Appointment));
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			NewAppointment(os, ada, DateTime.Today.AddHours(13));
			// One appointment is today and one is tomorrow: the agenda lists only the first, and
			// the pop-out scheduler lists both.
			NewAppointment(os, ada, DateTime.Today.AddDays(1).AddHours(13));
			os.CommitChanges();
			DashboardViewItem agenda = Item(Today(), "Agenda");
			Assert.Single(((ListView)agenda.InnerView).CollectionSource.List);

			// The action is taken from the agenda item's nested frame, not from the dashboard
			// window.
			Action<SimpleAction>(agenda.Frame, "PopoutScheduler").DoExecute();

			Assert.Equal("Appointment_ListView", Shown.Id);
			Assert.Equal(2, ((ListView)Shown).CollectionSource.List.Count);
		}

		[Fact]
		public void Generate_kpi_definitions_for_studios_copies_the_selected_definition_filtered_to_the_chosen_studio()
		{
			// The context a licence for two studios sets; with one the action is not offered.
			ZalnoRo.ExpressApp.Module.REV23LicenseContext.Instance.LocationCount = 2;
			IObjectSpace os = App.CreateObjectSpace(typeof(KpiDefinition));
			// The definition is found by name among existing data; it is not created here.
			var totals = os.FindObject<KpiDefinition>(new DevExpress.Data.Filtering.BinaryOperator(nameof(KpiDefinition.Name), "Today's service totals"));
			ListView definitions = App.CreateListView("KpiDefinition_ListView", new CollectionSource(os, typeof(KpiDefinition)), false);
			Window window = Show(definitions);
			// The definition is selected before the pop-up opens, because the action copies the
			// selected definition.
			definitions.Select(totals);
			var generate = Action<PopupWindowShowAction>(window, "GenerateStudioKPI");

			Window popup = generate.ShowPopupWindow();
			((ListView)popup.View).Select(((ListView)popup.View).CollectionSource.List.Cast<Location>().Single());
			generate.DoExecute(popup);

			// The copy is named after the source with the studio's name in parentheses: "Today's
			// service totals (My Studio)".
			var copy = App.CreateObjectSpace(typeof(KpiDefinition)).FindObject<KpiDefinition>(new DevExpress.Data.Filtering.BinaryOperator(nameof(KpiDefinition.Name), "Today's service totals (My Studio)"));
			Assert.Equal(totals.Expression, copy.Expression);
			Assert.EndsWith("And [Location] = '@ObjectType:ZalnoRo.ExpressApp.Module.Entities.Location@ObjectID:" + ZalnoRo.ExpressApp.Module.Security.ZalnoRoSecuritySystem.CurrentLocationId + "'", copy.Criteria);
		}

		[Fact]
		public void Generate_kpi_definitions_for_studios_restricts_a_definition_with_an_or_clause_and_a_guid_to_the_chosen_studio()
		{
			ZalnoRo.ExpressApp.Module.REV23LicenseContext.Instance.LocationCount = 2;
			IObjectSpace os = App.CreateObjectSpace(typeof(KpiDefinition));
			var source = os.CreateObject<KpiDefinition>();
			source.Name = "Big tickets or ink's services";
			source.TargetObjectType = typeof(Service);
			source.Expression = "Count()";
			// The criteria holds an Or and a guid literal in braces, which is the case the And-ing
			// must not break.
			source.Criteria = "[Subtotal] > 500 Or [Artist.Oid] = {" + Artist(os, "ink").Oid + "}";
			os.CommitChanges();
			ListView definitions = App.CreateListView("KpiDefinition_ListView", new CollectionSource(os, typeof(KpiDefinition)), false);
			Window window = Show(definitions);
			definitions.Select(source);
			var generate = Action<PopupWindowShowAction>(window, "GenerateStudioKPI");

			Window popup = generate.ShowPopupWindow();
			((ListView)popup.View).Select(((ListView)popup.View).CollectionSource.List.Cast<Location>().Single());
			generate.DoExecute(popup);

			var copy = App.CreateObjectSpace(typeof(KpiDefinition)).FindObject<KpiDefinition>(new DevExpress.Data.Filtering.BinaryOperator(nameof(KpiDefinition.Name), "Big tickets or ink's services (My Studio)"));
			var atStudio = DevExpress.Data.Filtering.CriteriaOperator.Parse("[Location] = '@ObjectType:ZalnoRo.ExpressApp.Module.Entities.Location@ObjectID:" + ZalnoRo.ExpressApp.Module.Security.ZalnoRoSecuritySystem.CurrentLocationId + "'");
			// Parsed criteria are compared, not strings. And(source, atStudio) has the whole Or as
			// one operand, so the copy passes only if the Or stays grouped under the studio
			// restriction. It fails if the copy reads as "[Subtotal] > 500 Or ([Artist.Oid] = …
			// And [Location] = …)".
			Assert.Equal(DevExpress.Data.Filtering.CriteriaOperator.And(DevExpress.Data.Filtering.CriteriaOperator.Parse(source.Criteria), atStudio), DevExpress.Data.Filtering.CriteriaOperator.Parse(copy.Criteria));
		}
	}
}
