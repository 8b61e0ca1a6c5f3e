/*
 * Drives the appointment list's actions end to end with the ActionTestsBase helpers. Each test
 * builds appointments in one object space, saves them and shows them in a list window. It then
 * looks an action up by id, runs it, and checks both the objects in memory and what a new object
 * space reads back. Start Service must open one service per appointment and refuse blocked time.
 * Set Status and Reschedule must save what they change and refuse a second queueing. Upload Cloud
 * Calendars runs against a local calendar server that writes one .ics file per opted-in artist
 * link.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CloudCalendarServer;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.ModuleActions
{
	public class AppointmentActionsTests : ActionTestsBase
	{
		/// <summary>
		/// Builds an unsaved appointment for tomorrow from 14:00 to 16:00 whose subject carries the
		/// quote, so "Sleeve 100" can be found later in an uploaded calendar; a null customer gives
		/// blocked time and a null artist leaves Employees empty.
		/// </summary>
		Appointment NewAppointment(IObjectSpace os, Customer customer, Employee artist, decimal quote)
		{
			var appointment = os.CreateObject<Appointment>();
			appointment.Customer = customer;
			appointment.Subject = "Sleeve " + quote;
			appointment.QuotedAmount = quote;
			appointment.StartOn = DateTime.Today.AddDays(1).AddHours(14);
			appointment.EndOn = appointment.StartOn.AddHours(2);
			if(artist != null) appointment.Employees.Add(artist);
			return appointment;
		}

		[Fact]
		public void Start_service_opens_the_appointments_service_once_and_needs_a_customer()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Appointment));
			Employee artist = NewArtist(os, "ink");
			Appointment booked = NewAppointment(os, NewCustomer(os, "Ada", "Lovelace"), artist, 300m);
			// Same artist, no customer and a zero quote: this is the appointment used below to
			// check that Start Service is switched off.
			Appointment blocked = NewAppointment(os, null, artist, 0m);
			os.CommitChanges();
			Window window = ShowList<Appointment>(os, booked);
			var start = Action<SimpleAction>(window, "AppointmentStartService");

			start.DoExecute();
			var service = (Service)Shown.CurrentObject;
			// The new service takes its amount from the quote, and its employee and customer from
			// the appointment.
			Assert.Equal((300m, "ink", "Ada"), (service.Amount, service.Employee.UserName, service.Customer.FirstName));
			service.ServiceType = Shown.ObjectSpace.GetObjects<ServiceType>().First();
			Accept();
			// Accepting the service's view marks the booked appointment Started.
			Assert.Equal(AppointmentServiceStatus.Started, booked.AppointmentServiceStatus);
			// Starting it again opens the same service.
			start.DoExecute();
			// Compared by Oid, so the check holds whatever object space the reopened view loads
			// the service into.
			Assert.Equal(service.Oid, ((Service)Shown.CurrentObject).Oid);

			// Time blocked without a customer cannot be started.
			((ListView)window.View).Select(blocked);
			Assert.False(start.Enabled);
			// Running the action while it is disabled throws instead of quietly doing nothing.
			Assert.Throws<InvalidOperationException>(() => start.DoExecute());
		}

		[Fact]
		public void Set_status_saves_the_chosen_status_and_reschedule_queues_an_appointment_only_once()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Appointment));
			Appointment first = NewAppointment(os, NewCustomer(os, "Ada", "Lovelace"), null, 100m);
			Appointment second = NewAppointment(os, NewCustomer(os, "Alan", "Turing"), null, 200m);
			os.CommitChanges();
			Window window = ShowList<Appointment>(os, first);

			var setStatus = Action<SingleChoiceAction>(window, "SetAppointmentServiceStatus");
			// Each choice item carries a status value in Data, and the item for NoShow is the one
			// picked.
			setStatus.DoExecute(setStatus.Items.Single(i => (AppointmentServiceStatus)i.Data == AppointmentServiceStatus.NoShow));
			// Read through a new object space, so the check shows the status was committed and not
			// only set in memory.
			Assert.Equal(AppointmentServiceStatus.NoShow, App.CreateObjectSpace(typeof(Appointment)).GetObject(first).AppointmentServiceStatus);

			((ListView)window.View).Select(second);
			var reschedule = Action<SimpleAction>(window, "AppointmentReschedule");
			// An edit not saved yet in the list is kept.
			first.QuotedAmount = 150m;
			reschedule.DoExecute();
			Assert.Equal(AppointmentServiceStatus.Rescheduled, second.AppointmentServiceStatus);
			// Reading 150 back from the store shows the reschedule saved the whole object space,
			// including the pending edit.
			Assert.Equal(150m, App.CreateObjectSpace(typeof(Appointment)).GetObject(first).QuotedAmount);
			Assert.Contains("reschedule queue", App.ShowViewStrategy.Messages.Single().Message);
			// A second run on the same appointment throws, and the count below shows no second
			// RescheduledAppointment was saved.
			var error = Assert.Throws<REV23DesktopInvalidOperationException>(() => reschedule.DoExecute());
			Assert.Contains("already queued", error.Message);
			Assert.Single(App.CreateObjectSpace(typeof(RescheduledAppointment)).GetObjects<RescheduledAppointment>());
		}

		[Fact]
		public void Upload_cloud_calendars_posts_each_opted_in_artists_appointments()
		{
			// A unique temp folder for each run, so files left by earlier runs cannot satisfy the
			// checks.
			string folder = Path.Combine(Path.GetTempPath(), "cc-" + Guid.NewGuid().ToString("N"));
			using(var server = new CalendarServer(folder))
			{
				server.Start();
				// The base address is a static field, so every later upload in the process goes to
				// this local server.
				Cloud.Calendar.CloudCalendar.BASEURI = server.BaseUri;
				IObjectSpace os = App.CreateObjectSpace(typeof(Appointment));
				Employee ink = NewArtist(os, "ink"), needle = NewArtist(os, "needle");
				NewAppointment(os, NewCustomer(os, "Ada", "Lovelace"), ink, 100m);
				NewAppointment(os, NewCustomer(os, "Alan", "Turing"), ink, 200m);
				NewAppointment(os, NewCustomer(os, "Grace", "Hopper"), needle, 300m);
				os.CommitChanges();
				LocationEmployee inkLink = ink.Locations.Single();
				// Only the ink artist's studio link opts in, so needle's appointment must never
				// reach the server.
				inkLink.UseCloudCalendar = true;
				os.CommitChanges();
				Window window = ShowList<Appointment>(os);

				Action<SimpleAction>(window, "UploadCloudCalendars").DoExecute();
				string file = Path.Combine(folder, inkLink.Oid + ".ics");
				// The file may appear after DoExecute returns, so the test polls up to 100 times
				// at 100 ms, about 10 seconds, before reading it.
				for(int i = 0; i < 100 && !File.Exists(file); i++) Thread.Sleep(100);
				string ics = File.ReadAllText(file);
				Assert.Contains("Sleeve 100", ics);
				Assert.Contains("Sleeve 200", ics);
				// The artist who did not opt in has no calendar online.
				Assert.Single(Directory.GetFiles(folder, "*.ics"));
			}
			// Runs after the server is disposed, once it no longer writes into the folder.
			Directory.Delete(folder, true);
		}
	}
}
