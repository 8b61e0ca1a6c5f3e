/*
 * Customizes the classic Reports module on Windows. New reports opened in the designer get a
 * default font and the embedded style sheet. Previews of report data types that carry a
 * LocationContextCriteria attribute are filtered by that attribute's criteria, in addition to any
 * criteria passed in.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Reports.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using System;
using System.Reflection;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class MyWinReportServiceController : WinReportServiceController
    {
        protected override void OnActivated() {
            base.OnActivated();
            base.CustomShowDesignForm += MyWinReportServiceController_CustomShowDesignForm;            
        }

        private void MyWinReportServiceController_CustomShowDesignForm(object sender, CustomShowDesignFormEventArgs e) {
            // Only reports that are not yet saved are styled, so existing layouts keep their own
            // font and styles.
            if(e.ReportDataObjectSpace.IsNewObject(e.ReportData)) {
                using(System.IO.Stream stream = this.GetType().Assembly.GetManifestResourceStream("ZalnoRo.ExpressApp.Module.Win.EmbeddedReportStyleSheets.ZalnoRoStyleSheet.repss")) {
                    e.Report.Font = new System.Drawing.Font("Calibri", 11F);
                    ((XtraReport)e.Report).StyleSheet.LoadFromStream(stream);
                }
            }
        }
        protected override void ShowPreviewCore(IReportData reportData, CriteriaOperator criteria) {
            // When no user is authenticated, the preview is never shown.
            if (DevExpress.ExpressApp.SecuritySystem.IsAuthenticated)
            {
                string aggregatedString = string.Empty;
                Type dataType = ((IXtraReportData)reportData).DataType;
                if (typeof(BaseObject).IsAssignableFrom(dataType))
                {
                    // With several attributes the last one enumerated wins; types not deriving
                    // from BaseObject are not checked at all.
                    Array.ForEach(dataType.GetCustomAttributes(typeof(LocationContextCriteriaAttribute), true), attr => {
                        aggregatedString = ((LocationContextCriteriaAttribute)attr).LocationCriteria;
                    });
                }
                if (!string.IsNullOrEmpty(aggregatedString))
                {
                    DevExpress.Data.Filtering.CriteriaOperator placeCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(aggregatedString);
                    // Equality is tested through object.Equals because CriteriaOperator overloads
                    // ==. Existing criteria are ANDed with the location criteria, e.g. [Amount] >
                    // 0 becomes [Amount] > 0 AND the location condition, while null criteria are
                    // replaced by it.
                    if (!object.Equals(criteria, null))
                    {
                        criteria = new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.And, new DevExpress.Data.Filtering.CriteriaOperator[2] { criteria, placeCriteria });
                    }
                    else
                    {
                        criteria = placeCriteria;
                    }
                }
                base.ShowPreviewCore(reportData, criteria);
            }
        }
    }
}
