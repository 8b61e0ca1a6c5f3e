/*
 * Starts the integration worker either as a Windows service or as a console program. Main calls
 * Initialize first, which sets up logging and reads and validates the configuration into static
 * properties, so both modes see the same settings. In console mode ThreadProc builds and starts
 * the worker itself and then waits for input. In service mode an IntegrationServiceWin is handed
 * to ServiceBase.Run. Errors during startup are logged in service mode, or shown on the console
 * with a pause otherwise.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.ServiceProcess;

namespace ZalnoRo.Services.Integration {
    static class Program {
        // Mono reports UserInteractive false for every process, so there service mode is taken
        // only under its service host, mono-service, which runs Main in a domain of its own.
        private static bool IsServiceMode {
            get { return !Environment.UserInteractive && (Type.GetType("Mono.Runtime") == null || !AppDomain.CurrentDomain.IsDefaultAppDomain()); }
        }
        
        /// <summary>
        /// Zero when the HeartbeatInterval setting is absent.
        /// </summary>
        private static int HeartbeatInterval { get; set; }
        private static string ConnectionString { get; set; }
        /// <summary>
        /// TimeSpan.MinValue when the Duration setting is absent; it is passed to the worker as is.
        /// </summary>
        private static TimeSpan Duration { get; set; }

        static void Main() {
            try {
                Initialize();
                // Set once for the whole process, before either mode creates a worker.
                DevExpress.Xpo.XpoDefault.TrackPropertiesModifications = true;
                if (IsServiceMode) {
                    ServiceBase[] ServicesToRun = new ServiceBase[] { new IntegrationServiceWin() };
                    // Blocks until the service control manager stops the service.
                    ServiceBase.Run(ServicesToRun);
                } else {
                    ThreadProc();
                }
            } catch(Exception e) {
                // The catch checks the mode again; in service mode there is no console to show the
                // message, so it goes to the log.
                if (IsServiceMode) {
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(e.Message);
                } else {
                    Console.WriteLine(e.Message);
                    Console.WriteLine("\nPress any key...");
                    // Waits for a key so the message stays visible before the console closes.
                    Console.ReadKey();
                }
            }
        }

        private static void Initialize() {
            // Registered first, so from here on any exception that no catch handles in this domain
            // is reported.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.SetLogWriter(new Microsoft.Practices.EnterpriseLibrary.Logging.LogWriterFactory(Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationSourceFactory.Create()).Create(), true);
            string connectionString = null;
            if (ConfigurationManager.ConnectionStrings["ConnectionString"] != null) {
                connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
                // Rebuilding through SqlConnectionStringBuilder normalizes the keywords and throws
                // on a malformed string, which Main then reports.
                connectionString = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(connectionString).ConnectionString;
            }
            // A missing entry and an empty one both stop startup here.
            if (string.IsNullOrEmpty(connectionString)) {
                throw new Exception("Could not find ConnectionString. ConnectionString is required.");
            }
            int heartbeatInterval = 0;
            TimeSpan duration = TimeSpan.MinValue;
            // An absent setting keeps 0; a present one that does not parse as an integer, e.g.
            // "ten", stops startup.
            if (ConfigurationManager.AppSettings["HeartbeatInterval"] != null && !int.TryParse(ConfigurationManager.AppSettings["HeartbeatInterval"], out heartbeatInterval)) {
                throw new InvalidOperationException("Could not parse heartbeat interval");
            }
            // A value such as "01:30:00" parses to 1 hour 30 minutes.
            if (ConfigurationManager.AppSettings["Duration"] != null && !TimeSpan.TryParse(ConfigurationManager.AppSettings["Duration"], out duration)) {
                throw new InvalidOperationException("Could not parse duration");
            }
            // Assigned only after every check has passed, so a failed start leaves the properties
            // unchanged.
            HeartbeatInterval = heartbeatInterval;
            ConnectionString = connectionString;
            Duration = duration;
        }


        public static void ThreadProc() {
            IntegrationWorker worker = new IntegrationWorker(ConnectionString, HeartbeatInterval) { Duration = Duration };
            worker.LogMessage += new EventHandler<Core.LogMessageEventArgs>(worker_LogMessage);
            worker.Start();
            Console.WriteLine("Started IntegrationWorker");
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Started IntegrationWorker");
            // Keeps the console process in this method until a line is entered; returning lets
            // Main finish.
            Console.ReadLine();
        }

        /// <summary>
        /// Each worker message is written to both the console and the log.
        /// </summary>
        static void worker_LogMessage(object sender, Core.LogMessageEventArgs e) {
            Console.WriteLine(e.Message);
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(e.Message);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            Console.WriteLine(((Exception)e.ExceptionObject).Message);
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(((Exception)e.ExceptionObject).Message);
        }
    }
}
