/*
 * Adds an Import Dashboards action to the root list view of DashboardData that lets the user pick
 * one or more XML files and stores each as a dashboard record. InitializeComponent creates the
 * action inside the components container and sets the controller's targeting; Dispose releases
 * that container. The import shows a wait form over the view's window while the files are added,
 * then commits and refreshes the list.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraSplashScreen;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Managers;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class DashboardDataActionsViewController : ViewController
    {
        private IContainer components;
        private SimpleAction simpleActionImportDashboard;

        public DashboardDataActionsViewController()
        {
            InitializeComponent();
        }

        void simpleActionImportDashboard_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog
            {
                Title = "Import Dashboard",
                Filter = "RENSATIX Desktop Dashboard Files|*.xml",
                Multiselect = true
            };

            using (fd)
            {
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    // The wait form's owner is the window that contains the view's control; the
                    // finally block closes it even if an import throws.
                    SplashScreenManager.ShowForm(((System.Windows.Forms.Control)View.Control).FindForm(), typeof(ZalnoRoWaitForm), true, true);
                    try
                    {
                        // The caption shows how many files were selected, for example "Analyzing 3
                        // dashoard(s)." for three files.
                        SplashScreenManager.Default.SetWaitFormCaption(String.Format("Analyzing {0} dashoard(s).", fd.FileNames.Length));
                        SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                        foreach (string file in fd.FileNames)
                        {
                            // Each record is named after its file without the extension, so
                            // Sales.xml becomes "Sales".
                            DashboardManager.AddDashboardDataFromFile<DashboardData>(ObjectSpace, Path.GetFileNameWithoutExtension(file), file);
                        }
                        // All selected files are committed in one call after the loop; an exception
                        // while adding leaves nothing committed, and the wait form is closed below.
                        View.ObjectSpace.CommitChanges();
                        // Refresh reloads the list so the newly committed dashboards appear.
                        View.ObjectSpace.Refresh();
                    }
                    finally
                    {
                        SplashScreenManager.CloseForm(false);
                    }
                }

            }
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            // The components container owns the import action, so disposing it also disposes the
            // action.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionImportDashboard = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);

            this.simpleActionImportDashboard.Caption = "Import Dashboards";
            this.simpleActionImportDashboard.Category = "ObjectsCreation";
            this.simpleActionImportDashboard.ConfirmationMessage = null;
            this.simpleActionImportDashboard.Id = "ImportDashboard";
            this.simpleActionImportDashboard.ImageName = "Action_Import_Dashboard";
            this.simpleActionImportDashboard.ToolTip = null;
            this.simpleActionImportDashboard.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionImportDashboard_Execute);

            this.Actions.Add(this.simpleActionImportDashboard);
            this.TargetObjectType = typeof(DevExpress.Persistent.BaseImpl.DashboardData);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
        }
        #endregion
    }
}
