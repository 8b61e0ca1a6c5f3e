using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using View = DevExpress.ExpressApp.View;
using ZalnoRo.ExpressApp.Module.Win;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// The application as the Windows program sets it up: the Windows module (with the modules it
	/// requires) over a new database, updated by the modules' updaters, the Administrator logged
	/// on at the studio; views are shown in windows with every controller, their control on a form.
	/// </summary>
	sealed class WinTestApplication : XafApplication
	{
		readonly string file = Path.Combine(Path.GetTempPath(), "xaf-win-" + Guid.NewGuid().ToString("N") + ".xml");
		readonly Form form = new Form();

		public WinTestApplication()
		{
			ApplicationName = "ZalnoRo.Tests";
			ConnectionString = "XpoProvider=InMemoryDataStore;Data Source=" + file;
			DatabaseUpdateMode = DatabaseUpdateMode.UpdateDatabaseAlways;
			Modules.Add(new ExpressAppWindowsFormsModule());
			Setup();
			CheckCompatibility();
			ModuleJobTests.LogOn(this);
		}

		/// <summary>Shows the view in a window with all controllers; the view's control sits on a form.</summary>
		public Window Show(View view)
		{
			var panel = new Panel();
			form.Controls.Add(panel);
			view.Control = panel;
			Window window = CreateWindow(TemplateContext.View, null, false);
			window.SetView(view);
			return window;
		}

		/// <summary>Shows the list of a detail view's collection in a nested frame, its control in the frame's template on the form.</summary>
		public NestedFrame ShowNested(DevExpress.ExpressApp.Editors.ListPropertyEditor editor)
		{
			View view = editor.ListView;
			NestedFrame frame = CreateNestedFrame(editor, TemplateContext.NestedFrame);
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

		protected override void Dispose(bool disposing)
		{
			Logoff();
			SecuritySystem.SetInstance(null);
			form.Dispose();
			base.Dispose(disposing);
			if(File.Exists(file)) File.Delete(file);
		}
	}
}
