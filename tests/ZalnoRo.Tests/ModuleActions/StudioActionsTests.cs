/*
 * Checks studio-wide behaviour beyond single actions: follow-up tasks from finished services, the
 * navigation items left active by the licence and the studio settings, the logon lists, schedule
 * work days, and the per-employee service filter. CompletedService builds a 100 service for the
 * named artist ending at 14:00 today and leaves the commit to its caller.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleActions
{
	// Tasks, navigation and what each employee sees.
	public class StudioActionsTests : ActionTestsBase
	{
		Service CompletedService(IObjectSpace os, string artist, Customer customer)
		{
			Service service = NewService(os, customer, Artist(os, artist), 100m);
			service.EndOn = DateTime.Today.AddHours(14);
			return service;
		}

		[Fact]
		public void A_finished_service_leaves_a_follow_up_task_that_opens_the_service()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(ZalnoRoTask));
			ServiceType tattoo = os.GetObjects<ServiceType>().First();
			// Follow-up is switched on for the first service type with 14 days, and the asserts
			// expect a task due 14 days from today with the customer's name in its subject.
			tattoo.LocationContext.CreateFollowUpTask = true;
			tattoo.LocationContext.FollowUpDays = 14;
			Service sleeve = CompletedService(os, "ink", NewCustomer(os, "Ada", "Lovelace"));
			CompletedService(os, "ink", NewCustomer(os, "Alan", "Turing"));
			// A plain task with no linked record, used below to show that OpenTaskObject is
			// disabled.
			var chore = os.CreateObject<ZalnoRoTask>();
			chore.Subject = "Sweep the floor";
			os.CommitChanges();
			ZalnoRoTask followUp = sleeve.FollowUpTask;
			Assert.Equal(DateTime.Today.AddDays(14), followUp.DueDate);
			Assert.StartsWith("Customer Follow Up - Ada Lovelace", followUp.Subject);
			Window window = ShowList<ZalnoRoTask>(os, followUp);
			var open = Action<SimpleAction>(window, "OpenTaskObject");

			open.DoExecute();
			Assert.Equal(sleeve.Oid, ((Service)Shown.CurrentObject).Oid);
			// A task of its own has no record to open.
			((ListView)window.View).Select(chore);
			Assert.False(open.Enabled);
		}

		[Fact]
		public void Navigation_hides_what_the_licence_and_the_studio_settings_leave_out()
		{
			// Finds a navigation item by id across all groups; Single fails if it is absent.
			ChoiceActionItem Item(ShowNavigationItemController nav, string id) { return nav.ShowNavigationItemAction.Items.SelectMany(g => g.Items).Single(i => i.Id == id); }
			Window main = App.ShowMainWindow();
			var nav = main.GetController<ShowNavigationItemController>();
			Assert.IsType<MyShowNavigationItemController>(nav);
			// One studio is all an unlicensed program may list.
			Assert.False(Item(nav, "Location_ListView").Active);
			Assert.False(Item(nav, "BatchSettlement_ListView").Active);
			Assert.True(Item(nav, "InventoryItem_ListView").Active);

			IObjectSpace os = App.CreateObjectSpace(typeof(Location));
			var studio = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			// Each setting is committed and a new main window shown, so the queue item's state is
			// read from navigation built after the change.
			foreach(bool queue in new[] { true, false })
			{
				studio.EnableServiceQueue = queue;
				os.CommitChanges();
				nav = App.ShowMainWindow().GetController<ShowNavigationItemController>();
				Assert.Equal(queue, Item(nav, "ServiceQueueItem_ListView").Active.ResultValue);
			}

			// The studio's own item opens the current studio in a window of its own.
			nav.ShowNavigationItemAction.DoExecute(new ChoiceActionItem("MyStudio_DetailView", "My Studio", null));
			Assert.Equal(studio.Oid, ((Location)Shown.CurrentObject).Oid);
			// Running a list's navigation item puts that list in the main window.
			nav.ShowNavigationItemAction.DoExecute(Item(nav, "InventoryItem_ListView"));
			Assert.Equal(typeof(InventoryItem), ((ListView)App.MainWindow.View).ObjectTypeInfo.Type);
		}

		[Fact]
		public void Logon_lists_no_users_while_no_studio_is_chosen()
		{
			var logon = new ZalnoRoLogonParameters { ObjectSpace = App.CreateObjectSpace(typeof(Location)) };
			// With the one location chosen, the administrator can be picked; clearing the location
			// empties the employee list and drops the chosen employee.
			logon.Location = logon.AvailableLocations.Single();
			logon.Employee = logon.AvailableEmployees.Cast<Employee>().Single(e => e.UserName == "Administrator");
			logon.Location = null;
			Assert.Empty(logon.AvailableEmployees);
			Assert.Null(logon.Employee);
		}

		[Fact]
		public void An_artist_in_a_rotation_without_weeks_yet_has_every_day_as_a_work_day()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Employee));
			Employee ink = NewArtist(os, "ink");
			os.CommitChanges();
			ink.LocationContext.ScheduleGroup = os.CreateObject<ScheduleGroup>();
			Assert.True(ZalnoRo.ExpressApp.Module.Helpers.SchedulerHelper.IsDateTimeLocationEmployeeWorkDay(ink.LocationContext, DateTime.Today));
		}

		[Fact]
		public void Employees_without_the_see_all_right_list_only_their_own_services()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Service));
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			CompletedService(os, "ink", ada);
			CompletedService(os, "ink", ada);
			CompletedService(os, "needle", ada);
			os.CommitChanges();
			// Each count opens a new list in a new object space, so it reflects whichever user is
			// logged on.
			int Listed() { return ((ListView)ShowList<Service>(App.CreateObjectSpace(typeof(Service))).View).CollectionSource.List.Count; }
			Assert.Equal(3, Listed());

			// Logged on as ink, the list shows only ink's two services.
			App.Logoff();
			Program.LogOn(userName: "ink");
			Assert.Equal(2, Listed());
			// Lists of other kinds are not filtered.
			Assert.Single(((ListView)ShowList<Customer>(App.CreateObjectSpace(typeof(Customer))).View).CollectionSource.List);
		}
	}
}
