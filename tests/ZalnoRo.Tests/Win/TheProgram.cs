using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.AuditTrail;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl.AuditTrail;
using DevExpress.Persistent.BaseImpl.AuditTrail.Services;
using DevExpress.Xpo;
using Xunit;
using View = DevExpress.ExpressApp.View;
using ListView = DevExpress.ExpressApp.ListView;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Win;

namespace ZalnoRo.Tests.Win
{
	// The XAF host, the security system, the licence context and the card terminal addresses are
	// process-wide, as in the program: these tests run apart from every other collection.
	[CollectionDefinition("XafApplication", DisableParallelization = true)]
	public class XafApplicationCollection { }

	/// <summary>
	/// The program as Program.Main joins it, behind the licence gate: the program's process-wide
	/// settings, the licence context of a licensed one-studio workstation (no key is made; the gate
	/// itself is ProgramTests'), its application class over a new database set up by its updater
	/// (as the setup wizard does), and the user logged on at the studio through the program's logon
	/// parameters, its main window open. Views are shown in windows with every controller, their control on a form.
	/// </summary>
	sealed class TheProgram : IDisposable
	{
		readonly string store = Path.Combine(Path.GetTempPath(), "zalnoro-program-" + Guid.NewGuid().ToString("N") + ".xml");
		readonly Form form = new Form();
		public readonly ExpressAppWindowsFormsApplication App;

		public TheProgram(bool logOn = true)
		{
			// As Program.Main sets them before the application is made.
			FrameworkSettings.DefaultSettingsCompatibilityMode = FrameworkSettingsCompatibilityMode.v21_1;
			PasswordCryptographer.SupportLegacySha512 = true;
			DevExpress.XtraReports.Configuration.Settings.Default.AllowCodeDomLayoutDeserialization = false;
			DevExpress.XtraReports.Security.ScriptPermissionManager.GlobalInstance = new DevExpress.XtraReports.Security.ScriptPermissionManager(DevExpress.XtraReports.Security.ExecutionMode.Unrestricted);
			SecurityAdapterHelper.Enable(DevExpress.ExpressApp.Security.Adapters.ReloadPermissionStrategy.Always, null);
			XpoDefault.TrackPropertiesModifications = true;
			EditModelPermission.AlwaysGranted = false;
			((AuditTrailServiceBase)AuditTrailService.Instance).ObjectAuditingMode = ObjectAuditingMode.Full;
			ObjectAccessComparerBase.SetCurrentComparer(new ObjectAccessComparer(ObjectAccessCompareMode.Default));
			// What LicenseManager sets from an active licence without extra studios.
			REV23LicenseContext license = REV23LicenseContext.Instance;
			license.ForceReadOnly = false;
			license.IsTrial = false;
			license.RequiresValidation = false;
			license.LocationCount = 1;
			license.ValidationActive = true;
			license.Active = true;

			App = new ExpressAppWindowsFormsApplication { ConnectionString = "Data Source=(local);AttachDbFilename=" + store };
			App.Setup();
			App.CreateDatabaseUpdater().Update();
			if(logOn) LogOn();
		}

		/// <summary>Logs the employee on at the studio, as the logon window's user fills it in; the main window opens for the user.</summary>
		public void LogOn(string password = "", string locationName = "My Studio", string userName = "Administrator")
		{
			var parameters = (ZalnoRoLogonParameters)((SecurityStrategyBase)App.Security).Authentication.LogonParameters;
			IObjectSpace os = App.CreateObjectSpace(typeof(Location));
			parameters.ObjectSpace = os;
			parameters.Location = os.FindObject<Location>(new BinaryOperator(nameof(Location.Name), locationName));
			parameters.Employee = os.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), userName));
			parameters.Password = password;
			App.Logon(parameters);
			// As Start does, the main window opens only for a user still logged on after the logon handlers.
			if(SecuritySystem.IsAuthenticated) App.ShowMainWindow();
		}

		/// <summary>Shows the view in a window with all the application's controllers; its control sits on a form.</summary>
		public Window Show(View view)
		{
			var panel = new Panel();
			form.Controls.Add(panel);
			view.Control = panel;
			Window window = App.CreateWindow(TemplateContext.View, null, false);
			window.SetView(view);
			return window;
		}

		/// <summary>Shows a root list view of T with the given objects selected.</summary>
		public Window ShowList<T>(IObjectSpace os, params object[] selected)
		{
			ListView view = App.CreateListView(os, typeof(T), true);
			Window window = Show(view);
			view.Select(selected);
			return window;
		}

		public Window ShowDetail(IObjectSpace os, object obj) { return Show(App.CreateDetailView(os, obj, true)); }

		/// <summary>Shows the list of a detail view's collection in a nested frame, its control in the frame's template on the form.</summary>
		public NestedFrame ShowNested(ListPropertyEditor editor)
		{
			View view = editor.ListView;
			NestedFrame frame = App.CreateNestedFrame(editor, TemplateContext.NestedFrame);
			var template = (Control)frame.Template;
			form.Controls.Add(template);
			var panel = new Panel();
			template.Controls.Add(panel);
			view.Control = panel;
			frame.SetView(view);
			return frame;
		}

		public static T Action<T>(Frame frame, string id) where T : ActionBase
		{
			return (T)frame.Controllers.SelectMany(c => c.Actions).Single(a => a.Id == id);
		}

		/// <summary>The view that the last executed action opened in a new window.</summary>
		public View Shown { get { return App.ShowViewStrategy.Windows.Last().View; } }

		/// <summary>Clicks OK in the dialog that the last executed action opened.</summary>
		public void Accept() { Action<SimpleAction>(App.ShowViewStrategy.Windows.Last(), "DialogOK").DoExecute(); }

		/// <summary>Closes the program: its user logged off, no security system left, the licence context as a new process has it.</summary>
		public void Dispose()
		{
			App.Dispose();
			SecuritySystem.SetInstance(null);
			form.Dispose();
			REV23LicenseContext.Instance.Active = false;
			REV23LicenseContext.Instance.LocationCount = 0;
			if(File.Exists(store)) File.Delete(store);
		}
	}
}
