using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Answers the modal dialogs that open while in use, each through the handler of its form type,
	/// and records their text (the caption, a message box's message, the controls' text). Meanwhile
	/// the thread is a UI thread, as in the program: awaits in actions resume on its message loop.
	/// The answers run from the message loop, so an answer or the work it resumes may open a dialog
	/// of its own; a dialog that code opens on another thread (a call run to completion on the pool)
	/// is answered on that thread. An answer that throws fails the test, at WaitFor or at the end.
	/// </summary>
	sealed class Dialogs : IDisposable
	{
		readonly System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
		readonly System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
		readonly System.Threading.Timer others;
		readonly Control loop = new Control();
		readonly UiThreadContext context = new UiThreadContext();
		readonly (Type type, Action<Form> answer)[] answers;
		readonly object gate = new object();
		readonly List<Form> seen = new List<Form>();
		readonly List<Form> probed = new List<Form>();
		readonly List<Form> answered = new List<Form>();
		bool scheduled, disposed, thrown;
		Exception failure;
		public readonly List<string> Texts = new List<string>();

		public Dialogs(params (Type type, Action<Form> answer)[] answers)
		{
			this.answers = answers;
			// Mono's own Windows Forms context would post to the thread that first used it.
			WindowsFormsSynchronizationContext.AutoInstall = false;
			System.Threading.SynchronizationContext.SetSynchronizationContext(context);
			seen.AddRange(Application.OpenForms.Cast<Form>());
			probed.AddRange(seen);
			loop.CreateControl();
			// A tick only schedules the check: Mono raises no tick while one runs, so a dialog opened
			// in it would never be answered.
			timer.Tick += (s, e) =>
			{
				if(scheduled || disposed) return;
				scheduled = true;
				loop.BeginInvoke(new Action(Check));
			};
			timer.Start();
			others = new System.Threading.Timer(_ => ProbeOtherThreads(), null, 100, 100);
		}

		/// <summary>On this thread: runs the posted work, cancels the dialogs their answers left open, answers the new ones.</summary>
		void Check()
		{
			scheduled = false;
			if(disposed) return;
			context.Drain();
			// A dialog its answer left open is cancelled a tick later, once the work the answer
			// posted has run, and only while no dialog of its own is open above it.
			foreach(Form form in answered.Where(f => Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Modal) == f).ToList())
			{
				if(!answered.Remove(form)) continue;
				if(form.Visible && form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
			}
			answered.RemoveAll(f => f.IsDisposed || !f.Visible);
			foreach(Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired).ToList())
				if(Answer(form)) answered.Add(form);
		}

		/// <summary>Records and answers a dialog not seen before, on its own thread; false when it was seen.</summary>
		bool Answer(Form form)
		{
			lock(gate)
			{
				if(disposed || seen.Contains(form)) return false;
				seen.Add(form);
				var message = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form) as string;
				Texts.Add(form.Text + ": " + string.Join(" ", new[] { message }.Where(m => m != null).Concat(All(form).Select(c => c.Text))));
			}
			var answer = answers.FirstOrDefault(a => a.type.IsInstanceOfType(form)).answer;
			try { answer?.Invoke(form); }
			catch(Exception ex) { lock(gate) failure = failure ?? ex; }
			return true;
		}

		static IEnumerable<Control> All(Control parent) =>
			parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

		/// <summary>From the pool: has each new dialog looked at on its own thread, where one of another thread is answered and, if left open, cancelled after the work its answer posted.</summary>
		void ProbeOtherThreads()
		{
			Form[] forms;
			try { forms = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray(); }
			catch(InvalidOperationException) { return; } // the list changed meanwhile: next time
			foreach(Form form in forms)
			{
				lock(gate)
				{
					if(disposed || probed.Contains(form)) continue;
					probed.Add(form);
				}
				try
				{
					form.BeginInvoke(new Action(() =>
					{
						if(System.Threading.Thread.CurrentThread == thread || !Answer(form)) return;
						if(!form.IsDisposed && form.Visible && form.DialogResult == DialogResult.None)
							form.BeginInvoke(new Action(() => { if(form.Visible && form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel; }));
					}));
				}
				catch(Exception ex) when(ex is ObjectDisposedException || ex is InvalidOperationException) { } // closed meanwhile (its handle gone)
			}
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
				Rethrow();
				context.Drain();
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			Rethrow();
			return condition();
		}

		/// <summary>Fails the test with the first exception an answer threw, once.</summary>
		void Rethrow()
		{
			Exception ex;
			lock(gate)
			{
				if(failure == null || thrown) return;
				thrown = true;
				ex = failure;
			}
			ExceptionDispatchInfo.Capture(ex).Throw();
		}

		public void Dispose()
		{
			lock(gate) disposed = true;
			timer.Dispose();
			others.Dispose();
			loop.Dispose();
			WindowsFormsSynchronizationContext.AutoInstall = true;
			System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
			Rethrow();
		}
	}
}
