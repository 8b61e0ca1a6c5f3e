/*
 * Installs the integration service under LocalSystem, with the same start-mode handling as the
 * backup service installer. Before uninstall, the WMI StartMode is saved under HKLM
 * Software\RENSATIX Desktop in the 32-bit view. The constructor reads it back to choose StartType
 * for the next install, and an Automatic service is started once the install is committed.
 */
using Microsoft.Win32;
using System.ComponentModel;
using System.Configuration.Install;
using System.Management;
using System.ServiceProcess;

namespace ZalnoRo.Services.Integration {
    [RunInstaller(true)]
    public class ProjectInstaller : Installer {
        private System.ComponentModel.IContainer components = null;
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;
        public ProjectInstaller() {
            // Must come before the registry read, whose value name is built from
            // serviceInstaller1.ServiceName.
            this.InitializeComponent();
            // Default for a fresh install, a missing value or a failed read.
            string startMode = "Auto";
            try {
                RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                localKey = localKey.OpenSubKey(@"Software\RENSATIX Desktop");
                if (localKey != null) {
                    // GetValue returns the default passed in when the value is missing, so
                    // startMode stays "Auto".
                    startMode = System.Convert.ToString(localKey.GetValue(this.serviceInstaller1.ServiceName + "StartMode", startMode));
                }
            } catch {
            }
            // Any other stored text, such as Boot or System from WMI, leaves StartType at the
            // ServiceInstaller default.
            if (startMode == "Auto") {
                this.serviceInstaller1.StartType = ServiceStartMode.Automatic;
            } else if (startMode == "Manual") {
                this.serviceInstaller1.StartType = ServiceStartMode.Manual;
            } else if (startMode == "Disabled") {
                this.serviceInstaller1.StartType = ServiceStartMode.Disabled;
            }
        }
        private void serviceInstaller1_BeforeUninstall(object sender, System.Configuration.Install.InstallEventArgs e) {
            try {
                ServiceController sc = new ServiceController(this.serviceInstaller1.ServiceName);
                if (sc != null) {
                    string query = string.Format(@"Win32_Service.Name='{0}'", this.serviceInstaller1.ServiceName);
                    using (ManagementObject wmiService = new ManagementObject(new ManagementPath(query))) {
                        try {
                            // WMI text like Auto or Manual, which the constructor compares against
                            // when the service is installed again.
                            string startMode = wmiService["StartMode"].ToString();
                            RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                            // Opened writable but not created, so nothing is saved when the key is
                            // missing.
                            RegistryKey key = localKey.OpenSubKey(@"Software\RENSATIX Desktop", true);
                            if (key != null) {
                                // Written as a string under ServiceName + "StartMode", the name
                                // the constructor reads.
                                key.SetValue(sc.ServiceName + "StartMode", startMode, RegistryValueKind.String);
                                key.Close();
                            }
                            localKey.Close();
                        } catch {
                        }
                    }
                }
            } catch {
            }
        }
        private void serviceInstaller1_Committed(object sender, System.Configuration.Install.InstallEventArgs e) {
            ServiceInstaller serviceInstaller = sender as ServiceInstaller;
            // Only an Automatic service is started after commit; Manual and Disabled services are
            // left stopped.
            if (serviceInstaller != null && serviceInstaller.StartType == ServiceStartMode.Automatic) {
                ServiceController serviceController = new ServiceController(serviceInstaller.ServiceName);
                serviceController.Start();
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The service names and the LocalSystem account are fixed here, and ServiceName also forms
        /// the registry value name used above.
        /// </summary>
        private void InitializeComponent() {
            this.serviceProcessInstaller1 = new ServiceProcessInstaller();
            this.serviceInstaller1 = new ServiceInstaller();
            this.serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            this.serviceInstaller1.Description = "RENSATIX Desktop Integration Service";
            this.serviceInstaller1.DisplayName = "RENSATIX Desktop Integration Service";
            this.serviceInstaller1.ServiceName = "REV23DesktopIntegrationService";
            this.serviceInstaller1.Committed += new InstallEventHandler(this.serviceInstaller1_Committed);
            this.serviceInstaller1.BeforeUninstall += new InstallEventHandler(this.serviceInstaller1_BeforeUninstall);
            this.Installers.AddRange(new Installer[] { this.serviceProcessInstaller1, this.serviceInstaller1 });
        }
    }
}
