/*
 * Exercises the scheduler's appointment actions end to end. Each test commits its employees,
 * customers and appointments, then shows them in a detail view or in the appointment list hosted
 * by ShowScheduler. It triggers the action through a menu item, an action or a dialog, and reads
 * the results back through a fresh object space, so only committed state is checked. Dialogs
 * answers the forms the actions open, keyed by form type, and Messages turns shown messages and
 * dialog texts into failure text. NewAppointment and the ServiceTests helpers build the data,
 * while AppointmentMenu and Item reach the scheduler's context menus.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Win;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Forms.Appointments;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.Tests.CommonWin;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Appointments in the scheduler: a service group started from an appointment, the free-time
	/// calculator with its reschedule, and holidays added from an Outlook .hol file, through the
	/// Windows module's appointment and scheduler controllers.
	/// </summary>
	[Collection("XafApplication")]
	public class SchedulerTests : IDisposable
	{
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }
		/// <summary>
		/// One form hosts every scheduler panel a test creates, and it is disposed with the test.
		/// </summary>
		readonly Form form = new Form();
		/// <summary>
		/// The file name is unique to this instance, so tests never share a holidays file. Dispose
		/// removes it, and File.Delete does not throw if the file was never written.
		/// </summary>
		readonly string holidays = Path.Combine(Path.GetTempPath(), "holidays-" + Guid.NewGuid().ToString("N") + ".hol");

		public void Dispose()
		{
			program.Dispose();
			form.Dispose();
			File.Delete(holidays);
		}

		/// <summary>
		/// Joins the application's shown messages with the dialog texts into one string, used only
		/// as assertion failure text.
		/// </summary>
		string Messages(Dialogs dialogs) => string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts));

		/// <summary>The appointments' scheduler in a window of its own with every controller, as the program shows a view.</summary>
		WinWindow ShowScheduler(IObjectSpace os)
		{
			ListView list = app.CreateListView(os, typeof(Appointment), true);
			// The list view gets a panel on the shared form as its control, so the scheduler
			// editor has a parent to draw into; each call adds one more panel.
			var panel = new Panel();
			form.Controls.Add(panel);
			list.Control = panel;
			// The window gets the controllers the application creates, so the scheduler's actions
			// and menu items are wired up once SetView runs.
			var window = new WinWindow(app, TemplateContext.View, app.CreateControllers(false), false, true) { Form = form };
			window.SetView(list);
			return window;
		}

		static Appointment NewAppointment(IObjectSpace os, Customer customer, Employee artist, DateTime start, int minutes)
		{
			var appointment = os.CreateObject<Appointment>();
			appointment.Customer = customer;
			// The subject is "Sleeve" followed by the first name, which the display-text test
			// expects after the customer's full name.
			appointment.Subject = "Sleeve " + customer.FirstName;
			appointment.StartOn = start;
			appointment.EndOn = start.AddMinutes(minutes);
			// Any employees the new appointment starts with are removed, looping over a copy
			// because the collection changes during the loop, so the given artist ends up as the
			// only employee.
			foreach(Employee employee in appointment.Employees.ToList()) appointment.Employees.Remove(employee);
			appointment.Employees.Add(artist);
			return appointment;
		}

		[Fact]
		public void A_service_group_for_a_minor_appointment_needs_a_guardian_and_then_makes_services_and_a_sale()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Employee artist = ServiceTests.NewArtist(os);
			ServiceTests.NewServiceType(os, "Sleeve", artist, 200m);
			ServiceTests.NewServiceType(os, "Touch-up", artist, 50m);
			Customer teen = ServiceTests.NewCustomer(os, "Tim", "Young", 16);
			Customer parent = ServiceTests.NewCustomer(os, "Pat", "Young", 45);
			// The appointment starts today at 14:00 and lasts two hours.
			Appointment appointment = NewAppointment(os, teen, artist, DateTime.Today.AddHours(14), 120);
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, appointment, true));
			var start = TheProgram.Action<PopupWindowShowAction>(window, "AppointmentServiceGroup");
			Window popup = start.ShowPopupWindow();
			// The popup's group is filled from the appointment, taking its customer and its only
			// artist.
			var group = (ServiceGroup)popup.View.CurrentObject;
			Assert.Equal("Tim", group.Customer.FirstName);
			Assert.Equal("ink", group.Employee.UserName);
			group.SignConsentForms = false;
			group.AddToInvoice = true;
			group.ShowInvoiceDetailView = true;
			group.Services.Single(s => s.ServiceType.Name == "Sleeve").Quantity = 1;
			group.Services.Single(s => s.ServiceType.Name == "Touch-up").Quantity = 2;

			// Tim is 16 and the services need 18: refused while no guardian is chosen.
			start.DoExecute(popup);
			Assert.Equal("Guardian Form Required", app.ShowViewStrategy.Messages.Last().Win.Caption);
			// The refusal keeps the popup open so the user can choose a guardian.
			Assert.False(popup.IsClosed);

			// The guardian is fetched into the popup's own object space before it is assigned.
			group.Guardian = popup.View.ObjectSpace.GetObject(parent);
			start.DoExecute(popup);
			// A new object space reads what the second run committed.
			IObjectSpace saved = app.CreateObjectSpace(typeof(Appointment));
			Appointment started = saved.GetObject(appointment);
			Assert.Equal(AppointmentServiceStatus.Started, started.AppointmentServiceStatus);
			// Ordering by amount descending pairs each line with its service type: the 200 line
			// has quantity 1 and the 50 line has quantity 2. This shows the amount is the type's
			// price, not multiplied by the quantity.
			Assert.Equal(new[] { 200m, 50m }, started.Services.OrderByDescending(s => s.Amount).Select(s => s.Amount));
			Assert.Equal(new[] { 1, 2 }, started.Services.OrderByDescending(s => s.Amount).Select(s => (int)s.Quantity));
			Assert.All(started.Services, s => Assert.Equal("Pat", s.Guardian.FirstName));
			// Distinct then Single proves every service went onto one invoice, made out to the
			// minor rather than the guardian.
			CustomerInvoice invoice = started.Services.Select(s => s.Invoice).Distinct().Single();
			Assert.Equal("Tim", invoice.Customer.FirstName);
			// The sale opens in a window of its own.
			Assert.Contains(app.ShowViewStrategy.Windows, w => w.View.CurrentObject is CustomerInvoice shown && shown.Oid == invoice.Oid);
		}

		/// <summary>Selects the appointment in the scheduler, as a user's click does, and opens its context menu.</summary>
		static DevExpress.XtraScheduler.SchedulerPopupMenu AppointmentMenu(WinWindow window, Appointment appointment)
		{
			var list = (ListView)window.View;
			DevExpress.XtraScheduler.SchedulerControl scheduler = ((SchedulerListEditor)list.Editor).SchedulerControl;
			// Both selections are set: the list view's, which the controllers read, and the
			// scheduler control's, replaced by a wrapper whose RowObject is the entity so the menu
			// works on that appointment.
			list.Select(appointment);
			scheduler.SelectedAppointments.Clear();
			scheduler.SelectedAppointments.Add(new DevExpress.XtraScheduler.Appointment { RowObject = appointment });
			return scheduler.ShowPopupMenu(DevExpress.XtraScheduler.SchedulerMenuItemId.AppointmentMenu);
		}

		/// <summary>
		/// Single throws when no item, or more than one, has the caption, so a renamed or
		/// duplicated item fails the test here.
		/// </summary>
		static DevExpress.XtraScheduler.SchedulerMenuItem Item(DevExpress.XtraScheduler.SchedulerPopupMenu menu, string caption) => menu.Items.Single(i => i.Caption == caption);

		[Fact]
		public void The_appointment_menu_starts_a_service_queues_a_reschedule_and_sets_a_status()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Employee artist = ServiceTests.NewArtist(os);
			ServiceType sleeve = ServiceTests.NewServiceType(os, "Sleeve", artist, 200m);
			Appointment ada = NewAppointment(os, ServiceTests.NewCustomer(os, "Ada", "Lovelace", 30), artist, DateTime.Today.AddHours(10), 60);
			ada.QuotedAmount = 150m;
			Appointment grace = NewAppointment(os, ServiceTests.NewCustomer(os, "Grace", "Hopper", 40), artist, DateTime.Today.AddHours(12), 60);
			os.CommitChanges();
			WinWindow window = ShowScheduler(os);

			var menu = AppointmentMenu(window, ada);
			// Checks the exact captions and their order.
			Assert.Equal(new[] { "Delete", "Start Service", "Start Service Group", "Reschedule", "Set Status" }, menu.Items.Select(i => i.Caption));
			Assert.True(Item(menu, "Start Service").Enabled);
			Item(menu, "Start Service").PerformClick();
			// Start Service opens the new service in a window, the last one shown.
			Window serviceWindow = app.ShowViewStrategy.Windows.Last();
			var service = (Service)serviceWindow.View.CurrentObject;
			Assert.Equal("Ada", service.Customer.FirstName);
			// The service's amount is taken from the appointment's quote of 150.
			Assert.Equal(150m, service.Amount);
			service.ServiceType = serviceWindow.View.ObjectSpace.GetObject(sleeve);
			// Dialogs answers any dialog that saving brings up.
			using(new Dialogs())
				serviceWindow.View.ObjectSpace.CommitChanges();
			IObjectSpace saved = app.CreateObjectSpace(typeof(Appointment));
			Assert.Equal(AppointmentServiceStatus.Started, saved.GetObject(ada).AppointmentServiceStatus);
			Assert.Equal("ink", saved.GetObject(ada).Services.Single().Employee.UserName);

			// Ada's appointment has its service now: a service group is no longer offered.
			menu = AppointmentMenu(window, ada);
			Assert.False(Item(menu, "Start Service Group").Enabled);
			var setStatus = (DevExpress.XtraScheduler.SchedulerPopupMenu)Item(menu, "Set Status");
			// The Set Status submenu checks the item whose Tag is the current status, which is
			// Started once the service exists.
			Assert.Equal(AppointmentServiceStatus.Started, setStatus.Items.Cast<DevExpress.XtraScheduler.SchedulerMenuItem>().Single(i => i.Checked).Tag);
			setStatus.Items.Single(i => (AppointmentServiceStatus)i.Tag == AppointmentServiceStatus.Late).PerformClick();
			// Clicking Late saves the status at once, as a new object space shows.
			Assert.Equal(AppointmentServiceStatus.Late, app.CreateObjectSpace(typeof(Appointment)).GetObject(ada).AppointmentServiceStatus);

			menu = AppointmentMenu(window, grace);
			// Reschedule sets the status to Rescheduled and commits a RescheduledAppointment that
			// points at the appointment.
			Item(menu, "Reschedule").PerformClick();
			Assert.Contains("added to the reschedule queue", app.ShowViewStrategy.Messages.Last().Message);
			saved = app.CreateObjectSpace(typeof(Appointment));
			Assert.Equal(AppointmentServiceStatus.Rescheduled, saved.GetObject(grace).AppointmentServiceStatus);
			Assert.Equal("Hopper", saved.GetObjects<RescheduledAppointment>().Single().Appointment.Customer.LastName);
			// Queued once only.
			var again = Assert.Throws<ZalnoRo.ExpressApp.Module.REV23DesktopInvalidOperationException>(() => Item(AppointmentMenu(window, grace), "Reschedule").PerformClick());
			// The second attempt throws with this message and adds no second queue entry.
			Assert.Equal("This appointment is already queued for reschedule.", again.Message);
			Assert.Single(app.CreateObjectSpace(typeof(Appointment)).GetObjects<RescheduledAppointment>());
		}

		[Fact]
		public void The_appointment_menu_starts_a_service_group_in_a_popup()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Employee artist = ServiceTests.NewArtist(os);
			ServiceTests.NewServiceType(os, "Touch-up", artist, 50m);
			Appointment appointment = NewAppointment(os, ServiceTests.NewCustomer(os, "Ada", "Lovelace", 30), artist, DateTime.Today.AddHours(10), 60);
			os.CommitChanges();
			WinWindow window = ShowScheduler(os);

			var menu = AppointmentMenu(window, appointment);
			Assert.True(Item(menu, "Start Service Group").Enabled);
			Item(menu, "Start Service Group").PerformClick();
			// The popup is the only window, since nothing else was opened.
			Window popup = app.ShowViewStrategy.Windows.Single();
			var group = (ServiceGroup)popup.View.CurrentObject;
			group.SignConsentForms = false;
			group.AddToInvoice = false;
			group.Services.Single().Quantity = 2;
			// The action belongs to the scheduler window; running it with the popup commits the
			// group and closes the popup.
			TheProgram.Action<PopupWindowShowAction>(window, "AppointmentServiceGroup").DoExecute(popup);
			// With AddToInvoice off no sale window opens, so no window is left.
			Assert.Empty(app.ShowViewStrategy.Windows);
			Appointment started = app.CreateObjectSpace(typeof(Appointment)).GetObject(appointment);
			Assert.Equal(AppointmentServiceStatus.Started, started.AppointmentServiceStatus);
			Assert.Equal(new[] { 2 }, started.Services.Select(s => (int)s.Quantity));
		}

		[Fact]
		public void The_scheduler_shows_an_appointment_with_its_customer_phone_quote_and_icons()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Employee artist = ServiceTests.NewArtist(os);
			Customer customer = ServiceTests.NewCustomer(os, "Ada", "Lovelace", 30);
			customer.MobilePhoneNumber = "555-0100";
			Appointment ada = NewAppointment(os, customer, artist, DateTime.Today.AddHours(10), 60);
			ada.QuotedAmount = 150m;
			ada.Description = "Koi";
			Appointment plain = NewAppointment(os, ServiceTests.NewCustomer(os, "Grace", "Hopper", 40), artist, DateTime.Today.AddHours(12), 60);
			os.CommitChanges();
			// Only the scheduler control is needed here; appointments are passed to it as wrappers
			// whose RowObject is the entity.
			DevExpress.XtraScheduler.SchedulerControl scheduler = ((SchedulerListEditor)((ListView)ShowScheduler(os).View).Editor).SchedulerControl;
			var shown = new DevExpress.XtraScheduler.Appointment { Subject = ada.Subject, RowObject = ada };

			// The display text has four lines: the customer's full name with the subject, the
			// mobile number, the quote in the current culture's currency format, and the
			// description.
			Assert.Equal(string.Join(Environment.NewLine, "Ada Lovelace Sleeve Ada", "Mobile: 555-0100", "Quoted Amount: " + 150m.ToString("c"), "Koi"), scheduler.GetAppointmentDisplayText(shown));
			// A scheduled appointment with nothing attached shows no icons.
			Assert.Empty(scheduler.GetAppointmentImages(new DevExpress.XtraScheduler.Appointment { RowObject = plain }));
			// Late status, an attached note and an SMS reminder each add an icon, in this order.
			// The changes stay uncommitted, since the wrapper reads the entity in memory.
			ada.AppointmentServiceStatus = AppointmentServiceStatus.Late;
			os.CreateObject<AppointmentNote>().Appointment = ada;
			ada.SendSmsReminder = true;
			Func<string, System.Drawing.Image> image = name => (System.Drawing.Image)DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo(name).Image;
			Assert.Equal(new[] { image("State_AppointmentServiceStatus_Late"), image("BO_Note"), image("BO_Phone") }, scheduler.GetAppointmentImages(shown).Select(i => i.Image));
		}

		[Fact]
		public void A_new_rescheduled_appointment_from_the_scheduler_menu_takes_the_selected_time_but_not_in_the_agenda()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Employee artist = ServiceTests.NewArtist(os);
			Appointment cancelled = NewAppointment(os, ServiceTests.NewCustomer(os, "Alan", "Turing", 40), artist, DateTime.Today.AddDays(-1).AddHours(15), 90);
			// A queued reschedule for yesterday's appointment is what the menu item offers to
			// place.
			os.CreateObject<RescheduledAppointment>().Appointment = cancelled;
			os.CommitChanges();
			WinWindow window = ShowScheduler(os);
			var editor = (SchedulerListEditor)((ListView)window.View).Editor;
			DateTime slot = DateTime.Today.AddDays(2).AddHours(11);
			// The selected interval, two days ahead at 11:00 for 90 minutes, is where the new
			// appointment must land.
			editor.SelectedInterval = new DevExpress.XtraScheduler.TimeInterval(slot, TimeSpan.FromMinutes(90));

			// The default menu is the one opened on empty scheduler time, not on an appointment.
			var menu = editor.SchedulerControl.ShowPopupMenu(DevExpress.XtraScheduler.SchedulerMenuItemId.DefaultMenu);
			using(var dialogs = new Dialogs((typeof(RescheduleAppointmentForm), f => Ui.Click(f, "Reschedule"))))
			{
				Item(menu, "New Rescheduled Appointment").PerformClick();
				// Exactly one window, the new appointment, must be open; otherwise the messages
				// explain why.
				Assert.True(app.ShowViewStrategy.Windows.Count == 1, Messages(dialogs));
			}
			var moved = (Appointment)app.ShowViewStrategy.Windows.Single().View.CurrentObject;
			Assert.Equal(slot, moved.StartOn);
			Assert.Equal(slot.AddMinutes(90), moved.EndOn);
			Assert.Equal("Turing", moved.Customer.LastName);

			// In the agenda view the same menu no longer offers the item.
			editor.SchedulerControl.ActiveViewType = DevExpress.XtraScheduler.SchedulerViewType.Agenda;
			Assert.DoesNotContain(editor.SchedulerControl.ShowPopupMenu(DevExpress.XtraScheduler.SchedulerMenuItemId.DefaultMenu).Items, i => i.Caption == "New Rescheduled Appointment");
		}

		/// <summary>Runs Find Opening from the given time and reschedules the first waiting appointment there; the opening found.</summary>
		string FindOpeningAndReschedule(WinWindow window, DateTime after, string confirm)
		{
			// found stays null unless the calculator form actually appeared.
			string found = null;
			using(var dialogs = new Dialogs(
				(typeof(FreeTimeCalculatorForm), f =>
				{
					// The calculator's handler searches from the given time with Start over and
					// records the result label before moving on.
					Ui.Field<DevExpress.XtraEditors.DateEdit>(f, "dateEditAfter").DateTime = after;
					Ui.Click(f, "Start over");
					found = Ui.Field<DevExpress.XtraEditors.LabelControl>(f, "labelResult").Text;
					// Clicked once this answer is done, so the next dialog gets its own answer.
					f.BeginInvoke(new Action(() => Ui.Click(f, "Reschedule")));
				}),
				(typeof(RescheduleAppointmentForm), f => Ui.Click(f, "Reschedule")),
				(typeof(Form), f => Ui.Click(f, confirm))))
			{
				TheProgram.Action<SimpleAction>(window, "FreeTimeCalculator").DoExecute();
				// A null result means the calculator never opened.
				Assert.True(found != null, Messages(dialogs));
			}
			return found;
		}

		[Fact]
		public void The_free_time_calculator_finds_an_opening_and_moves_a_waiting_appointment_there()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Employee artist = ServiceTests.NewArtist(os);
			DateTime day = DateTime.Today.AddDays(7);
			// A week ahead, the artist is booked 9:00-10:00 and 10:30-12:00.
			NewAppointment(os, ServiceTests.NewCustomer(os, "Ada", "Lovelace", 30), artist, day.AddHours(9), 60);
			NewAppointment(os, ServiceTests.NewCustomer(os, "Grace", "Hopper", 40), artist, day.AddHours(10).AddMinutes(30), 90);
			// Alan's appointment was cancelled and waits to be rescheduled.
			Appointment cancelled = NewAppointment(os, ServiceTests.NewCustomer(os, "Alan", "Turing", 40), artist, DateTime.Today.AddDays(-1).AddHours(15), 60);
			cancelled.Description = "Koi";
			var waiting = os.CreateObject<RescheduledAppointment>();
			waiting.Appointment = cancelled;
			os.CommitChanges();
			WinWindow window = ShowScheduler(os);

			string found = FindOpeningAndReschedule(window, day.AddHours(9), "Yes");
			// 60 minutes from 9:00: 10:00-10:30 is too short, so the first opening starts at 12:00.
			Assert.Contains(day.AddHours(12).ToString("g"), found);

			// The new appointment opens for the user to save; saving it drops the waiting entry.
			Window reschedule = app.ShowViewStrategy.Windows.Last();
			var moved = (Appointment)reschedule.View.CurrentObject;
			// The hour-long length and the description are carried over from the cancelled
			// appointment.
			Assert.Equal(day.AddHours(12), moved.StartOn);
			Assert.Equal(day.AddHours(13), moved.EndOn);
			Assert.Equal("Koi", moved.Description);
			// The deposit suggestion that a new appointment brings up is dismissed.
			using(new Dialogs())
				reschedule.View.ObjectSpace.CommitChanges();
			IObjectSpace saved = app.CreateObjectSpace(typeof(Appointment));
			// Committing the moved appointment removes the queue entry and adds a note saying
			// where it came from.
			Assert.Empty(saved.GetObjects<RescheduledAppointment>());
			Appointment savedMoved = saved.GetObjects<Appointment>().Single(a => a.StartOn == day.AddHours(12));
			Assert.Equal("Turing", savedMoved.Customer.LastName);
			Assert.Contains("Rescheduled from", savedMoved.Notes.Single().Text);
		}

		[Fact]
		public void Rescheduling_into_another_artists_column_asks_first()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Employee artist = ServiceTests.NewArtist(os);
			Employee other = os.CreateObject<Employee>();
			other.UserName = "needle";
			other.FirstName = "Nia";
			other.LastName = "Needle";
			Appointment cancelled = NewAppointment(os, ServiceTests.NewCustomer(os, "Alan", "Turing", 40), artist, DateTime.Today.AddHours(15), 60);
			os.CreateObject<RescheduledAppointment>().Appointment = cancelled;
			os.CommitChanges();
			WinWindow window = ShowScheduler(os);
			((SchedulerListEditor)((ListView)window.View).Editor).SelectedResource = new DevExpress.XtraScheduler.Resource { Id = other.Oid, Caption = "Nia" };

			// The selected resource is the other employee, so placing the appointment there asks
			// first. Answering No leaves no window open and keeps the queue entry.
			FindOpeningAndReschedule(window, DateTime.Today.AddDays(3).AddHours(9), "No");
			Assert.Empty(app.ShowViewStrategy.Windows);
			Assert.Single(app.CreateObjectSpace(typeof(Appointment)).GetObjects<RescheduledAppointment>());

			FindOpeningAndReschedule(window, DateTime.Today.AddDays(3).AddHours(9), "Yes");
			var moved = (Appointment)app.ShowViewStrategy.Windows.Single().View.CurrentObject;
			// Answering Yes assigns the new appointment to the selected employee only.
			Assert.Equal(new[] { "needle" }, moved.Employees.Select(e => e.UserName));
		}

		[Fact]
		public void Adding_holidays_is_offered_to_a_clerk_whose_role_may_create_appointments_in_every_calendar()
		{
			IObjectSpace roles = app.CreateObjectSpace(typeof(ZalnoRoRole));
			var role = roles.FindObject<ZalnoRoRole>(new DevExpress.Data.Filtering.BinaryOperator(nameof(ZalnoRoRole.Name), "Default"));
			// Seeing every calendar is not enough on its own to offer the action to the clerk, as
			// the first check shows.
			role.CanSeeAllUserCalendars = true;
			roles.CommitChanges();
			RibbonTests.LogOnClerk(program);
			var addHolidays = TheProgram.Action<SimpleAction>(ShowScheduler(app.CreateObjectSpace(typeof(Appointment))), "AddHolidaysToCalendar");
			Assert.False(addHolidays.Active);

			// Changing the role needs the default log-on, so the test logs back on as that user
			// before granting create permission on appointments.
			app.Logoff();
			program.LogOn();
			roles = app.CreateObjectSpace(typeof(ZalnoRoRole));
			roles.GetObject(role).AddTypePermission<Appointment>(DevExpress.ExpressApp.Security.SecurityOperations.Create, DevExpress.ExpressApp.Security.SecurityPermissionState.Allow);
			roles.CommitChanges();
			app.Logoff();
			program.LogOn("", "My Studio", "clerk");
			addHolidays = TheProgram.Action<SimpleAction>(ShowScheduler(app.CreateObjectSpace(typeof(Appointment))), "AddHolidaysToCalendar");
			// On failure, the message lists the Active keys that are false.
			Assert.True(addHolidays.Active, string.Join(",", addHolidays.Active.GetKeys().Where(k => !addHolidays.Active[k])));
		}

		[Fact]
		public void Holidays_of_the_chosen_countries_are_added_from_a_hol_file_as_all_day_appointments()
		{
			// Each section header names a country and its number of entries, followed by one
			// name,date line per holiday.
			File.WriteAllLines(holidays, new[]
			{
				"[Ireland] 2", "New Year's Day,2027/1/1", "Saint Patrick's Day,2027/3/17",
				"[Canada] 1", "Canada Day,2027/7/1",
				"[France] 1", "Fete Nationale,2027/14/7",
			});
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			WinWindow window = ShowScheduler(os);
			using(var dialogs = new Dialogs(
				(typeof(HolidaysForm), f =>
				{
					var countries = f.Controls.OfType<CheckedListBox>().Single();
					// Countries are offered in the order the file lists them.
					Assert.Equal(new[] { "Ireland", "Canada", "France" }, countries.Items.Cast<string>());
					// Only the first and third countries are chosen; the second is left out.
					countries.SetItemChecked(0, true);
					// France's line has its month and day swapped: it is skipped.
					countries.SetItemChecked(2, true);
					Ui.Click(f, "Add");
				}),
				(typeof(Form), f =>
				{
					// The file dialog: the user types the file's path and opens it.
					f.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<ComboBox>().First(c => c.Text == "Holidays.HOL").Text = holidays;
					Ui.Click(f, "Open");
				})))
			{
				TheProgram.Action<SimpleAction>(window, "AddHolidaysToCalendar").DoExecute();
				// A dialog whose text starts with "Add Holidays" must appear.
				Assert.True(dialogs.Texts.Any(t => t.StartsWith("Add Holidays")), Messages(dialogs));
			}
			// The appointments are read back from a fresh object space, ordered by start.
			var added = app.CreateObjectSpace(typeof(Appointment)).GetObjects<Appointment>().OrderBy(a => a.StartOn).ToList();
			// Only the first country's two holidays were added: the second country was not chosen
			// and the third's entry was skipped.
			Assert.Equal(new[] { "New Year's Day", "Saint Patrick's Day" }, added.Select(a => a.Subject));
			// Each holiday is an all-day appointment exactly one day long.
			Assert.All(added, a => Assert.True(a.AllDay && a.EndOn == a.StartOn.AddDays(1)));
			Assert.Equal(new DateTime(2027, 3, 17), added[1].StartOn);
		}
	}
}
