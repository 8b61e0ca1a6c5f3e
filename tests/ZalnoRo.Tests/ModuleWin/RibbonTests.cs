/*
 * Drives the main window of the running Windows application through its ribbon and navigation
 * actions, and checks what they change. Each test builds its own TheProgram, reaches its
 * application through app, and disposes it afterwards. LogOnClerk is shared with the scheduler
 * tests. It commits a new employee who has only the Default role at the current studio, then logs
 * off and back on as that employee, so a test can check what a non-administrator is offered.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraEditors;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.ExpressApp.Module.Win.Model;
using ZalnoRo.ExpressApp.Module.Win.WindowControllers;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;
using Settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>The main window's jobs: device options, erasing the change history, touch mode and the navigation counters.</summary>
	[Collection("XafApplication")]
	public class RibbonTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets a fresh program. The
		/// collection attribute keeps tests that share the application from running in parallel.
		/// </summary>
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }

		public void Dispose() { program.Dispose(); }

		/// <summary>Logs on, in place of the Administrator, a new employee who has only the studio's Default role.</summary>
		internal static void LogOnClerk(TheProgram program)
		{
			XafApplication app = program.App;
			IObjectSpace os = app.CreateObjectSpace(typeof(Employee));
			var clerk = os.CreateObject<Employee>();
			clerk.UserName = "clerk";
			clerk.FirstName = "Front";
			clerk.LastName = "Desk";
			var link = os.CreateObject<LocationEmployee>();
			link.Employee = clerk;
			// Roles are held on the employee's link to a studio, here the current one, so the
			// Default role applies at that studio.
			link.Location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			link.Roles.Add(os.FindObject<ZalnoRoRole>(new BinaryOperator(nameof(ZalnoRoRole.Name), "Default")));
			os.CommitChanges();
			// The employee is committed first, so the user exists when the next log-on looks it
			// up.
			app.Logoff();
			program.LogOn("", "My Studio", "clerk");
		}

		[Fact]
		public void Device_options_are_saved_on_OK_and_discarded_on_cancel()
		{
			Window main = app.ShowMainWindow();
			Settings settings = Settings.Default;
			string before = settings.DefaultInvoicePrinterName;
			try
			{
				// The options dialog runs twice: the first pass sets a printer and presses OK, the
				// second sets another and presses Cancel. The handler edits the Settings object
				// shown in the form's property grid.
				foreach(var (printer, button) in new[] { ("Front Desk Printer", "OK"), ("Back Office Printer", "Cancel") })
					using(new Dialogs((typeof(GlobalOptionsForm), f =>
					{
						((Settings)Ui.Field<PropertyGrid>(f, "propertyGridSettings").SelectedObject).DefaultInvoicePrinterName = printer;
						Ui.Click(f, button);
					})))
						TheProgram.Action<SimpleAction>(main, "GlobalOptions").DoExecute();

				Assert.Equal("Front Desk Printer", settings.DefaultInvoicePrinterName);
				// Reload rereads the stored settings, so the second check proves the OK value was
				// saved, not only held in memory, and that Cancel left it untouched.
				settings.Reload();
				Assert.Equal("Front Desk Printer", settings.DefaultInvoicePrinterName);
			}
			finally
			{
				// The earlier printer is restored and saved, since these settings persist beyond
				// the test.
				settings.DefaultInvoicePrinterName = before;
				settings.Save();
			}
		}

		[Fact]
		public void Erasing_the_change_history_needs_SQL_Server_and_is_offered_to_administrators_only()
		{
			Window main = app.ShowMainWindow();
			var erase = TheProgram.Action<PopupWindowShowAction>(main, "EraseAuditTrail");
			Window popup = erase.ShowPopupWindow();
			var eraser = (AuditTrailEraser)popup.View.CurrentObject;
			// The eraser's cut-off starts one year before today.
			Assert.Equal(DateTime.Today.AddYears(-1), eraser.DateTime);
			eraser.DateTime = new DateTime(2020, 3, 10);
			// The raw T-SQL batch goes straight to the database, which must be SQL Server.
			var refused = Assert.Throws<NotSupportedException>(() => erase.DoExecute(popup));
			Assert.Contains("needs Microsoft SQL Server: update [AuditDataItemPersistent] set GCRecord = 1 where ModifiedOn < '2020-03-10'", refused.Message);

			// For a Default-role user the action is hidden entirely, not refused when run.
			LogOnClerk(program);
			Assert.False(TheProgram.Action<PopupWindowShowAction>(app.ShowMainWindow(), "EraseAuditTrail").Active);
		}

		[Fact]
		public void Yes_no_fields_show_the_Yes_No_toggle_in_touch_mode_and_a_check_box_otherwise()
		{
			var options = ((IModelOptionsZalnoRoWinModule)app.Model.Options).ZalnoRoWinModule;
			foreach(bool touch in new[] { true, false })
			{
				// The mode is set before each pass's view is created, so each pass gets an editor
				// built for that mode; a new object space each pass keeps the passes apart.
				options.EnableTouchMode = touch;
				IObjectSpace os = app.CreateObjectSpace(typeof(Location));
				var studio = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
				// The field is set to true so that both the toggle and the check box have an on
				// state to show.
				studio.UseDepositSuggestions = true;
				Window window = program.Show(app.CreateDetailView(os, studio, true));
				var editor = window.View.GetItems<ZalnoRo.ExpressApp.Module.Win.Editors.ZalnoRoBooleanPropertyEditor>().Single(e => e.PropertyName == nameof(Location.UseDepositSuggestions));
				// The caption appears beside the toggle only in touch mode.
				Assert.Equal(touch, editor.IsCaptionVisible);
				if(touch)
					Assert.Equal("Yes", Assert.IsType<ToggleSwitch>(editor.Control).Text);
				else
					Assert.True(Assert.IsType<CheckEdit>(editor.Control).Checked);
			}
		}

		[Fact]
		public void Navigation_shows_the_unread_counts_and_keeps_them_current_while_a_counted_list_is_shown()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(SystemMessage));
			var other = os.CreateObject<Location>();
			other.Name = "Second Studio";
			var here = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			// Four messages are made: unread here, unread with no studio, unread at the other
			// studio, and read here. The counter below shows 2, so only the first two are counted.
			foreach(var (location, read) in new[] { (here, false), ((Location)null, false), (other, false), (here, true) })
			{
				var message = os.CreateObject<SystemMessage>();
				message.Location = location;
				message.IsRead = read;
			}
			os.CreateObject<NewsFeed>().Title = "New inks";
			os.CommitChanges();

			Window main = app.ShowMainWindow();
			var navigation = main.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
			Assert.Equal("System Messages (2)", navigation.FindItemByIdPath("Default/SystemMessage_ListView").Caption);
			Assert.Equal("News (1)", navigation.FindItemByIdPath("Default/NewsFeed_ListView").Caption);

			// With the message list shown, a newly committed unread message for this studio must
			// raise the counter from 2 to 3 without reopening anything. WaitFor keeps checking
			// until that happens or its limit runs out.
			main.SetView(app.CreateListView(os, typeof(SystemMessage), true));
			os.CreateObject<SystemMessage>().Location = here;
			os.CommitChanges();
			using(var dialogs = new Dialogs())
				Assert.True(dialogs.WaitFor(() => navigation.FindItemByIdPath("Default/SystemMessage_ListView").Caption == "System Messages (3)", 5000));
		}
	}
}
