/*
 * Installs a Windows service that runs under LocalSystem and keeps its start mode across a
 * reinstall. Before uninstall, the service's WMI StartMode text is written under HKLM
 * Software\RENSATIX Desktop in the 32-bit view. When the installer is next built, the constructor
 * reads that text back and maps it to StartType before installation runs. After the install is
 * committed, the Committed handler starts the service if it is Automatic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Management;


namespace ZalnoRo.Services.Backup
{
    /// <summary>
    /// The start mode is carried across a reinstall. It is saved to the registry before uninstall
    /// and read back when the installer is built.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the service's settings; the constructor and both event handlers read its
        /// ServiceName, and the Committed handler reads its StartType.
        /// </summary>
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;

        public ProjectInstaller()
        {
            // Must run before the registry read below, because the value name is built from
            // serviceInstaller1.ServiceName, which is set here.
            InitializeComponent();

            // Used when the key or value is missing or the read throws, so a fresh install is
            // Automatic.
            string startMode = "Auto";

            #region Get and set the Start Mode

            // Registry errors are swallowed, so building the installer never fails on them and
            // startMode keeps its last value.
            try
            {
                // Reading and writing both use the 32-bit registry view so they reach the same
                // key.
                RegistryKey rootRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                rootRegKey = rootRegKey.OpenSubKey(@"Software\RENSATIX Desktop");
                // OpenSubKey returns null when the key does not exist, and the default then
                // stands.
                if (rootRegKey != null)
                {
                    // A missing value keeps the default start mode.
                    startMode = Convert.ToString(rootRegKey.GetValue(this.serviceInstaller1.ServiceName + "StartMode", startMode));
                }
            }
            catch { }

            // Values other than these three leave StartType at the ServiceInstaller default.
            if (startMode == "Auto")
            {
                this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            }
            else if (startMode == "Manual")
            {
                this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Manual;
            }
            else if (startMode == "Disabled")
            {
                this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Disabled;
            }

            #endregion
        }

        /// <summary>
        /// Saves the service's current StartMode as reported by WMI. All errors are ignored so the
        /// uninstall can proceed.
        /// </summary>
        private void serviceInstaller1_BeforeUninstall(object sender, InstallEventArgs e)
        {
            #region Store the Start Mode

            try
            {
               ServiceController sc = new ServiceController(this.serviceInstaller1.ServiceName);

                if (sc != null)
                {
                    // A path of the form Win32_Service.Name='<service name>' binds to that one
                    // service instance; reading a property fetches it from WMI.
                    using (ManagementObject mngmntService = new ManagementObject(new ManagementPath(string.Format("Win32_Service.Name='{0}'", this.serviceInstaller1.ServiceName))))
                    {
                        try
                        {
                            // WMI reports text such as Auto, Manual or Disabled, the same strings
                            // the constructor matches, so the value round-trips unchanged.
                            string firmwareResult = mngmntService["StartMode"].ToString();

                            RegistryKey rootRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                            // Opened writable but never created here, so when the key is missing
                            // nothing is saved.
                            RegistryKey regKey = rootRegKey.OpenSubKey(@"Software\RENSATIX Desktop", true);
                            if (regKey != null)
                            {
                                // Stored as a string under ServiceName + "StartMode", the same
                                // value name the constructor reads.
                                regKey.SetValue(sc.ServiceName + "StartMode", firmwareResult, RegistryValueKind.String);
                            }
                            regKey.Close();
                            rootRegKey.Close();
                        }
                        catch { }
                    }
                }
            }
            catch { }

            #endregion
        }

        /// <summary>
        /// Raised after the install is committed, when the service is registered and can be opened
        /// by name.
        /// </summary>
        private void serviceInstaller1_Committed(object sender, InstallEventArgs e)
        {
            // Only a ServiceInstaller sender is acted on; any other sender is ignored.
            ServiceInstaller installer = sender as ServiceInstaller;

            // Only an Automatic service is started right after installation.
            if (installer != null && installer.StartType == ServiceStartMode.Automatic)
            {
                ServiceController sc = new ServiceController(installer.ServiceName);
                sc.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ServiceName must match the one in BackupServiceWin. The service runs under the
        /// LocalSystem account.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "RENSATIX Desktop Backup Service";
            this.serviceInstaller1.DisplayName = "RENSATIX Desktop Backup Service";
            this.serviceInstaller1.ServiceName = "REV23DesktopBackupService";
            this.serviceInstaller1.Committed += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_Committed);
            this.serviceInstaller1.BeforeUninstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_BeforeUninstall);
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceInstaller1,
            this.serviceProcessInstaller1});
        }
    }
}
