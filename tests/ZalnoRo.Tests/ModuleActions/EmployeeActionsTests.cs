/*
 * Tests the employee actions and the time clock. Actions run on views shown in a nested frame over
 * a dashboard item, the way employee lists and panes sit inside other views. Adding service types
 * runs twice over two artists and two types, and the repeat must update the same four links
 * instead of adding more. Adding roles fills the artist's roles at the current studio. Time
 * entries are checked for priced hours, for TimeClockService's list of clocked-in tip sharers, and
 * for refusing a clock-out before the clock-in.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Services;

namespace ZalnoRo.Tests.ModuleActions
{
	public class EmployeeActionsTests : ActionTestsBase
	{
		/// <summary>Shows the view nested, as the employee lists and panes inside other views are.</summary>
		Frame ShowNested(View view)
		{
			// As a dashboard item shows it.
			var frame = new NestedFrame(App, TemplateContext.NestedFrame, new DashboardViewItem(view.Id, view), App.CreateControllers(false));
			frame.SetView(view);
			return frame;
		}

		[Fact]
		public void Add_service_types_gives_each_selected_artist_the_chosen_service_types_with_their_commission_once()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Employee));
			Employee ink = NewArtist(os, "ink"), needle = NewArtist(os, "needle");
			os.CommitChanges();
			ListView employees = App.CreateListView(os, typeof(Employee), false);
			Frame frame = ShowNested(employees);
			employees.Select(ink, needle);
			var add = Action<PopupWindowShowAction>(frame, "AddEmployeesToServiceTypes");

			// Two runs with different licence numbers and percents; the second run's values must
			// replace the first's.
			for(int run = 1; run <= 2; run++)
			{
				Window popup = add.ShowPopupWindow();
				var batch = (EmployeeServiceTypeBatch)popup.View.CurrentObject;
				batch.LicenseNumber = "L-" + run;
				batch.CommissionType = ServiceTypeCommissionType.Percent;
				// 51 on the first run, 52 on the second.
				batch.CommissionPercent = 50m + run;
				ListView types = ((DetailView)popup.View).GetItems<ListPropertyEditor>().Single(i => i.PropertyName == "ServiceTypes").ListView;
				// The first two service types offered, so 2 artists × 2 types = 4 links.
				types.Select(batch.ServiceTypes.Take(2).ToArray());
				add.DoExecute(popup);
			}
			IObjectSpace saved = App.CreateObjectSpace(typeof(EmployeeServiceType));
			// Still 4 after two runs, because the second run updated the existing rows.
			Assert.Equal(4, saved.GetObjects<EmployeeServiceType>().Count);
			// L-2 and 52 are the second run's values.
			Assert.All(saved.GetObjects<EmployeeServiceType>(), t => Assert.Equal("L-2", t.LicenseNumber));
			Assert.All(saved.GetObjects<LocationEmployeeServiceType>(), t => Assert.Equal(52m, t.CommissionPercent));
			Assert.Equal(4, saved.GetObjects<LocationEmployeeServiceType>().Count);

			// The built-in Administrator takes no service types.
			employees.Select(os.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), "Administrator")));
			// Selecting the built-in Administrator deactivates the action.
			Assert.False(add.Active);
		}

		[Fact]
		public void Add_roles_gives_the_artist_the_chosen_roles_at_this_studio()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Employee));
			Employee ink = NewArtist(os, "ink");
			os.CommitChanges();
			Frame frame = ShowNested(App.CreateDetailView(os, "Employee_DetailView", false, ink));
			var addRoles = Action<PopupWindowShowAction>(frame, "AssignRolesToEmployee");

			Window popup = addRoles.ShowPopupWindow();
			var roles = (ListView)popup.View;
			// Every listed role except Administrator; the assertion below expects Default and
			// Inventory Manager.
			roles.Select(roles.CollectionSource.List.Cast<ZalnoRoRole>().Where(r => r.Name != "Administrator").ToArray());
			addRoles.DoExecute(popup);
			// The roles are only added in os; nothing is saved until the commit below.
			Assert.True(os.IsModified);
			os.CommitChanges();
			Assert.Equal(new[] { "Default", "Inventory Manager" }, App.CreateObjectSpace(typeof(Employee)).GetObject(ink).LocationContext.Roles.Select(r => r.Name).OrderBy(n => n));

			frame.SetView(App.CreateDetailView(os, "Employee_DetailView", false, os.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), "Administrator"))));
			// Showing the Administrator in the same frame switches the action off.
			Assert.False(addRoles.Active);
		}

		[Fact]
		public void Time_entries_price_the_hours_worked_and_clocked_in_tip_sharers_are_found()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(EmployeeTimeEntry));
			Employee ink = NewArtist(os, "ink"), needle = NewArtist(os, "needle"), flash = NewArtist(os, "flash");
			os.CommitChanges();
			foreach(Employee e in new[] { ink, needle, flash })
			{
				e.LocationContext.HourlyRate = 20m;
				e.LocationContext.UseTimeEntry = true;
				// flash is paid by the hour but does not share tips, so it must never appear in
				// the tip-share list.
				e.LocationContext.AllowTipShare = e != flash;
			}
			os.CommitChanges();
			// Clock-out is always at half past the given hour, so 9 to 17 gives 8.5 hours; space
			// lets the last check build an entry in its own object space.
			EmployeeTimeEntry Clock(Employee employee, int fromHour, int? toHour, IObjectSpace space = null)
			{
				var entry = (space ?? os).CreateObject<EmployeeTimeEntry>();
				entry.Employee = (space ?? os).GetObject(employee);
				entry.ClockInDateTime = DateTime.Today.AddHours(fromHour);
				if(toHour != null) entry.ClockOutDateTime = DateTime.Today.AddHours(toHour.Value).AddMinutes(30);
				return entry;
			}
			EmployeeTimeEntry day = Clock(ink, 9, 17);
			// 8.5 hours × the hourly rate of 20 = 170.
			Assert.Equal((8.5d, 170m), (day.TotalHours, day.TotalAmount));
			// Entries with no clock-out are still open: ink, needle and flash are all clocked in
			// now.
			Clock(ink, 18, null);
			Clock(needle, 10, null);
			Clock(flash, 10, null);
			os.CommitChanges();

			var studio = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			var service = new TimeClockService(App, App.CreateObjectSpace(typeof(EmployeeTimeEntry)));
			// flash is clocked in but left out, because it does not share tips.
			Assert.Equal(new[] { "ink", "needle" }, service.GetClockedInTipShareUsers(studio).Select(e => e.UserName).OrderBy(n => n));
			// Passing ink leaves ink out of the result.
			Assert.Equal(new[] { "needle" }, service.GetClockedInTipShareUsers(studio, ink).Select(e => e.UserName));

			// A clock-out before the clock-in is not saved.
			IObjectSpace edit = App.CreateObjectSpace(typeof(EmployeeTimeEntry));
			// In at 9:00 and out at 8:30, in a separate object space so the failing commit does
			// not affect os.
			ShowDetail(edit, Clock(needle, 9, 8, edit));
			Assert.Throws<ValidationException>(() => edit.CommitChanges());
		}
	}
}
