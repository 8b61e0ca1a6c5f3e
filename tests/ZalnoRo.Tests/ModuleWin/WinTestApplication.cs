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
	// The XAF host, the security system and the card terminal addresses are process-wide, as in
	// the program: these tests run apart from every other collection.
	[CollectionDefinition("XafApplication", DisableParallelization = true)]
	public class XafApplicationCollection { }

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

	/// <summary>
	/// Answers the modal dialogs that open while in use, each through the handler of its form type.
	/// Meanwhile the thread is a UI thread, as in the program: awaits in actions resume on its
	/// message loop.
	/// </summary>
	sealed class Dialogs : IDisposable
	{
		readonly System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
		readonly UiThreadContext context = new UiThreadContext();
		readonly List<Form> seen = new List<Form>();
		public readonly List<string> Texts = new List<string>();

		public Dialogs(params (Type type, Action<Form> answer)[] answers)
		{
			// Mono's own Windows Forms context would post to the thread that first used it.
			WindowsFormsSynchronizationContext.AutoInstall = false;
			System.Threading.SynchronizationContext.SetSynchronizationContext(context);
			seen.AddRange(Application.OpenForms.Cast<Form>());
			timer.Tick += (s, e) =>
			{
				context.Drain();
				foreach(Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !seen.Contains(f)).ToList())
				{
					seen.Add(form);
					Texts.Add(form.Text + ": " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
					var answer = answers.FirstOrDefault(a => a.type.IsInstanceOfType(form)).answer;
					try { answer?.Invoke(form); }
					catch(Exception ex) { Texts.Add(ex.ToString()); }
					if(form.Visible && form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
				}
			};
			timer.Start();
		}

		/// <summary>Keeps posted work until the thread runs it (in WaitFor and between dialogs).</summary>
		sealed class UiThreadContext : System.Threading.SynchronizationContext
		{
			readonly System.Collections.Concurrent.ConcurrentQueue<(System.Threading.SendOrPostCallback, object)> queue = new System.Collections.Concurrent.ConcurrentQueue<(System.Threading.SendOrPostCallback, object)>();
			public override void Post(System.Threading.SendOrPostCallback d, object state) { queue.Enqueue((d, state)); }
			public override void Send(System.Threading.SendOrPostCallback d, object state) { d(state); }
			public override System.Threading.SynchronizationContext CreateCopy() { return this; }
			public void Drain() { while(queue.TryDequeue(out var work)) work.Item1(work.Item2); }
		}

		/// <summary>Runs the thread's posted work and messages until the condition holds or the time is up.</summary>
		public bool WaitFor(Func<bool> condition, int milliseconds = 60000)
		{
			var watch = System.Diagnostics.Stopwatch.StartNew();
			while(!condition() && watch.ElapsedMilliseconds < milliseconds)
			{
				context.Drain();
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return condition();
		}

		public void Dispose()
		{
			timer.Dispose();
			WindowsFormsSynchronizationContext.AutoInstall = true;
			System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
		}
	}
}
