/*
 * Runs a derived class's DoWork repeatedly on a BackgroundWorker, paced by a heartbeat timer.
 * Start launches the first run at once and creates the timer, and each timer tick starts another
 * run only if the previous one has finished, so runs never overlap. Stop halts the timer, asks a
 * busy run to cancel, and then raises Stopped. Status text reaches subscribers through the
 * LogMessage event.
 */
using System;
using System.ComponentModel;
using System.Timers;

namespace ZalnoRo.Services.Core
{
	public abstract class ServiceWorkerBase
	{
		private readonly BackgroundWorker worker;
        private Timer heartbeat;

        public abstract void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e);
		public abstract void DoWork(object sender, DoWorkEventArgs e);

        public string ConnectionString { get; set; }
        public int HeartbeatInterval { get; set; }

        protected ServiceWorkerBase()
		{
			// Both flags must be set, because BackgroundWorker rejects ReportProgress and
			// CancelAsync calls otherwise.
			worker = new BackgroundWorker
			{
				WorkerReportsProgress = true, WorkerSupportsCancellation = true
			};

			worker.DoWork += DoWork;
			worker.RunWorkerCompleted += RunWorkerCompleted;
		}

		public void ReportProgress(int percentProgress, object userState)
		{
			// Progress is forwarded only while a run is active, and calls made between runs are
			// silently dropped.
			if (worker != null && worker.IsBusy)
			{
				worker.ReportProgress(percentProgress, userState);
			}
		}

        public ServiceWorkerBase(string connectionString) : this()
        {
            ConnectionString = connectionString;
            HeartbeatInterval = 60000; // One minute
        }

        public ServiceWorkerBase(string connectionString, int heartbeatInterval) : this(connectionString)
        {
            HeartbeatInterval = heartbeatInterval;
        }

        public event EventHandler<LogMessageEventArgs> LogMessage;

        protected virtual void OnLogMessage(LogMessageEventArgs e)
        {
            LogMessage?.Invoke(this, e);
        }

        public void DoLogMessage(object message)
        {
            OnLogMessage(new LogMessageEventArgs(message));
        }

		public void Start()
		{
			// The first run starts immediately instead of waiting a full interval for the first
			// tick.
			worker.RunWorkerAsync();
            heartbeat = new Timer
            {
                Enabled = true,
                Interval = HeartbeatInterval
            };

            heartbeat.Elapsed += heartbeat_Elapsed;
            heartbeat.Start();
        }

        private void heartbeat_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Calling RunWorkerAsync on a busy worker throws, so ticks that arrive during a long
            // run are skipped. For example, with a 60 s interval and a 90 s run, the 60 s tick is
            // skipped and the next run starts at the 120 s tick.
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }

        public void Stop()
        {
            DoLogMessage("Stopping worker...");

            heartbeat.Stop();
            heartbeat = null;

            if (worker.IsBusy)
            {
                DoLogMessage("Canceling operations...");
                // CancelAsync only requests cancellation, which DoWork has to check for itself,
                // and Stopped fires without waiting for the run to end.
                worker.CancelAsync();
            }

            OnStopped(new EventArgs());

            DoLogMessage("Stopped.");
        }

        public event EventHandler Stopped;

        protected virtual void OnStopped(EventArgs e)
        {
            Stopped?.Invoke(this, e);
        }
    }
}
