/*
 * Holds two sets of action tests: the customer actions and the walk-in service queue actions. The
 * customer tests cover the waiting list, which keeps one entry per customer at the current studio
 * and validates first. They also cover the notes list gathered from appointment and invoice notes,
 * New Sale saving the customer before it opens an invoice, and the walk-in action staying switched
 * off. The queue tests start a queued walk-in as a service and let another entry go. They also
 * page a customer by text, which needs the studio's text settings and records a failed send
 * without marking the customer paged.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.ModuleActions
{
	public class CustomerActionsTests : ActionTestsBase
	{
		[Fact]
		public void Add_to_waiting_list_keeps_one_entry_per_customer_and_validates_the_customer_first()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Customer));
			Customer ada = NewCustomer(os, "Ada", "Lovelace"), alan = NewCustomer(os, "Alan", "Turing");
			os.CommitChanges();
			Window window = ShowList<Customer>(os, ada);
			var add = Action<PopupWindowShowAction>(window, "AddCustomerToWaitingList");
			add.DoExecute();
			// A second run on the same selection; the assertion below still expects only one entry
			// for that customer.
			add.DoExecute();
			((ListView)window.View).Select(alan);
			add.DoExecute();
			var waiting = App.CreateObjectSpace(typeof(WaitListItem)).GetObjects<WaitListItem>();
			Assert.Equal(new[] { "Ada", "Alan" }, waiting.Select(w => w.Customer.FirstName).OrderBy(n => n));
			// Every entry is created at the studio of the current logon.
			Assert.All(waiting, w => Assert.Equal("My Studio", w.Location.Name));

			// A customer whose last name was cleared fails the save rules before the popup opens.
			alan.LastName = null;
			// The customer is validated when the popup opens, so the exception comes from
			// ShowPopupWindow itself, before any entry is made.
			Assert.Throws<ValidationException>(() => add.ShowPopupWindow());
		}

		[Fact]
		public void Show_notes_lists_the_customers_notes_of_every_kind_only_for_saved_customers()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Customer));
			Customer ada = NewCustomer(os, "Ada", "Lovelace"), alan = NewCustomer(os, "Alan", "Turing");
			var appointment = os.CreateObject<Appointment>();
			appointment.Customer = ada;
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = ada;
			var other = os.CreateObject<CustomerInvoice>();
			other.Customer = alan;
			// The first customer gets one appointment note and one invoice note; the third note is
			// on the second customer's invoice and must not be listed.
			os.CreateObject<AppointmentNote>().Appointment = appointment;
			os.CreateObject<CustomerInvoiceNote>().CustomerInvoice = invoice;
			os.CreateObject<CustomerInvoiceNote>().CustomerInvoice = other;
			foreach(ZalnoRoNote note in os.GetObjects<ZalnoRoNote>()) note.Text = "note";
			os.CommitChanges();
			Window window = ShowList<Customer>(os, ada);

			Action<SimpleAction>(window, "ShowCustomerNotes").DoExecute();
			var notes = ((ListView)Shown).CollectionSource.List.Cast<ZalnoRoNote>().ToList();
			// Two, because the third note belongs to the other customer.
			Assert.Equal(2, notes.Count);
			Assert.Contains(notes, n => n is AppointmentNote);
			// The caption is the customer's first and last name followed by "Notes".
			Assert.Equal("Ada Lovelace Notes", Shown.Caption);

			((ListView)window.View).Select(NewCustomer(os, "Grace", "Hopper"));
			// A customer who has never been saved has nothing to list, so the action is off.
			Assert.False(Action<SimpleAction>(window, "ShowCustomerNotes").Enabled);
		}

		[Fact]
		public void New_sale_saves_the_customer_and_opens_an_invoice_for_them()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Customer));
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			Window window = ShowDetail(os, ada);
			var sale = Action<SimpleAction>(window, "CustomerCreateSale");
			sale.DoExecute();
			var invoice = (CustomerInvoice)Shown.CurrentObject;
			Assert.Equal(ada.Oid, invoice.Customer.Oid);
			// New Sale committed the customer, so it is no longer a new object.
			Assert.False(os.IsNewObject(ada));

			Customer nameless = NewCustomer(os, "Grace", null);
			// The nameless customer fails validation, and the sale throws instead of opening.
			Assert.Throws<ValidationException>(() => Action<SimpleAction>(ShowDetail(os, nameless), "CustomerCreateSale").DoExecute());
			// The first customer is saved exactly once; the failed run did not add a second copy.
			Assert.Single(App.CreateObjectSpace(typeof(Customer)).GetObjects<Customer>(), c => c.FirstName == "Ada");
		}

		[Fact]
		public void New_walk_in_from_a_customer_stays_switched_off_as_its_controller_leaves_it()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Customer));
			Window window = ShowDetail(os, NewCustomer(os, "Ada", "Lovelace"));
			// Until a freeze after a new appointment's new customer is mended; New Sale beside it is offered.
			Assert.True(Action<SimpleAction>(window, "CustomerCreateSale").Active);
			// CustomerStartService is the walk-in action; it stays inactive while New Sale next to
			// it is active.
			Assert.False(Action<SimpleAction>(window, "CustomerStartService").Active);
		}
	}

	/// <summary>
	/// Tests the service queue list, where walk-ins wait for an artist.
	/// </summary>
	public class ServiceQueueActionsTests : ActionTestsBase
	{
		/// <summary>
		/// Builds an unsaved queue entry with the first service type and the employee that Artist
		/// returns for "ink".
		/// </summary>
		ServiceQueueItem Queue(IObjectSpace os, Customer customer)
		{
			var item = os.CreateObject<ServiceQueueItem>();
			item.Customer = customer;
			item.ServiceType = os.GetObjects<ServiceType>().First();
			item.Employee = Artist(os, "ink");
			return item;
		}

		[Fact]
		public void Start_service_turns_a_queued_walk_in_into_a_service_and_changed_mind_lets_it_go()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(ServiceQueueItem));
			ServiceQueueItem ada = Queue(os, NewCustomer(os, "Ada", "Lovelace")), alan = Queue(os, NewCustomer(os, "Alan", "Turing"));
			ServiceQueueItem group = Queue(os, NewCustomer(os, "Grace", "Hopper"));
			// A second service type turns this entry into a group, which the start action refuses
			// below.
			group.ServiceTypes.Add(os.GetObjects<ServiceType>().Last());
			os.CommitChanges();
			Window window = ShowList<ServiceQueueItem>(os, ada);

			Action<SimpleAction>(window, "StartServiceQueueItem").DoExecute();
			var service = (Service)Shown.CurrentObject;
			// The service opens already In Progress, with the entry's customer and service type.
			Assert.Equal(("Ada", ada.ServiceType.Oid, ServiceStatus.InProgress), (service.Customer.FirstName, service.ServiceType.Oid, service.Status));
			// The last window shown is the service's dialog, kept here to check that Accept closes
			// it.
			var dialog = (DevExpress.ExpressApp.Win.WinWindow)App.ShowViewStrategy.Windows.Last();
			Accept();
			Assert.True(dialog.Form.IsDisposed);
			// The queue list, read again once the service is saved, shows the entry as Started.
			Assert.Equal(ServiceQueueItemStatus.Started, ((ListView)window.View).CollectionSource.List.Cast<ServiceQueueItem>().Single(i => i.Oid == ada.Oid).Status);

			((ListView)window.View).Select(alan);
			// Defer saves the entry as Left, which is checked through a new object space.
			Action<SimpleAction>(window, "PageServiceQueueDefer").DoExecute();
			Assert.Equal(ServiceQueueItemStatus.Left, App.CreateObjectSpace(typeof(ServiceQueueItem)).GetObject(alan).Status);

			// A queued group of several service types is not started here.
			((ListView)window.View).Select(group);
			// Disabled for the group entry.
			Assert.False(Action<SimpleAction>(window, "StartServiceQueueItem").Enabled);
		}

		[Fact]
		public void Page_customer_needs_twilio_and_reports_a_failed_text_without_marking_the_customer_paged()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(ServiceQueueItem));
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			ada.MobilePhoneNumber = "+15005550006";
			ServiceQueueItem item = Queue(os, ada);
			os.CommitChanges();
			Window window = ShowList<ServiceQueueItem>(os, item);
			var page = Action<SimpleAction>(window, "PageServiceQueueItem");
			// With no text settings at the studio, paging throws before anything is sent.
			Assert.Contains("Twilio is not configured", Assert.Throws<REV23DesktopInvalidOperationException>(() => page.DoExecute()).Message);

			// The settings live on the WorkflowOptions of the entry's studio and are committed so
			// the action can read them.
			WorkflowOptions options = item.Location.WorkflowOptions;
			options.TwilioAccountSid = "AC00000000000000000000000000000000";
			options.TwilioAuthToken = "token";
			options.TwilioPhoneNumber = "+15005550001";
			os.CommitChanges();
			page.DoExecute();
			// The failed send is reported as a single message captioned "Error" instead of being
			// thrown.
			Assert.Equal("Error", App.ShowViewStrategy.Messages.Single().Win.Caption);
			// PagedDateTime keeps its default value, so the customer is not recorded as paged.
			Assert.Equal(DateTime.MinValue, item.PagedDateTime);
			// The failure also leaves at least one SystemMessage saved.
			Assert.NotEmpty(App.CreateObjectSpace(typeof(SystemMessage)).GetObjects<SystemMessage>());
		}
	}
}
