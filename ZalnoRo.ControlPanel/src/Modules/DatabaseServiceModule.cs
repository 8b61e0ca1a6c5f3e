/*
 * Builds a settings panel that shows the state of the database service and lets the user open the
 * database to other users and PCs. At construction it reads the "ConnectionString" entry from the
 * application configuration and forces TrustServerCertificate on it. It then points the service
 * control at the instance named there, fills the size meter and syncs three toggle switches to the
 * live system state. The switches drive the SQL authentication setup, network category changes
 * through the Network List Manager COM API, and firewall port rules, and each change is followed
 * by a recheck so the switch shows what the system actually reports. The suspendToggleEvents flag
 * keeps the initial sync in the constructor from being treated as user toggles, and two links
 * reprint connection instructions or ask a web API to test outside access.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using DevExpress.XtraSplashScreen;
using ZalnoRo.ControlPanel.Firewall;
using ZalnoRo.ControlPanel.Forms;
using ZalnoRo.ControlPanel.Reports;
using Microsoft.Data.SqlClient;
using Microsoft.Win32;
using NETWORKLIST;
using RENSATIX.Encryption;
using ZalnoRo.SqlServer;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace ZalnoRo.ControlPanel.Modules
{
    public class DatabaseServiceModule : ControlPanel.BaseModules.BaseModule
    {
        /// <summary>
        /// Set only while the constructor syncs the switches. Every Toggled handler returns at once
        /// while it is true, so setting IsOn from code does not reconfigure SQL Server, the network
        /// or the firewall.
        /// </summary>
        private bool suspendToggleEvents;
        /// <summary>
        /// Set once SwitchToSqlAuthentication has written the new connection string.
        /// ToggleSwitchSqlConnections_Toggled passes it to CheckSqlAuthentication so the switch
        /// stays on afterwards.
        /// </summary>
        private bool sqlAuthenticationSwitched;
        /// <summary>
        /// File name joined to the install directory by GetConnectionStringsConfigFile;
        /// UpdateConfigurationFileForConnectionString overwrites that file.
        /// </summary>
        private const string CONNECTION_STRINGS_CONFIG_NAME = "connectionStrings.config";
        /// <summary>
        /// Regex that captures the value of the connectionString attribute on an element named
        /// ConnectionString, reading lazily up to the closing quote that is followed by whitespace
        /// and "/&gt;".
        /// </summary>
        private const string CONNECTION_STRING_PATTERN = @"(?<=(?:name=""ConnectionString"" connectionString=""))(.*?)(?=""\s/>)";

        private IContainer components;
        /// <summary>
        /// Its designer default service name is replaced in the constructor with the instance name
        /// taken from the connection string.
        /// </summary>
        private ServiceControlUserControl serviceControl;
        private XtraScrollableControl xtraScrollableControl1;
        private ProgressBarControl progressBarControl1;
        private LabelControl labelControl4;
        private LabelControl labelControlDatabaseSize;
        private LabelControl labelControlReprintInstructions;
        private LabelControl labelControl3;
        /// <summary>
        /// Shows the message of any exception from reading the database size, attached to the
        /// progress bar.
        /// </summary>
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
        private LabelControl labelTestRemoteConnection;
        private ToggleSwitch toggleSwitchRemoteConnections;
        private LabelControl labelControl1;
        private ToggleSwitch toggleSwitchFirewall;
        private ToggleSwitch toggleSwitchSqlConnections;
        private LabelControl labelControlSqlVersion;

        /// <summary>
        /// Parses the string with SqlConnectionStringBuilder, so an invalid string throws here. All
        /// other keys are kept, but the result is rebuilt by the builder rather than being the
        /// input with one key appended. The constructor, CheckSqlAuthentication and
        /// SwitchToSqlAuthentication all pass the configured string through here before use.
        /// </summary>
        public string EnsureTrustServerCertificate(string connectionString)
        {
            // Parse the connection string into an SqlConnectionStringBuilder
            var builder = new SqlConnectionStringBuilder(connectionString);

            // Set TrustServerCertificate to true
            builder.TrustServerCertificate = true;

            // Return the modified connection string
            return builder.ConnectionString;
        }

        /// <summary>
        /// COM Network List Manager, created with the module and shared by CheckNetworkCategory and
        /// SetNetworkCategory to read and change the category of connected networks.
        /// </summary>
        private readonly INetworkListManager networkListManager = new NetworkListManager();

        public DatabaseServiceModule()
        {
            // This call is required by the designer.
            InitializeComponent();

            // Indexing the named entry directly means a missing "ConnectionString" entry throws
            // here, and the module cannot be built.
            string connString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
            connString = EnsureTrustServerCertificate(connString);

            // Ties the service control to the instance this connection string names instead of the
            // designer default.
            string serviceName = SqlTools.GetSqlServerInstanceNameFromConnectionString(connString);
            serviceControl.ServiceName = serviceName;

            // Failures inside are caught and shown on the progress bar, so construction continues.
            DisplayDatabaseCapacityProgressBar(connString);

            // Each check below sets IsOn on a switch, which raises Toggled; with the flag set, the
            // handlers return immediately. Order matters: CheckNetworkCategory and CheckFirewall
            // read toggleSwitchSqlConnections.IsOn, which CheckSqlAuthentication sets first.
            suspendToggleEvents = true;
            CheckSqlAuthentication();
            CheckNetworkCategory();
            CheckFirewall();
            suspendToggleEvents = false;
        }

        /// <summary>
        /// Sets the SQL switch from the stored connection string. SQL authentication, or skipCheck,
        /// turns it on and disables it, since this panel offers no path back to Windows
        /// authentication. Integrated security turns it off and leaves it enabled so the user can
        /// switch. Then it shows or hides the remote switch, the firewall switch and the two links
        /// to match.
        /// </summary>
        private void CheckSqlAuthentication(bool skipCheck = false)
        {
            void IntegratedSecurityChecked()
            {
                toggleSwitchSqlConnections.Enabled = false;
                toggleSwitchSqlConnections.IsOn = true;
            }

            void IntegratedSecurityUnchecked()
            {
                toggleSwitchSqlConnections.Enabled = true;
                toggleSwitchSqlConnections.IsOn = false;
            }

            string connString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
            connString = EnsureTrustServerCertificate(connString);

            // The non-short-circuit | evaluates both sides. With skipCheck true the switch is on
            // whatever the connection string says, e.g. right after a successful switch, when the
            // value read here may still show integrated security.
            if (!SqlTools.IsConnectionStringIntegratedSecurity(connString) | skipCheck)
            {
                IntegratedSecurityChecked();
            }
            else
            {
                IntegratedSecurityUnchecked();
            }

            bool isSwitchedToSqlAuth = toggleSwitchSqlConnections.IsOn;
            // Only the SQL switch decides here; CheckNetworkCategory and CheckFirewall later
            // narrow visibility further using the remote switch as well.
            toggleSwitchRemoteConnections.Visible = toggleSwitchFirewall.Visible = labelControlReprintInstructions.Visible = labelTestRemoteConnection.Visible = isSwitchedToSqlAuth;
        }

        /// <summary>
        /// Counts connected networks whose category is public, and the remote switch is on only
        /// when that count is zero. For example, one private and one public network give 1 and turn
        /// it off. The firewall switch and both links are shown only when the remote and SQL
        /// switches are both on.
        /// </summary>
        private void CheckNetworkCategory()
        {
            int privateNetworks = networkListManager.GetNetworks(NLM_ENUM_NETWORK.NLM_ENUM_NETWORK_CONNECTED)
                .Cast<INetwork>()
                .Where(n => n.IsConnected && n.GetCategory() == NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PUBLIC)
                .Count();
            toggleSwitchRemoteConnections.IsOn = (privateNetworks == 0);

            toggleSwitchFirewall.Visible = toggleSwitchRemoteConnections.IsOn && toggleSwitchSqlConnections.IsOn;
            labelControlReprintInstructions.Visible = labelTestRemoteConnection.Visible = toggleSwitchRemoteConnections.IsOn && toggleSwitchSqlConnections.IsOn;
        }

        /// <summary>
        /// Reflects Windows Firewall state in its switch. With the firewall off, the switch is
        /// disabled and forced off with an explanatory off text, and visibility is left as set
        /// earlier. Otherwise the switch is on only if TCP port 1533 is reported open, and the off
        /// text is restored because the disabled branch may have replaced it.
        /// </summary>
        private void CheckFirewall()
        {
            bool firewallEnabled = FirewallManager.IsFirewallEnabled();
            if (!firewallEnabled)
            {
                toggleSwitchFirewall.Enabled = false;
                toggleSwitchFirewall.IsOn = false;
                toggleSwitchFirewall.Properties.OffText = "Windows Firewall is disabled. If you have a separate software firewall you will need to configure it manually.";
                return;
            }

            // Recomputed here so that a call to CheckFirewall alone still shows the switch only
            // when the remote and SQL switches are both on.
            toggleSwitchFirewall.Visible = toggleSwitchRemoteConnections.IsOn && toggleSwitchSqlConnections.IsOn;

            bool portOpenResult = FirewallManager.IsPortOpen(1533, FirewallProtocol.Tcp);
            toggleSwitchFirewall.IsOn = portOpenResult;

            toggleSwitchFirewall.Properties.OffText = "Windows Firewall is blocking connections to this service";
        }

        private void SwitchToSqlAuthentication()
        {
            // Disables the firewall and remote switches and both links for the whole operation.
            // The finally block re-enables them and closes the wait form on every exit, including
            // the early returns below.
            SetOptionsEnabledStatus(false);

            try
            {
                SplashScreenManager.ShowForm(FindForm(), typeof(MyWaitForm), true, true);
                SplashScreenManager.Default.SetWaitFormCaption("Checking server settings");
                SplashScreenManager.Default.SetWaitFormDescription(@"Please wait...");

                // A 16-character random password for the new login, unless the user replaces it
                // below.
                string newPassword = Password.GenerateRandomPassword(16);

                string connString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
                connString = EnsureTrustServerCertificate(connString);

                // An existing login means setup was done before, and going on replaces its
                // credentials, so the user must answer Yes; both No and Cancel stop. The wait form
                // is closed first so the message box is not hidden behind it.
                bool connStringContainsZalnoRo = SqlTools.DoesUserExistInDatabase(connString, "zalnoro");
                if (connStringContainsZalnoRo)
                {
                    SplashScreenManager.CloseForm(false);
                    if (XtraMessageBox.Show("The user 'zalnoro' already exists in this database. Do you want to re-configure these settings?\r\nAny Add-on PCs you currently have connecting will need to be updated with new connection info if you proceed.", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return;
                    }

                    // Holding Shift as the confirmation is accepted opens an input box prefilled
                    // with the generated password; an empty result aborts the whole switch.
                    if ((ModifierKeys & Keys.Shift) != 0)
                    {
                        string input = XtraInputBox.Show("Update the zalnoro user password", "Update password", newPassword);
                        if (!String.IsNullOrEmpty(input))
                        {
                            newPassword = input;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Shown again because it was closed for the dialogs above.
                    SplashScreenManager.ShowForm(FindForm(), typeof(MyWaitForm), true, true);
                }

                SplashScreenManager.Default.SetWaitFormCaption("Configuring server settings");
                SplashScreenManager.Default.SetWaitFormDescription(@"Please wait...");

                string newConnString = string.Empty;
                // An empty newConnString after this call means nothing is written and no message
                // is shown; only a non-empty result goes on to enable TCP and update the file.
                SqlTools.SwitchToSqlServerAuthentication(connString, "zalnoro", newPassword, out newConnString);
                if (!String.IsNullOrEmpty(newConnString))
                {
                    // TCP/IP is enabled on port 1533, the same port CheckFirewall tests and the
                    // firewall switch opens.
                    SqlTools.EnableTcpIpProtocol(newConnString, 1533);

                    if (UpdateConfigurationFileForConnectionString(newConnString))
                    {
                        // The flag is set only after the file is written, so a throw while writing
                        // leaves the SQL switch following the stored state.
                        sqlAuthenticationSwitched = true;
                        SqlConnectionStringBuilder newConnStringBuilder = new SqlConnectionStringBuilder(newConnString);
                        newConnStringBuilder.TrustServerCertificate = true;

                        // "(local)" is replaced with the machine name because the printed
                        // instructions are used on other PCs, where "(local)" would name their own
                        // machine.
                        string dataSource = newConnStringBuilder.DataSource.Replace("(local)", Environment.MachineName);
                        SplashScreenManager.CloseForm(false);
                        XtraMessageBox.Show("External Connections have been enabled.\r\n\r\nYou will need to restart this application before attempting to make further changes to your RENSATIX Desktop database.\r\nYou may also need to restart RENSATIX Desktop Services to use the new connection information.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        ShowEnhancedConnectionsInstructionsReport(dataSource, newConnStringBuilder.UserID, newConnStringBuilder.Password);
                    }
                }
            }
            catch (Exception ex)
            {
                // Joins the message with up to two levels of inner exception messages, plus the
                // stack trace, into one error box.
                SplashScreenManager.CloseForm(false);
                string message = ex.Message;
                if (ex.InnerException != null)
                {
                    message = $@"{message}{Environment.NewLine}{ex.InnerException.Message}";
                    if (ex.InnerException.InnerException != null)
                    {
                        message = $@"{message}{Environment.NewLine}{ex.InnerException.InnerException.Message}";
                    }
                }

                XtraMessageBox.Show($@"{message}{Environment.NewLine}{ex.StackTrace}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                SetOptionsEnabledStatus(true);

                SplashScreenManager.CloseForm(false);
            }
        }

        /// <summary>
        /// Reads database info and fills the meter for SQL Server Express only; other editions hide
        /// the meter and its labels. Sizes are multiplied by 1024 before formatting, so they are
        /// treated as kilobytes. For example, used 2,621,440 and allowed 10,485,760 give progress
        /// (int)(0.25*100) = 25 and the text "2.5 GB of 10 GB".
        /// </summary>
        private void DisplayDatabaseCapacityProgressBar(string connectionString)
        {
            try
            {
                DatabaseBackupInfo dbInfo = DatabaseBackupInfo.FillDatabaseInfo(connectionString);

                if (SqlTools.IsSqlExpress(dbInfo))
                {
                    double databaseSize = 0;
                    double usedSpace = 0;
                    double allowedSpace = 0;
                    string sqlServerVersion;
                    string sqlInstanceServiceName;
                    SqlTools.GetDatabaseSize(dbInfo, out usedSpace, out databaseSize, out allowedSpace, out sqlServerVersion, out sqlInstanceServiceName);
                    
                    labelControlSqlVersion.Text = sqlInstanceServiceName;
                    int progress = (int)((usedSpace / allowedSpace) * 100);
                    progressBarControl1.EditValue = progress;
                    labelControlDatabaseSize.Text = $"{BytesToString(usedSpace * 1024)} of {BytesToString(allowedSpace * 1024)}";
                }
                else
                {
                    labelControl3.Visible = false;
                    labelControl4.Visible = false;
                    labelControlDatabaseSize.Visible = false;
                    progressBarControl1.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // On any failure the version label is blanked and the message is attached to the
                // progress bar through the error provider.
                labelControlSqlVersion.Text = "";
                dxErrorProvider1.SetError(progressBarControl1, ex.Message);
            }
        }

        /// <summary>
        /// Formats a byte count with a binary unit: place is the floor of the base-1024 logarithm,
        /// and the value is divided by 1024^place and rounded to two decimals. For example,
        /// 1,572,864 gives a log of about 2.06, so place 2 and 1.5, shown as "1.5 MB". The sign is
        /// reapplied after working on the absolute value. Zero is handled first because its
        /// logarithm has no finite value.
        /// </summary>
        private static String BytesToString(double byteCount)
        {
            string[] suf = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB

            if (byteCount == 0)
                return "0 " + suf[0];

            double bytes = Math.Abs(byteCount);
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 2);

            return string.Format("{0} {1}", Math.Sign(byteCount) * num, suf[place]);
        }

        /// <summary>
        /// Always true for this module, which changes firewall rules and network categories.
        /// </summary>
        public override bool RequiresElevation
        {
            get
            {
                return true;
            }
        }

        public override string ModuleName
        {
            get
            {
                return "Database Service";
            }
        }

        public override string ModuleCaption
        {
            get
            {
                return "Database Service";
            }
        }

        /// <summary>
        /// Overwrites the connections file (append false) with a single connectionStrings element
        /// holding one add entry named ConnectionString, with no XML declaration. Returns false
        /// only for a null or empty string, which leaves the file untouched; write errors propagate
        /// to the caller.
        /// </summary>
        private static bool UpdateConfigurationFileForConnectionString(string connectionString)
        {
            bool success = false;
            string connectionStringsFilename = GetConnectionStringsConfigFile();

            if (!String.IsNullOrEmpty(connectionString))
            {
                using (StreamWriter writer = new StreamWriter(connectionStringsFilename, false))
                {
                    XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };

                    using (var xmlwriter = XmlWriter.Create(writer, settings))
                    {
                        xmlwriter.WriteStartElement("connectionStrings");
                        xmlwriter.WriteStartElement("add");
                        xmlwriter.WriteAttributeString("name", "ConnectionString");
                        xmlwriter.WriteAttributeString("connectionString", connectionString);
                        xmlwriter.WriteEndElement();
                        // Closing the writer also ends the still-open connectionStrings element.
                        xmlwriter.Close();
                    }
                }

                success = true;
            }
            return success;
        }

        /// <summary>
        /// Reads InstallDir from the 32-bit view of HKLM under the application's key. Any failure,
        /// including a missing key or value, is swallowed, and the directory of the running
        /// assembly is used instead.
        /// </summary>
        private static string GetConnectionStringsConfigFile()
        {
            string installDir = null;
            try
            {
                installDir = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\RENSATIX Desktop").GetValue("InstallDir").ToString();
            }
            catch { }

            if (string.IsNullOrEmpty(installDir))
            {
                installDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            return Path.Combine(installDir, CONNECTION_STRINGS_CONFIG_NAME);
        }

        /// <summary>
        /// Fills the report's first three parameters by position (data source, user, password) and
        /// turns off parameter prompting, so the preview opens with them already set. The report is
        /// disposed once the modal preview closes.
        /// </summary>
        private static void ShowEnhancedConnectionsInstructionsReport(string dataSource, string username, string password)
        {
            using (var report = new EnhancedConnectionsInstructionsReport())
            {
                report.ShowPreviewMarginLines = false;
                report.Parameters[0].Value = dataSource;
                report.Parameters[1].Value = username;
                report.Parameters[2].Value = password;
                report.RequestParameters = false;

                report.ShowPreviewDialog();
            }
        }

        /// <summary>
        /// Reprints the instructions from the stored connection string. Integrated security is
        /// refused because there is then no user and password to print. Every exit path re-enables
        /// the controls.
        /// </summary>
        private void labelControlReprintInstructions_Click(object sender, EventArgs e)
        {
            SetOptionsEnabledStatus(false);

            var connString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"]?.ConnectionString;
            var builder = new SqlConnectionStringBuilder(connString);
            if (builder == null)
            {
                XtraMessageBox.Show("Could not parse connection string from file.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetOptionsEnabledStatus(true);
                return;
            }

            if (builder.IntegratedSecurity)
            {
                XtraMessageBox.Show("RENSATIX Desktop is not configured for Enhanced Connections.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetOptionsEnabledStatus(true);
                return;
            }

            ShowEnhancedConnectionsInstructionsReport(builder.DataSource.Replace("(local)", Environment.MachineName), builder.UserID, builder.Password);
            SetOptionsEnabledStatus(true);
        }

        private void labelControl2_Click(object sender, EventArgs e)
        {
            XtraMessageBox.Show("Enhanced Connections allow RENSATIX Desktop Add-On PCs and other Windows user accounts on this PC to connect to the RENSATIX Desktop database.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void labelControl3_Click(object sender, EventArgs e)
        {
            XtraMessageBox.Show("This meter shows the approximate usage of your RENSATIX Desktop database’s file size limit.\r\nAs this meter gets closer to filling up, you will need to upgrade your SQL Server license to another SKU that does not have this limit.\r\nThe limit is imposed by Microsoft SQL Server Express (50 GB for SQL Server 2025, and 10 GB for SQL Server 2022 and earlier), which is the free database engine RENSATIX Desktop is pre-installed with.\r\nRENSATIX does not control this limit, or profit from SQL Server upgrades.\r\n\r\nVisit Microsoft to upgrade your SQL Server license.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information, DefaultBoolean.True);
        }

        /// <summary>
        /// Asks a web API to connect back to this machine on port 1533 with the stored SQL
        /// credentials, which are URL-escaped into the query string. The method is async void, so
        /// exceptions are caught here. The finally block resets the controls, the wait form and the
        /// cursor on every path, including the early returns.
        /// </summary>
        private async void labelTestRemoteConnection_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            SetOptionsEnabledStatus(false);

            try
            {
                SplashScreenManager.ShowForm(this.FindForm(), typeof(MyWaitForm), true, true);
                SplashScreenManager.Default.SetWaitFormCaption("Testing server settings");
                SplashScreenManager.Default.SetWaitFormDescription(@"Please wait...");

                var connString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"]?.ConnectionString;
                var builder = new SqlConnectionStringBuilder(connString);
                if (builder == null)
                {
                    SplashScreenManager.CloseForm(false);
                    XtraMessageBox.Show("Could not parse connection string from file.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (builder.IntegratedSecurity)
                {
                    SplashScreenManager.CloseForm(false);
                    XtraMessageBox.Show("RENSATIX Desktop is not configured for Enhanced Connections.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string userID = Uri.EscapeDataString(builder.UserID ?? string.Empty);
                string password = Uri.EscapeDataString(builder.Password ?? string.Empty);
                string requestUri = $@"https://webapi.example/api/diagnostics/testsqlconnection?port={1533}&userID={userID}&password={password}";
                HttpRequestMessage request = new HttpRequestMessage
                {
                    RequestUri = new Uri(requestUri),
                    Method = HttpMethod.Post
                };

                using (var client = new HttpClient())
                {
                    var response = await client.SendAsync(request);

                    SplashScreenManager.CloseForm(false);
                    if (response.IsSuccessStatusCode)
                    {
                        // The success body is a JSON string; a reply containing "fail" is shown as
                        // an error, anything else as information.
                        string message = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
                        if (message.Contains("fail"))
                        {
                            XtraMessageBox.Show($@"{message}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            XtraMessageBox.Show($@"{message}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // A non-success HTTP status shows only its numeric code.
                        XtraMessageBox.Show($@"RENSATIX Desktop Web API call failed with code {(int)response.StatusCode}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch(Exception ex)
            {
                SplashScreenManager.CloseForm(false);
                XtraMessageBox.Show($@"An error occured while testing connection.{Environment.NewLine}{ex.Message}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                SetOptionsEnabledStatus(true);

                SplashScreenManager.CloseForm(false);

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Enables or disables the controls that start long operations, so a second one cannot
        /// begin while a wait form is shown; the SQL switch is not included.
        /// </summary>
        private void SetOptionsEnabledStatus(bool enabled)
        {
            labelTestRemoteConnection.Enabled = enabled;
            labelControlReprintInstructions.Enabled = enabled;
            toggleSwitchFirewall.Enabled = enabled;
            toggleSwitchRemoteConnections.Enabled = enabled;
        }

        /// <summary>
        /// Sets every connected network that is neither in the target category already nor
        /// domain-authenticated to the given category; domain networks are left unchanged. It then
        /// resyncs the remote and firewall switches.
        /// </summary>
        private void SetNetworkCategory(NLM_NETWORK_CATEGORY category)
        {
            var privateNetworks = networkListManager.GetNetworks(NLM_ENUM_NETWORK.NLM_ENUM_NETWORK_CONNECTED)
                .Cast<INetwork>()
                .Where(n => n.IsConnected &&
                    n.GetCategory() != category &&
                    n.GetCategory() != NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_DOMAIN_AUTHENTICATED);

            foreach (INetwork network in privateNetworks)
            {
                network.SetCategory(category);
            }

            CheckNetworkCategory();
            CheckFirewall();
        }

        /// <summary>
        /// Turning the switch on makes the connected networks private, and off makes them public.
        /// Failures are shown in a message box, and the finally block resyncs both switches so they
        /// show the actual result even after an error.
        /// </summary>
        private void ToggleSwitchRemoteConnections_Toggled(object sender, EventArgs e)
        {
            if (suspendToggleEvents) return;

            try
            {
                if (toggleSwitchRemoteConnections.IsOn)
                {
                    SetNetworkCategory(NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PRIVATE);
                }
                else
                {
                    SetNetworkCategory(NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PUBLIC);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show($"Error while setting network category.\r\n{ex.Message}", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                CheckNetworkCategory();
                CheckFirewall();
            }
        }

        /// <summary>
        /// On opens UDP 1434 ("SQL Server Browser") and TCP 1533 for all scopes and IP versions;
        /// off removes both rules. If the firewall is disabled, nothing changes and the user is
        /// told. Either way CheckFirewall runs last, so the switch matches the port state actually
        /// found.
        /// </summary>
        private void ToggleSwitchFirewall_Toggled(object sender, EventArgs e)
        {
            if (suspendToggleEvents) return;

            FirewallIPVersion ipVersion = FirewallIPVersion.Any;
            if (toggleSwitchFirewall.IsOn)
            {
                SetOptionsEnabledStatus(false);

                SplashScreenManager.ShowForm(FindForm(), typeof(MyWaitForm), true, true, false);
                SplashScreenManager.Default.SetWaitFormCaption("Configuring Windows Firewall");
                SplashScreenManager.Default.SetWaitFormDescription(@"Please wait...");

                if (FirewallManager.IsFirewallEnabled())
                {
                    FirewallManager.GloballyOpenPort("SQL Server Browser", 1434, FirewallScope.All, FirewallProtocol.Udp, ipVersion);
                    FirewallManager.GloballyOpenPort("SQL Server (RENSATIX Desktop)", 1533, FirewallScope.All, FirewallProtocol.Tcp, ipVersion);

                    SplashScreenManager.CloseForm(false);
                }
                else
                {
                    SplashScreenManager.CloseForm(false);
                    XtraMessageBox.Show($"Windows Firewall is not enabled.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                SetOptionsEnabledStatus(true);

                CheckFirewall();
            }
            else
            {
                SplashScreenManager.ShowForm(FindForm(), typeof(MyWaitForm), true, true, false);
                SplashScreenManager.Default.SetWaitFormCaption("Configuring Windows Firewall");
                SplashScreenManager.Default.SetWaitFormDescription(@"Please wait...");

                if (FirewallManager.IsFirewallEnabled())
                {
                    FirewallManager.RemovePort(1434, FirewallProtocol.Udp);
                    FirewallManager.RemovePort(1533, FirewallProtocol.Tcp);

                    SplashScreenManager.CloseForm(false);
                }
                else
                {
                    SplashScreenManager.CloseForm(false);
                    XtraMessageBox.Show($"Windows Firewall is not enabled.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                SetOptionsEnabledStatus(true);

                CheckFirewall();
            }
        }

        /// <summary>
        /// Only turning the switch on acts. CheckSqlAuthentication may set it back to off, and that
        /// second Toggled returns at the off test instead of starting another switch. Passing
        /// sqlAuthenticationSwitched keeps the switch on after a successful change; otherwise it
        /// follows the stored connection string.
        /// </summary>
        private void ToggleSwitchSqlConnections_Toggled(object sender, EventArgs e)
        {
            if (suspendToggleEvents || !toggleSwitchSqlConnections.IsOn) return;

            SwitchToSqlAuthentication();
            CheckSqlAuthentication(sqlAuthenticationSwitched);
        }

        /// <summary>
        /// Disposes the designer components, including the error provider, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the controls, places them in a scrollable panel that fills the
        /// module, and wires the Toggled and Click handlers. The service name set here is
        /// overwritten in the constructor. The size label text is overwritten by
        /// DisplayDatabaseCapacityProgressBar for SQL Server Express.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DatabaseServiceModule));
            xtraScrollableControl1 = new XtraScrollableControl();
            labelControlSqlVersion = new LabelControl();
            toggleSwitchSqlConnections = new ToggleSwitch();
            toggleSwitchFirewall = new ToggleSwitch();
            labelControl1 = new LabelControl();
            toggleSwitchRemoteConnections = new ToggleSwitch();
            labelTestRemoteConnection = new LabelControl();
            labelControl3 = new LabelControl();
            labelControlReprintInstructions = new LabelControl();
            labelControlDatabaseSize = new LabelControl();
            progressBarControl1 = new ProgressBarControl();
            labelControl4 = new LabelControl();
            serviceControl = new ServiceControlUserControl();
            dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(components);
            xtraScrollableControl1.SuspendLayout();
            ((ISupportInitialize)toggleSwitchSqlConnections.Properties).BeginInit();
            ((ISupportInitialize)toggleSwitchFirewall.Properties).BeginInit();
            ((ISupportInitialize)toggleSwitchRemoteConnections.Properties).BeginInit();
            ((ISupportInitialize)progressBarControl1.Properties).BeginInit();
            ((ISupportInitialize)dxErrorProvider1).BeginInit();
            SuspendLayout();
            // 
            // xtraScrollableControl1
            // 
            xtraScrollableControl1.Controls.Add(labelControlSqlVersion);
            xtraScrollableControl1.Controls.Add(toggleSwitchSqlConnections);
            xtraScrollableControl1.Controls.Add(toggleSwitchFirewall);
            xtraScrollableControl1.Controls.Add(labelControl1);
            xtraScrollableControl1.Controls.Add(toggleSwitchRemoteConnections);
            xtraScrollableControl1.Controls.Add(labelTestRemoteConnection);
            xtraScrollableControl1.Controls.Add(labelControl3);
            xtraScrollableControl1.Controls.Add(labelControlReprintInstructions);
            xtraScrollableControl1.Controls.Add(labelControlDatabaseSize);
            xtraScrollableControl1.Controls.Add(progressBarControl1);
            xtraScrollableControl1.Controls.Add(labelControl4);
            xtraScrollableControl1.Controls.Add(serviceControl);
            xtraScrollableControl1.Dock = DockStyle.Fill;
            xtraScrollableControl1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
            xtraScrollableControl1.Name = "xtraScrollableControl1";
            xtraScrollableControl1.Size = new System.Drawing.Size(632, 425);
            xtraScrollableControl1.TabIndex = 20;
            // 
            // labelControlSqlVersion
            // 
            labelControlSqlVersion.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            labelControlSqlVersion.Appearance.Options.UseFont = true;
            labelControlSqlVersion.Location = new System.Drawing.Point(5, 409);
            labelControlSqlVersion.Name = "labelControlSqlVersion";
            labelControlSqlVersion.Size = new System.Drawing.Size(91, 13);
            labelControlSqlVersion.TabIndex = 35;
            labelControlSqlVersion.Text = "SQLServerVersion";
            // 
            // toggleSwitchSqlConnections
            // 
            toggleSwitchSqlConnections.Location = new System.Drawing.Point(5, 318);
            toggleSwitchSqlConnections.Name = "toggleSwitchSqlConnections";
            toggleSwitchSqlConnections.Properties.AllowFocused = false;
            toggleSwitchSqlConnections.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            toggleSwitchSqlConnections.Properties.Appearance.Options.UseFont = true;
            toggleSwitchSqlConnections.Properties.OffText = "Connections from other users are disabled (Windows Authentication)";
            toggleSwitchSqlConnections.Properties.OnText = "Connections from other users are enabled (SQL Authentication)";
            toggleSwitchSqlConnections.Size = new System.Drawing.Size(560, 19);
            toggleSwitchSqlConnections.TabIndex = 34;
            toggleSwitchSqlConnections.Toggled += new EventHandler(ToggleSwitchSqlConnections_Toggled);
            // 
            // toggleSwitchFirewall
            // 
            toggleSwitchFirewall.Location = new System.Drawing.Point(5, 380);
            toggleSwitchFirewall.Name = "toggleSwitchFirewall";
            toggleSwitchFirewall.Properties.AllowFocused = false;
            toggleSwitchFirewall.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            toggleSwitchFirewall.Properties.Appearance.Options.UseFont = true;
            toggleSwitchFirewall.Properties.OffText = "Windows Firewall is blocking connections to this service";
            toggleSwitchFirewall.Properties.OnText = "Windows Firewall is allowing connections to this service";
            toggleSwitchFirewall.Size = new System.Drawing.Size(386, 19);
            toggleSwitchFirewall.TabIndex = 33;
            toggleSwitchFirewall.Toggled += new EventHandler(ToggleSwitchFirewall_Toggled);
            // 
            // labelControl1
            // 
            labelControl1.AllowHtmlString = true;
            labelControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControl1.Location = new System.Drawing.Point(5, 258);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(617, 51);
            labelControl1.TabIndex = 32;
            labelControl1.Text = resources.GetString("labelControl1.Text");
            // 
            // toggleSwitchRemoteConnections
            // 
            toggleSwitchRemoteConnections.Location = new System.Drawing.Point(5, 349);
            toggleSwitchRemoteConnections.Name = "toggleSwitchRemoteConnections";
            toggleSwitchRemoteConnections.Properties.AllowFocused = false;
            toggleSwitchRemoteConnections.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            toggleSwitchRemoteConnections.Properties.Appearance.Options.UseFont = true;
            toggleSwitchRemoteConnections.Properties.OffText = "Connections from other PCs are disabled (Public Network)";
            toggleSwitchRemoteConnections.Properties.OnText = "Connections from other PCs are enabled (Private Network)";
            toggleSwitchRemoteConnections.Size = new System.Drawing.Size(386, 19);
            toggleSwitchRemoteConnections.TabIndex = 31;
            toggleSwitchRemoteConnections.Toggled += new EventHandler(ToggleSwitchRemoteConnections_Toggled);
            // 
            // labelTestRemoteConnection
            // 
            labelTestRemoteConnection.AllowHtmlString = true;
            labelTestRemoteConnection.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelTestRemoteConnection.Appearance.Options.UseFont = true;
            labelTestRemoteConnection.Cursor = Cursors.Hand;
            labelTestRemoteConnection.Location = new System.Drawing.Point(397, 381);
            labelTestRemoteConnection.Name = "labelTestRemoteConnection";
            labelTestRemoteConnection.Padding = new Padding(0, 5, 5, 5);
            labelTestRemoteConnection.Size = new System.Drawing.Size(213, 23);
            labelTestRemoteConnection.TabIndex = 29;
            labelTestRemoteConnection.Text = "<u>Test connections from external networks</u>";
            labelTestRemoteConnection.Click += new EventHandler(labelTestRemoteConnection_Click);
            // 
            // labelControl3
            // 
            labelControl3.AllowHtmlString = true;
            labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControl3.Appearance.Options.UseFont = true;
            labelControl3.Cursor = Cursors.Hand;
            labelControl3.Location = new System.Drawing.Point(5, 228);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new System.Drawing.Size(63, 13);
            labelControl3.TabIndex = 28;
            labelControl3.Text = "<u>What's this?</u>";
            labelControl3.Click += new EventHandler(labelControl3_Click);
            // 
            // labelControlReprintInstructions
            // 
            labelControlReprintInstructions.AllowHtmlString = true;
            labelControlReprintInstructions.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControlReprintInstructions.Appearance.Options.UseFont = true;
            labelControlReprintInstructions.Cursor = Cursors.Hand;
            labelControlReprintInstructions.Location = new System.Drawing.Point(397, 349);
            labelControlReprintInstructions.Name = "labelControlReprintInstructions";
            labelControlReprintInstructions.Padding = new Padding(0, 5, 5, 5);
            labelControlReprintInstructions.Size = new System.Drawing.Size(168, 23);
            labelControlReprintInstructions.TabIndex = 26;
            labelControlReprintInstructions.Text = "<u>Reprint connection instructions</u>";
            labelControlReprintInstructions.Click += new EventHandler(labelControlReprintInstructions_Click);
            // 
            // labelControlDatabaseSize
            // 
            labelControlDatabaseSize.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControlDatabaseSize.Appearance.Options.UseFont = true;
            labelControlDatabaseSize.Location = new System.Drawing.Point(541, 206);
            labelControlDatabaseSize.Name = "labelControlDatabaseSize";
            labelControlDatabaseSize.Size = new System.Drawing.Size(71, 13);
            labelControlDatabaseSize.TabIndex = 24;
            labelControlDatabaseSize.Text = "0 GB of 10 GB";
            // 
            // progressBarControl1
            // 
            progressBarControl1.Location = new System.Drawing.Point(5, 204);
            progressBarControl1.Name = "progressBarControl1";
            progressBarControl1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            progressBarControl1.Properties.EndColor = System.Drawing.Color.Red;
            progressBarControl1.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
            progressBarControl1.Properties.ShowTitle = true;
            progressBarControl1.Size = new System.Drawing.Size(530, 18);
            progressBarControl1.TabIndex = 21;
            // 
            // labelControl4
            // 
            labelControl4.AllowHtmlString = true;
            labelControl4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            labelControl4.Appearance.Options.UseFont = true;
            labelControl4.AutoSizeMode = LabelAutoSizeMode.Vertical;
            labelControl4.Location = new System.Drawing.Point(5, 160);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new System.Drawing.Size(617, 38);
            labelControl4.TabIndex = 20;
            labelControl4.Text = "<size=+5>Database usage meter</size><br>This meter shows the <i>approximate</i> usage of your RENSATIX Desktop database’s file size limit.";
            // 
            // serviceControl
            // 
            serviceControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            serviceControl.Location = new System.Drawing.Point(3, 3);
            serviceControl.Name = "serviceControl";
            serviceControl.ServiceDescription = resources.GetString("serviceControl.ServiceDescription");
            serviceControl.ServiceName = "MSSQL$RENSATIX";
            serviceControl.Size = new System.Drawing.Size(619, 160);
            serviceControl.TabIndex = 9;
            // 
            // dxErrorProvider1
            // 
            dxErrorProvider1.ContainerControl = this;
            // 
            // DatabaseServiceModule
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(xtraScrollableControl1);
            Name = "DatabaseServiceModule";
            Size = new System.Drawing.Size(632, 425);
            xtraScrollableControl1.ResumeLayout(false);
            xtraScrollableControl1.PerformLayout();
            ((ISupportInitialize)toggleSwitchSqlConnections.Properties).EndInit();
            ((ISupportInitialize)toggleSwitchFirewall.Properties).EndInit();
            ((ISupportInitialize)toggleSwitchRemoteConnections.Properties).EndInit();
            ((ISupportInitialize)progressBarControl1.Properties).EndInit();
            ((ISupportInitialize)dxErrorProvider1).EndInit();
            ResumeLayout(false);
        }
    }
}
