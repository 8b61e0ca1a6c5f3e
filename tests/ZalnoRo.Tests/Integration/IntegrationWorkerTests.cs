/*
 * Runs the integration worker the way the service's thread procedure does, against a private XML
 * store and a local calendar server, then inspects the server's .ics files, the worker's log lines
 * and the stamp saved on each LocationEmployee. Each test instance owns one temp folder holding
 * the store and the calendar files, and Dispose removes all of it. The log list is filled by the
 * worker's event on its own thread and read by the tests, so every access takes its lock. The last
 * test runs the built service executable as a child process instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CloudCalendarServer;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.Services.Integration;

namespace ZalnoRo.Tests.Integration
{
	// The integration service's cloud-calendar upload, through its worker as Program.ThreadProc
	// starts it, over a store file of its own and the calendar stand-in on a free local port.
	// The entities look at the process-wide security system and the upload at the process-wide
	// CloudCalendar.BASEURI, so these run apart from the XAF and cloud-calendar tests.
	[Collection("XafApplication")]
	public class IntegrationWorkerTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance per test, so every test gets its own folder and no store or
		/// calendar files are shared.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "integration-" + Guid.NewGuid().ToString("N"));
		private readonly string connectionString;
		private readonly CalendarServer server;
		private readonly List<string> log = new List<string>();
		private IntegrationWorker worker;

		public IntegrationWorkerTests()
		{
			Directory.CreateDirectory(folder);
			// XPO reads this as an XML-file store; the AutoCreateOption used below creates the
			// file and schema on first use.
			connectionString = "Data Source=(local);AttachDbFilename=" + Path.Combine(folder, "store.xml");
			server = new CalendarServer(Path.Combine(folder, "calendars"));
			server.Start();
			// Set after Start so that BaseUri carries the port the server actually bound.
			Cloud.Calendar.CloudCalendar.BASEURI = server.BaseUri;
		}

		public void Dispose()
		{
			// The null check covers tests that fail before starting a worker; the worker stops
			// before the server and folder it writes to are removed.
			worker?.Stop();
			server.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>A studio with one artist on the cloud calendar, uploaded last at lastUpload, and a booked customer.</summary>
		private Guid AddArtist(string userName, DateTime lastUpload)
		{
			// A fresh data layer per call, so each helper sees only what has been committed to the
			// file.
			using (var uow = new UnitOfWork(new SimpleDataLayer(XpoDefault.GetConnectionProvider(connectionString, AutoCreateOption.DatabaseAndSchema))))
			{
				var studio = new Location(uow) { Name = "Main Street" };
				var employee = new Employee(uow) { UserName = userName, IsActive = true };
				// LastCloudCalendarUpload decides whether the row is due; default(DateTime) means
				// it was never uploaded.
				var le = new LocationEmployee(uow) { Location = studio, Employee = employee, UseCloudCalendar = true, CloudCalendarIncludeCustomerInfo = true, LastCloudCalendarUpload = lastUpload };
				var customer = new Customer(uow) { FirstName = "Ana", LastName = "Lopes", Email = "ana@example.com" };
				// Tomorrow from 14:00 to 16:00, so the appointment is always in the future
				// whenever the test runs.
				var appointment = new Appointment(uow) { Subject = "Sleeve, session 2", Customer = customer, StartOn = DateTime.Today.AddDays(1).AddHours(14), EndOn = DateTime.Today.AddDays(1).AddHours(16) };
				appointment.Employees.Add(employee);
				appointment.Locations.Add(studio);
				uow.CommitChanges();
				// The server saves each upload under this Oid, which is how the tests find the
				// .ics file.
				return le.Oid;
			}
		}

		private DateTime LastUpload(Guid oid)
		{
			using (var uow = new UnitOfWork(new SimpleDataLayer(XpoDefault.GetConnectionProvider(connectionString, AutoCreateOption.DatabaseAndSchema))))
				return uow.GetObjectByKey<LocationEmployee>(oid).LastCloudCalendarUpload;
		}

		private void StartWorker(int heartbeatInterval)
		{
			// heartbeatInterval is in milliseconds, as the 1500 and 3200 timings below rely on.
			worker = new IntegrationWorker(connectionString, heartbeatInterval) { Duration = TimeSpan.FromHours(1) };
			// This handler runs on the worker's thread, hence the lock shared with WaitForLog and
			// the asserts.
			worker.LogMessage += (s, e) => { lock (log) log.Add(Convert.ToString(e.Message)); };
			worker.Start();
		}

		private bool WaitForLog(Func<string, bool> match, int count = 1)
		{
			// Polls 300 times at 50 ms, about 15 seconds, and returns false rather than throwing
			// so the caller's assert reports it.
			for (int i = 0; i < 300; i++)
			{
				lock (log) if (log.Count(match) >= count) return true;
				Thread.Sleep(50);
			}
			return false;
		}

		[Fact]
		public void Due_calendars_are_uploaded_and_stamped_once_and_a_recent_one_is_skipped()
		{
			Guid due = AddArtist("artist", default(DateTime));
			Guid recent = AddArtist("guest", DateTime.Now.AddMinutes(-5));

			StartWorker(1500);

			Assert.True(WaitForLog(m => m.StartsWith("Posted ")));
			// Removing CRLF followed by a space unfolds iCalendar's folded lines, so long values
			// match as whole strings.
			string ics = File.ReadAllText(Path.Combine(server.Folder, due + ".ics")).Replace("\r\n ", "");
			Assert.Contains("X-WR-CALNAME:Main Street", ics);
			// iCalendar text escapes the comma as "\," and a line break as "\n", which is what
			// these literals expect.
			Assert.Contains("SUMMARY:Sleeve\\, session 2", ics);
			Assert.Contains("Ana Lopes\\nana@example.com", ics);
			// Exactly one post, naming the employee, the studio and the row's Oid; the recent row
			// produced none.
			Assert.Equal(new[] { "Posted artist @ Main Street - " + due }, log.Where(m => m.StartsWith("Posted ")).ToArray());
			Assert.True(LastUpload(due) > DateTime.Now.AddMinutes(-1));
			Assert.False(File.Exists(Path.Combine(server.Folder, recent + ".ics")));

			// Two more ticks: the stamped row is no longer due.
			Thread.Sleep(3200);
			lock (log) Assert.Single(log, m => m.StartsWith("Posted "));
		}

		[Fact]
		public void A_refused_upload_is_logged_and_the_row_stays_due()
		{
			Guid due = AddArtist("artist", default(DateTime));
			// Disposing the server before the worker starts makes its port refuse connections.
			server.Dispose();

			// With a 60-second heartbeat, only the attempt made at start falls inside the
			// 15-second wait.
			StartWorker(60000);

			// What the worker logs is the refused connection.
			Assert.True(WaitForLog(m => m.Contains("Connection refused")), string.Join(" | ", log));
			lock (log) Assert.DoesNotContain(log, m => m.StartsWith("Posted "));
			Assert.Equal(default(DateTime), LastUpload(due));
		}

		[Fact]
		public void Program_runs_in_console_mode_until_enter_over_the_configured_store()
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			// The executable runs under mono; the quotes keep a path containing spaces as one
			// argument.
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "ZalnoRo.Services.Integration.exe") + "\"")
			{
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder
			};
			// The configured catalog's store file goes under this test's folder, which holds no rows.
			start.EnvironmentVariables["XDG_DATA_HOME"] = folder;
			// Both variables point at the test's folder, where the log file checked at the end is
			// then read.
			start.EnvironmentVariables["ProgramData"] = folder;

			using (var process = Process.Start(start))
			{
				// Reads output until the start line appears or the stream ends; at end of stream
				// it returns null, which the assert below treats as failure.
				var started = Task.Run(() => { string line; while ((line = process.StandardOutput.ReadLine()) != null && line != "Started IntegrationWorker") { } return line; });
				Assert.True(started.Wait(60000) && started.Result != null, "console mode starts the worker");
				// An empty line is the Enter that ends console mode.
				process.StandardInput.WriteLine();
				Assert.True(process.WaitForExit(30000), "Enter ends console mode");
				Assert.Equal(0, process.ExitCode);
			}
			Assert.Contains("Started IntegrationWorker", File.ReadAllText(Path.Combine(folder, "RENSATIX Desktop", "Logs", "Services", "Integration", "integration.log")));
		}
	}
}
