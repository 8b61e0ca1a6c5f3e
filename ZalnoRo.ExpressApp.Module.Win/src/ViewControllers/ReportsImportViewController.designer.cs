using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.ReportsV2;
using ZalnoRo.Common.Win.Forms;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraReports.UI;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class ReportsImportViewController : ViewController {

        const string FileOpenDialogFilter = "RENSATIX Desktop Report Files|*.repx";

        public enum ReportOverwriteMode { Always, Ask, Never };

        private System.ComponentModel.IContainer components;
        private SimpleAction simpleActionImportReports;

        public ReportsImportViewController() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated() {
            base.OnActivated();
            simpleActionImportReports.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(ReportData), SecurityOperations.Create)));
        }

        private void simpleActionImportReport_Execute(object sender, SimpleActionExecuteEventArgs e) {
            using (OpenFileDialog openFileDialog = new OpenFileDialog()) {
                openFileDialog.Title = "Import Reports";
                openFileDialog.Filter = FileOpenDialogFilter;
                openFileDialog.Multiselect = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK) {
                    SplashScreenManager.ShowForm(((Control)View.Control).FindForm(), typeof(ZalnoRoWaitForm), true, true);
                    SplashScreenManager.Default.SetWaitFormCaption(String.Format("Analyzing {0} report(s).", openFileDialog.FileNames.Length));
                    SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                    ImportReports(openFileDialog.FileNames);
                    View.ObjectSpace.Refresh();
                    SplashScreenManager.CloseForm(false);
                }
            }
        }

        private static void CreateReport(IObjectSpace os, string fileName, ReportOverwriteMode overwriteMode) {
            ReportDataV2 reportData = os.CreateObject<ReportDataV2>();
            XtraReport report = new XtraReport();
            report.LoadLayoutFromXml(fileName);
            ((ReportStorageBase)ReportDataProvider.ReportsStorage).SaveReport(reportData, report);
            reportData.Save();
        }

        private void ImportReports(string[] fileNames) {
            IObjectSpace os = Application.CreateObjectSpace(typeof(ReportDataV2));
            int count = 0;
            SplashScreenManager.Default.SetWaitFormCaption(String.Format("Analyzed {0} of {0} report(s).", fileNames.Length));
            SplashScreenManager.Default.SetWaitFormDescription("Importing now. Please wait...");
            try {
                Array.ForEach(
                    fileNames,
                    (fileName) => {
                        CreateReport(os, fileName, ReportOverwriteMode.Ask);
                        SplashScreenManager.Default.SetWaitFormCaption(String.Format("Imported {0} of {1} report(s).", ++count, fileNames.Length));
                        SplashScreenManager.Default.SetWaitFormDescription(Path.GetFileNameWithoutExtension(fileName));
                    }
                );
                os.CommitChanges();
            }
            catch (Exception e) {
                os.Rollback(true);
                SplashScreenManager.CloseForm(true);
                Application.ShowMessage("Importing Report(s) Failed", e.Message, InformationType.Error);
            }
            finally {
                os.Dispose();
                os = null;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            simpleActionImportReports = new SimpleAction(components);
            simpleActionImportReports.Caption = "Import Reports";
            simpleActionImportReports.Category = "ObjectsCreation";
            simpleActionImportReports.ConfirmationMessage = null;
            simpleActionImportReports.Id = "ImportReports";
            simpleActionImportReports.ImageName = "Action_Import_Report";
            simpleActionImportReports.ToolTip = "Imports RENSATIX Desktop reports saved to your local file system into your database.";
            simpleActionImportReports.Execute += new SimpleActionExecuteEventHandler(simpleActionImportReport_Execute);
            Actions.Add(simpleActionImportReports);
            TargetObjectType = typeof(ReportDataV2);
            TargetViewId = "ReportDataV2_ListView";
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.ListView;
            TypeOfView = typeof(DevExpress.ExpressApp.ListView);
        }
    }

}
