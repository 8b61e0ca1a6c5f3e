/*
 * Backs up a SQL Server database on a schedule. Each DoWork call reads the saved backup status and
 * checks whether the configured Duration has passed since the last backup. It also checks whether
 * the current time falls inside the optional off-hours window. If both hold, it writes a
 * timestamped .bak file through SqlTools, confirms the file exists, optionally prunes old backups,
 * and puts the path in e.Result. RunWorkerCompleted takes that result and saves the time, path and
 * server message into the status store. isRunning keeps runs from overlapping, and
 * backupStatusMessage carries the server message from sqlBackup_Complete to RunWorkerCompleted.
 */
using System;
using ZalnoRo.Services.Core;
using System.ComponentModel;
using System.IO;
using ZalnoRo.Common.Backup;
using ZalnoRo.SqlServer;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System.Collections.Generic;
using System.Linq;

namespace ZalnoRo.Services.Backup
{
    public class BackupWorker : ServiceWorkerBase
    {
        private readonly BackupServiceConfigurationModel _configurationModel;

        /// <summary>
        /// Folder handed to BackupStatus.Get and Save. IsPathPrimaryDrive also uses its root when
        /// no system directory is reported.
        /// </summary>
        private readonly string _configDirectory;
        /// <summary>
        /// Set just before the backup starts and reset by the finally blocks, so a DoWork call that
        /// arrives mid-backup returns at the "Already running" check.
        /// </summary>
        private bool isRunning = false;

        /// <summary>
        /// Cleared at the start of every DoWork call. Only sqlBackup_Complete fills it, so a run
        /// without a server message saves null as LastBackupMessage.
        /// </summary>
        public string backupStatusMessage = null;

        /// <summary>
        /// Default instance contructor
        /// </summary>
        internal BackupWorker()
            : base()
        {
            _configurationModel= new BackupServiceConfigurationModel();
            _configDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop");
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="connectionString">Connection string to database</param>
        internal BackupWorker(string connectionString)
            : base(connectionString)
        {
            _configurationModel = new BackupServiceConfigurationModel();
            _configDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop");
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="connectionString">Connection string to database</param>
        /// <param name="heartbeatInterval">Execution interval in milliseconds</param>
        public BackupWorker(string connectionString, int heartbeatInterval, BackupServiceConfigurationModel configurationModel)
            : base(connectionString, heartbeatInterval)
        {
            // Stored as given. DoWork reads Duration from it on its first line, so a null model
            // throws there.
            _configurationModel = configurationModel;
            _configDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop");
        }

        /// <summary>
        /// Called by the backgroundworker DoWork event. This is where the bulk of the
        /// work should be done by the worker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoWork(object sender, DoWorkEventArgs e)
        {
            // Read fresh on each call, so the LastBackup saved by RunWorkerCompleted moves the
            // next due time forward.
            BackupStatusModel backup = BackupStatus.Get(_configDirectory);
            backupStatusMessage = null;

            // With no recorded backup, GetValueOrDefault yields DateTime.MinValue, so the backup
            // is due at once. Example: last backup at 10:00 with a one-day Duration makes the next
            // one due at 10:00 the following day.
            DateTime nextBackup = backup.LastBackup.GetValueOrDefault().Add(_configurationModel.Duration);
            // Time of day only, because the window bounds are compared without a date.
            TimeSpan now = DateTime.Now.TimeOfDay;

            // Check if we need to run backup
            if (DateTime.Now > nextBackup)
            {
                if (_configurationModel.EnableOffHoursBackup)
                {
                    // Window within one day, e.g. 01:00 to 05:00: the backup runs only between
                    // those times, both ends included.
                    if (_configurationModel.OffHoursStartTime <= _configurationModel.OffHoursEndTime)
                    {
                        if (!(now >= _configurationModel.OffHoursStartTime && now <= _configurationModel.OffHoursEndTime))
                        {
                            // Not time yet
                            this.DoLogMessage("Time for a backup... but off hours prevents it.");
                            return;
                        }
                    }
                    else
                    {
                        // Window across midnight, e.g. 22:00 to 06:00: 23:30 and 04:00 pass, while
                        // 12:00 is held back until a later call.
                        if (!(now >= _configurationModel.OffHoursStartTime || now <= _configurationModel.OffHoursEndTime))
                        {
                            // Not time yet
                            this.DoLogMessage("Time for a backup... but off hours prevents it.");
                            return;
                        }
                    }
                }

                // This is it
                this.DoLogMessage("Time for a backup...");

                // Already running?
                if (isRunning)
                {
                    this.DoLogMessage("Already running!");
                    return;
                }

                string backupLocation;

                try
                {
                    isRunning = true;

                    // Build database backup information
                    DatabaseBackupInfo backupInfo = DatabaseBackupInfo.FillDatabaseInfo(this.ConnectionString);
                    backupInfo.BackupDirectory = _configurationModel.BackupDirectory;
                    // Database name followed by the date as yyyyMMdd, a dash, the time as HHmmss,
                    // and .bak. The cleanup below only touches names starting with "ZalnoRo", so
                    // these files qualify only when the database name does.
                    backupInfo.FileName = string.Format("{0}{1}.bak",backupInfo.DatabaseName, string.Format("{0:yyyyMMdd-HHmmss}",DateTime.Now));

                    // Backup the database
                    SqlTools.BackupDatabase(backupInfo,
                        out backupLocation,
                        new PercentCompleteEventHandler(sqlBackup_PercentComplete),
                        new ServerMessageEventHandler(sqlBackup_Complete));

                    // The out text from SqlTools is both logged and used as the failure signal.
                    // Any occurrence of "failed" ends the run with e.Result unset, so
                    // RunWorkerCompleted saves nothing.
                    this.DoLogMessage(backupLocation);
                    // Check if backup failed and we can't continue
                    if(backupLocation.Contains("failed"))
                    {
                        isRunning = false; // Yes, reset
                        this.Stop();
                        return;
                    }

                    // Checks the path built from directory and file name, independent of the text
                    // SqlTools returned.
                    string expectedBackup = Path.Combine(backupInfo.BackupDirectory, backupInfo.FileName);
                    if (!File.Exists(expectedBackup))
                    {
                        this.DoLogMessage(expectedBackup + " does not exist!");
                        isRunning = false; // Yes, reset
                        this.Stop();
                        return;
                    }

                    if (_configurationModel.CleanOldBackups)
                    {
                        try
                        {
                            this.DoLogMessage("Cleaning old files...");
                            var directory = new DirectoryInfo(_configurationModel.BackupDirectory);
                            // Both patterns are searched in the top-level folder only. A file
                            // matching both would be listed twice.
                            var filesToSearch = new[] { "*.bak", "*.zip" }.SelectMany(directory.EnumerateFiles);

                            // Only expired files whose names start with "ZalnoRo" are candidates,
                            // and the newest BackupsToKeep - 1 of them are kept. Example:
                            // BackupsToKeep 3 with five expired files keeps the two newest and
                            // deletes three. With a positive BackupLifeSpan the file just written
                            // is not expired, so it stays out of the list.
                            var filesToDelete = (_configurationModel.CleanOldBackups ? _configurationModel.BackupsToKeep - 1 : 0);
                            // Files created before this moment count as expired. BackupsToKeep of
                            // 0 makes the skip count -1, and Skip of a negative count skips none,
                            // so every expired file is deleted.
                            var expirationDateTime = DateTime.Now.Subtract(_configurationModel.BackupLifeSpan);


                            // Newest first, so Skip drops the newest candidates from the delete
                            // list and keeps them on disk.
                            List<FileInfo> backupFilesToDelete = filesToSearch
                                .Where(f => f.CreationTime < expirationDateTime && f.Name.StartsWith("ZalnoRo"))
                                .OrderByDescending(f => f.CreationTime)
                                .Skip(filesToDelete)
                                .ToList();
                            this.DoLogMessage(string.Format("Found {0} old backups to delete", backupFilesToDelete.Count));
                            foreach (FileInfo oldfile in backupFilesToDelete)
                            {
                                // Each file has its own try, so one locked or missing file is
                                // logged and the rest are still deleted.
                                try
                                {
                                    File.Delete(oldfile.FullName);
                                    this.DoLogMessage("Deleted " + oldfile);
                                }
                                catch (Exception ex)
                                {
                                    this.DoLogMessage(string.Format("Could not delete {0} {1}", oldfile, ex.Message));
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            // A failure while listing the folder is only logged. The run still
                            // reports success below, because the backup itself is complete.
                            this.DoLogMessage(ex2.Message);
                        }
                        finally
                        {
                            isRunning = false;
                        }
                    }
                    
                    // Index 0 marks success and index 1 is the backup path, which
                    // RunWorkerCompleted reads.
                    e.Result = new object[] { true, expectedBackup}; // Success
                    return;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged and leaves e.Result unset, so the status store
                    // is not updated.
                    this.DoLogMessage(ex.Message);
                    return;
                }
                finally
                {
                    isRunning = false;
                }
            }
            else
            {
                // A null result tells RunWorkerCompleted there is nothing to record.
                e.Result = null; // Not yet
            }
        }

        private void sqlBackup_PercentComplete(object sender, PercentCompleteEventArgs e)
        {
            this.DoLogMessage("Backing up - " + e.Percent.ToString());
        }

        private void sqlBackup_Complete(object sender, ServerMessageEventArgs e)
        {
            // The completion event carries the server message in e.Error. Its text is kept for the
            // status record.
            backupStatusMessage = e.Error.Message;
            this.DoLogMessage("Complete - " + e.Error.Message);
        }

        /// <summary>
        /// Event handler for OnRunWorkerCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a successful DoWork sets a result, so a skipped or failed run leaves the status
            // unchanged.
            if (e.Result != null)
            {
                object[] result = (object[])e.Result;

                BackupStatusModel backup = BackupStatus.Get(_configDirectory);
                // Completion time, not the timestamp in the file name. DoWork adds Duration to
                // this value to decide when the next backup is due.
                backup.LastBackup = DateTime.Now;
                backup.LastBackupPath = result[1].ToString();
                backup.LastBackupMessage = backupStatusMessage;
                // A backup on a drive other than the system drive is also recorded as the latest
                // external backup.
                if (!IsPathPrimaryDrive(backup.LastBackupPath))
                {
                    backup.LastExternalBackupPath = backup.LastBackupPath;
                    backup.LastExternalBackup = backup.LastBackup;
                }

                BackupStatus.Save(_configDirectory, backup);

                this.DoLogMessage("Backup process finished.");
            }
        }

        private bool IsPathPrimaryDrive(string path)
        {
            var drive1 = Path.GetPathRoot(path);
            // Mono has no system directory; there the settings folder's root stands for the system drive.
            var drive2 = Path.GetPathRoot(System.Environment.SystemDirectory.Length > 0 ? System.Environment.SystemDirectory : _configDirectory);
            // Roots are compared ignoring case. For example, "D:\Backups" has root "D:\", which
            // differs from "C:\" when the system directory is on C, so the path counts as
            // external.
            return string.Equals(drive1, drive2, StringComparison.InvariantCultureIgnoreCase);
        }
        
        /// <summary>
        /// Provides a hook for the OnStopped event. Used for informative heartbeats
        /// </summary>
        /// <param name="e">Inherited EventArgs</param>
        protected override void OnStopped( EventArgs e )
        {
            // Passes straight to the base class and adds no behaviour here.
            base.OnStopped(e);
        }

        /// <summary>
        /// Provides a hook for the OnLogMessage event. Used for informative heartbeats.
        /// </summary>
        /// <param name="e">Inherited EventArgs</param>
        protected override void  OnLogMessage( LogMessageEventArgs e )
        {
            // Passes straight to the base class. Messages reach the console and logger through the
            // LogMessage handler that Program attaches.
            base.OnLogMessage(e);
        }
    }
}
