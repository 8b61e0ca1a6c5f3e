using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using ZalnoRo.Services.Core;
using System.Configuration;
using Microsoft.Data.SqlClient;
using ZalnoRo.Common.Backup;
using System.IO;

namespace ZalnoRo.Services.Backup
{
    static class Program
    {
        private static int HeartbeatInterval;
        private static string ConnectionString;

        /// <summary>
        /// UserInteractive is false when the service control manager starts the process, which
        /// selects service mode. Mono reports it false for every process, so there service mode is
        /// taken only under its service host, mono-service, which runs Main in a domain of its own.
        /// </summary>
        private static bool IsServiceMode
        {
            get
            {
                return !System.Environment.UserInteractive
                    && (Type.GetType("Mono.Runtime") == null || !AppDomain.CurrentDomain.IsDefaultAppDomain());
            }
        }


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            try
            {
                Initialize();

                if (IsServiceMode)
                {
                    System.ServiceProcess.ServiceBase.Run(new BackupServiceWin());
                }
                else
                {
                    // Console mode runs the worker from the main thread, and ThreadProc then waits
                    // for Enter.
                    ThreadProc();
                }

               
            }
            catch (Exception e)
            {
                // In service mode there is no console to show the error, so it goes to the log
                // only.
                if (IsServiceMode)
                {
                    Logger.Write(e.Message);
                }
                else
                {
                    Console.WriteLine(e.Message);
                    Console.WriteLine("\nPress any key...");
                    Console.ReadKey();
                }            
            }
        }

        /// <summary>
        /// Registers the unhandled-exception handler and the logger before reading settings, so
        /// later failures can be reported.
        /// </summary>
        private static void Initialize()
        {
            // Unhndled exception handling delegte
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Logger.SetLogWriter(new LogWriterFactory(ConfigurationSourceFactory.Create()).Create(), true);

            // Get connection-string from app.config
            string connectionString = null;

            if (ConfigurationManager.ConnectionStrings["ConnectionString"] != null)
            {
                connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
            }

            // Without a connection string Initialize throws and Main reports the error, so the
            // worker is never started.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new Exception("Could not find ConnectionString. ConnectionString is required.");
            }

            connectionString = new SqlConnectionStringBuilder(connectionString) { TrustServerCertificate = true }.ConnectionString;

            // Get heartbeat in app.config
            int interval = 0;

            // Without a HeartbeatInterval setting the interval stays 0. An unparseable value, or
            // one of zero or less, falls back to 300000 ms (5 minutes).
            if (ConfigurationManager.AppSettings["HeartbeatInterval"] != null)
            {
                if (!int.TryParse(ConfigurationManager.AppSettings["HeartbeatInterval"], out interval) && interval == 0)
                {
                    // No heartbeat specified, default to 5 mins
                    interval = 300000;
                }
                if (interval <= 0)
                {
                    // No heartbeat specified, default to 5 mins
                    interval = 300000;
                }
            }

            HeartbeatInterval = interval;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// The configuration is read once here, so changes take effect only after a restart.
        /// </summary>
        public static void ThreadProc()
        {
            var _configurationModel = BackupServiceConfiguration.Get(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop"));

            // Instantiate the Worker object with the configured heartbeat and our connection string
            BackupWorker todo = new BackupWorker(ConnectionString, HeartbeatInterval, _configurationModel);

            // Hook the worker messages into this executable app
            todo.LogMessage += new EventHandler<LogMessageEventArgs>(worker_LogMessage);

            // Start executing once per HeartBeat interval
            // Execution iteration will fire immediately
            todo.Start();

            Console.WriteLine("Started BackupWorker");
            Logger.Write("Started BackupWorker");

            // Keeps a console run alive until Enter is pressed.
            Console.ReadLine();
        }

        /// <summary>
        /// Event handler for log messages being written by Worker thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void worker_LogMessage(object sender, LogMessageEventArgs e)
        {
            Console.WriteLine(e.Message);
            Logger.Write(e.Message);
        }

        /// <summary>
        /// Event handler for unhndled exceptions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine(((Exception)e.ExceptionObject).Message);
            Logger.Write(((Exception)e.ExceptionObject).Message);
        }
    }
}
