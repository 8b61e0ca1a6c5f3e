using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZalnoRo.Tests.ModuleWin
{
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
		readonly List<Form> answered = new List<Form>();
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
				// A dialog its answer left open is cancelled a tick later, once the work the answer
				// posted has run, and only while no dialog of its own is open above it.
				foreach(Form form in answered.Where(f => Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Modal) == f).ToList())
				{
					answered.Remove(form);
					if(form.Visible && form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
				}
				answered.RemoveAll(f => f.IsDisposed || !f.Visible);
				foreach(Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !seen.Contains(f)).ToList())
				{
					seen.Add(form);
					Texts.Add(form.Text + ": " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
					var answer = answers.FirstOrDefault(a => a.type.IsInstanceOfType(form)).answer;
					try { answer?.Invoke(form); }
					catch(Exception ex) { Texts.Add(ex.ToString()); }
					answered.Add(form);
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
