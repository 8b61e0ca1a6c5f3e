/*
 * Drives the backup worker and the backup service program against a SQL Server address that never
 * answers. The tests cover when a backup is due, how a failed backup stops the worker, how a
 * completed one is written to the shared status file, and how console mode starts and ends.
 * NewWorker collects log messages into a list, and Config picks an off-hours window relative to
 * the current clock hour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZalnoRo.Common.Backup;
using ZalnoRo.Services.Backup;

namespace ZalnoRo.Tests.Backup
{
	/// <summary>
	/// The worker and the program keep their status in the shared settings folder
	/// (%ProgramData%\RENSATIX Desktop); each test sets the status there and puts back what was there.
	/// </summary>
	public class BackupWorkerTests : IDisposable
	{
		private static readonly string SettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop");
		private static readonly string StatusFile = Path.Combine(SettingsFolder, "BackupStatus.json");
		// Nothing listens on port 1 of this machine.
		private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=ZalnoRo.Tests;Integrated Security=True;Connect Timeout=2;";

		private readonly byte[] savedStatus;
		/// <summary>
		/// A fresh temporary folder for each test instance. The constructor creates it, and Dispose
		/// removes it with all its contents.
		/// </summary>
		private readonly string backupDirectory = Path.Combine(Path.GetTempPath(), "backups-" + Guid.NewGuid().ToString("N"));

		public BackupWorkerTests()
		{
			// Any status already in place is kept as raw bytes and then deleted. That way each
			// test starts with no recorded backup, and Dispose can write the same bytes back.
			savedStatus = File.Exists(StatusFile) ? File.ReadAllBytes(StatusFile) : null;
			if (savedStatus != null) File.Delete(StatusFile);
			Directory.CreateDirectory(backupDirectory);
		}

		public void Dispose()
		{
			if (savedStatus != null) File.WriteAllBytes(StatusFile, savedStatus);
			else if (File.Exists(StatusFile)) File.Delete(StatusFile);
			Directory.Delete(backupDirectory, true);
		}

		private BackupWorker NewWorker(BackupServiceConfigurationModel config, List<object> log)
		{
			var worker = new BackupWorker(Unreachable, 60000, config);
			// A started worker may log from its own thread, so adding to the list and reading it
			// both take the lock.
			worker.LogMessage += (s, e) => { lock (log) log.Add(e.Message); };
			return worker;
		}

		private BackupServiceConfigurationModel Config(bool morningWindowHoldsNow, bool wrapsPastMidnight)
		{
			// Worked example: at 09:00 the morning flag is true. Config(true, true) then gives
			// 23:00 to 12:00, which holds 09:00, and Config(true, false) gives 13:00 to 23:00,
			// which leaves it out. At 15:00 the same calls give 12:00 to 11:00 and 01:00 to 11:00
			// instead.
			bool morning = DateTime.Now.Hour < 12;
			var config = new BackupServiceConfigurationModel { Duration = TimeSpan.FromDays(1), BackupDirectory = backupDirectory, EnableOffHoursBackup = true };
			// 23:00-12:00 and 12:00-11:00 wrap past midnight and hold the morning or the afternoon;
			// 13:00-23:00 and 01:00-11:00 are same-day windows that leave out the morning or the afternoon.
			bool useMorning = morningWindowHoldsNow ? morning : !morning;
			if (wrapsPastMidnight)
			{
				config.OffHoursStartTime = TimeSpan.FromHours(useMorning ? 23 : 12);
				config.OffHoursEndTime = TimeSpan.FromHours(useMorning ? 12 : 11);
			}
			else
			{
				config.OffHoursStartTime = TimeSpan.FromHours(useMorning ? 13 : 1);
				config.OffHoursEndTime = TimeSpan.FromHours(useMorning ? 23 : 11);
			}
			return config;
		}

		[Fact]
		public void Schedule_SkipsABackupNotDueYetOrOutsideTheOffHoursWindow()
		{
			var log = new List<object>();
			// A backup one hour old, with a one-day Duration, is not due yet. The worker therefore
			// returns with no result and logs nothing.
			BackupStatus.Save(SettingsFolder, new BackupStatusModel { LastBackup = DateTime.Now.AddHours(-1) });
			var notDue = new DoWorkEventArgs(null);
			NewWorker(Config(true, true), log).DoWork(this, notDue);
			Assert.Null(notDue.Result);
			Assert.Empty(log);

			// A backup two days old is due, but the same-day window leaves out the current hour.
			// Only the off-hours message is logged.
			BackupStatus.Save(SettingsFolder, new BackupStatusModel { LastBackup = DateTime.Now.AddDays(-2) });
			var outside = new DoWorkEventArgs(null);
			NewWorker(Config(true, false), log).DoWork(this, outside);
			Assert.Null(outside.Result);
			Assert.Equal(new object[] { "Time for a backup... but off hours prevents it." }, log);
		}

		[Fact]
		public void DueBackup_WithoutSqlServer_ReportsTheFailureStopsAndRecordsNothing()
		{
			var log = new List<object>();
			// The constructor removed the status file, so no backup is on record. A backup is due
			// at once, inside a window that holds the current hour.
			var worker = NewWorker(Config(true, true), log);
			var stopped = new ManualResetEventSlim();
			worker.Stopped += (s, e) => stopped.Set();

			worker.Start();

			Assert.True(stopped.Wait(60000), "the failed backup stops the worker");
			lock (log)
			{
				Assert.Contains("Time for a backup...", log);
				Assert.Contains(log, m => m.ToString().Contains("Backup failed"));
				Assert.Contains("Stopping worker...", log);
			}
			Assert.Null(BackupStatus.Get(SettingsFolder).LastBackup);
		}

		[Fact]
		public void CompletedBackup_IsRecordedInTheStatusFile()
		{
			var worker = NewWorker(Config(true, true), new List<object>());
			worker.backupStatusMessage = "BACKUP DATABASE successfully processed.";
			string path = Path.Combine(SettingsFolder, "Backups", "ZalnoRo.Tests20260301-023000.bak");

			// The result array carries true and the backup path, and the message comes from the
			// field set above. The assertions expect both of these, plus the current time, in the
			// status file.
			worker.RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(new object[] { true, path }, null, false));

			var status = BackupStatus.Get(SettingsFolder);
			Assert.InRange(status.LastBackup.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
			Assert.Equal(path, status.LastBackupPath);
			Assert.Equal("BACKUP DATABASE successfully processed.", status.LastBackupMessage);
			Assert.Null(status.LastExternalBackup);
		}

		[Fact]
		public void Program_RunsInConsoleModeUntilEnter_AndLogsThroughItsConfiguredFile()
		{
			// A backup recorded just now keeps the service from starting one while the test runs
			// it.
			BackupStatus.Save(SettingsFolder, new BackupStatusModel { LastBackup = DateTime.Now });
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			string logFile = Path.Combine(folder, "Logs", "backup.log");
			// Any old log is removed, so the final check sees only what this run wrote.
			if (File.Exists(logFile)) File.Delete(logFile);
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "ZalnoRo.Services.Backup.exe") + "\"")
			{
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder
			};

			using (var process = Process.Start(start))
			{
				// Reads output lines until the start message appears. If the output ends first,
				// the task yields null, and the assertion reports that as a failure to start.
				var started = Task.Run(() => { string line; while ((line = process.StandardOutput.ReadLine()) != null && line != "Started BackupWorker") { } return line; });
				Assert.True(started.Wait(60000) && started.Result != null, "console mode starts the worker");
				process.StandardInput.WriteLine();
				Assert.True(process.WaitForExit(30000), "Enter ends console mode");
				Assert.Equal(0, process.ExitCode);
			}
			Assert.Contains("Started BackupWorker", File.ReadAllText(logFile));
		}
	}
}
