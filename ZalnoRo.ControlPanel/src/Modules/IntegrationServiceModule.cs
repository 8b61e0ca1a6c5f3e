/*
 * A control panel module for the integration service. It reports that it requires elevation and
 * gives the base module its name and caption. When the hosted service control raises its start or
 * restart click event, the module saves its settings. A Show Log button opens the service's log
 * file, or reports that the file is missing.
 */
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using System;
using ZalnoRo.ControlPanel.BaseModules;

namespace ZalnoRo.ControlPanel.Modules
{
    public partial class IntegrationServiceModule : BaseModule
    {
        public IntegrationServiceModule()
        {
            InitializeComponent();
        }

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
                return "Integration Service";
            }
        }

        public override string ModuleCaption
        {
            get
            {
                return "Integration Service";
            }
        }

        private void serviceControl_StartServiceClick(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void serviceControl_RestartServiceClick(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void windowsUiButtonPanel1_ButtonClick(object sender, ButtonEventArgs e)
        {
            // The path is built from the common application data folder plus a fixed relative path
            // that starts with a backslash.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\RENSATIX Desktop\Logs\Services\Integration\integration.log";

            // The button is matched by caption, so this must stay equal to the designer's button
            // text.
            if (((WindowsUIButton)e.Button).Properties.Caption == "Show Log")
            {
                if (System.IO.File.Exists(folder))
                {
                    // The path to the existing log is passed to Process.Start.
                    System.Diagnostics.Process.Start(folder);
                }
                else
                {
                    XtraMessageBox.Show(string.Format("{0} does not exist.",folder));
                }
            }
        }
    }
}
