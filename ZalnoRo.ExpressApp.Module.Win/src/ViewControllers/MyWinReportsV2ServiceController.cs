/*
 * Customizes the ReportsV2 service on Windows. New report handles get a default designer font. The
 * report wizard is replaced by loading a report for a freshly created data object and opening it
 * straight in the designer under a new report handle.
 */
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.ReportsV2.Win;
using DevExpress.XtraReports.UI;
using System;
using DevExpress.Persistent.Base.ReportsV2;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class MyWinReportsV2ServiceController : WinReportServiceController
    {
        protected override void OnActivated() {
            base.OnActivated();
            base.CustomShowDesignForm += MyWinReportsV2ServiceController_CustomShowDesignForm;            
        }

        private void MyWinReportsV2ServiceController_CustomShowDesignForm(object sender, CustomShowDesignFormEventArgs e) {
            if (ReportDataProvider.ReportsStorage.IsNewReportHandle(e.ReportHandle)) {
                e.Report.Font = new System.Drawing.Font("Calibri", 11F);
                using (System.IO.Stream stream = this.GetType().Assembly.GetManifestResourceStream("ZalnoRo.ExpressApp.Module.Win.EmbeddedReportStyleSheets.ZalnoRoStyleSheet.repss")) {
                }
            }
        }

        /// <summary>
        /// The object space is disposed when the designer call returns, and nothing here commits
        /// the created data object; it only feeds LoadReport.
        /// </summary>
        protected override void ShowWizardCore(Type reportDataType) {
            using (var os = Application.CreateObjectSpace(reportDataType)) {
                IReportDataV2 reportData = (IReportDataV2)os.CreateObject(reportDataType);
                XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(reportData);
                // The designer receives a fresh handle created for the data type, not one tied to
                // an existing stored report.
                string reportContainerHandle = ReportDataProvider.ReportsStorage.CreateNewReportHandle(reportDataType);
                ShowDesignerCore(report, reportContainerHandle);
            }
        }

        protected override void ShowReportPreviewCore(string reportContainerHandle, DevExpress.ExpressApp.ReportsV2.ReportParametersObjectBase parametersObject, DevExpress.Data.Filtering.CriteriaOperator criteria, bool canApplyCriteria, DevExpress.Xpo.SortProperty[] sortProperty, bool canApplySortProperty, DevExpress.ExpressApp.ShowViewParameters showViewParameters) {
            // Previews pass through unchanged to the base implementation.
            base.ShowReportPreviewCore(reportContainerHandle, parametersObject, criteria, canApplyCriteria, sortProperty, canApplySortProperty, showViewParameters);            
        }
    }
}
