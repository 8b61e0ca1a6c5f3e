using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Xunit;
using ZalnoRo.Services.Core;

namespace ZalnoRo.Tests.ServicesCore
{
	public class ServiceWorkerBaseTests
	{
		private class CountingWorker : ServiceWorkerBase
		{
			public int Runs;
			public readonly SemaphoreSlim Ran = new SemaphoreSlim(0);

			public CountingWorker() : base("Data Source=(local)", 50) { }

			public override void DoWork(object sender, DoWorkEventArgs e)
			{
				ReportProgress(50, "halfway");
				DoLogMessage("run " + Interlocked.Increment(ref Runs));
			}

			public override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
			{
				Ran.Release();
			}
		}

		[Fact]
		public void Worker_RunsAtStartAndOnEachTick_LogsAndStops()
		{
			var worker = new CountingWorker();
			var messages = new List<object>();
			bool stopped = false;
			worker.LogMessage += (s, e) => { lock (messages) messages.Add(e.Message); };
			worker.Stopped += (s, e) => stopped = true;

			worker.Start();
			Assert.True(worker.Ran.Wait(5000), "first run at start");
			Assert.True(worker.Ran.Wait(5000), "second run on a tick");
			worker.Stop();

			Assert.True(stopped);
			Assert.True(worker.Runs >= 2);
			lock (messages)
			{
				Assert.Contains("run 1", messages);
				Assert.Contains("Stopping worker...", messages);
				Assert.Equal("Stopped.", messages[messages.Count - 1]);
			}
		}
	}
}
