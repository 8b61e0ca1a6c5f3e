using System;
using System.IO;
using Xunit;
using ZalnoRo.Common.Backup;

namespace ZalnoRo.Tests.Backup
{
	public class BackupSettingsTests
	{
		[Fact]
		public void ConfigurationAndStatus_SaveAndGet_RoundTripThroughSettingsFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "backup-settings-" + Guid.NewGuid().ToString("N"));
			try
			{
				var defaults = BackupServiceConfiguration.Get(dir);
				Assert.Equal(TimeSpan.FromDays(1), defaults.Duration);
				Assert.Equal(Path.Combine(dir, "Backups"), defaults.BackupDirectory);
				Assert.Null(BackupStatus.Get(dir).LastBackup);

				BackupServiceConfiguration.Save(dir, new BackupServiceConfigurationModel
				{
					Duration = TimeSpan.FromHours(6), EnableOffHoursBackup = true,
					OffHoursStartTime = TimeSpan.FromHours(22), OffHoursEndTime = TimeSpan.FromHours(6),
					BackupDirectory = "/srv/backups", CleanOldBackups = true, BackupsToKeep = 3, BackupLifeSpan = TimeSpan.FromDays(14)
				});
				var last = new DateTime(2026, 3, 1, 2, 30, 0);
				BackupStatus.Save(dir, new BackupStatusModel { LastBackup = last, LastBackupPath = "/srv/backups/ZalnoRo.bak", LastBackupMessage = "done" });

				var config = BackupServiceConfiguration.Get(dir);
				Assert.Equal(TimeSpan.FromHours(6), config.Duration);
				Assert.True(config.EnableOffHoursBackup);
				Assert.Equal(TimeSpan.FromHours(22), config.OffHoursStartTime);
				Assert.Equal(TimeSpan.FromHours(6), config.OffHoursEndTime);
				Assert.Equal("/srv/backups", config.BackupDirectory);
				Assert.True(config.CleanOldBackups);
				Assert.Equal(3, config.BackupsToKeep);
				Assert.Equal(TimeSpan.FromDays(14), config.BackupLifeSpan);

				var status = BackupStatus.Get(dir);
				Assert.Equal(last, status.LastBackup);
				Assert.Equal("/srv/backups/ZalnoRo.bak", status.LastBackupPath);
				Assert.Equal("done", status.LastBackupMessage);
				Assert.Null(status.LastExternalBackup);
			}
			finally
			{
				if (Directory.Exists(dir)) Directory.Delete(dir, true);
			}
		}
	}
}
