/*
 * Loads a stored report through the activity's object space, optionally binds it to one target
 * object, and returns it for later activities to set parameters on or export.
 */
using System;
using System.Activities;
using DevExpress.XtraReports.UI;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Workflow.Activities;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class GenerateReport : ObjectSpaceActivityBase
{
    [RequiredArgument]
    public InArgument<ReportData> ReportData { get; set; }
    public InArgument<Object> TargetObject { get; set; }
    public OutArgument<DevExpress.ExpressApp.Reports.XafReport> XafReport { get; set; }    
    protected override void Execute(NativeActivityContext context)
    {
        var report = ReportData.Get(context).LoadReport(GetObjectSpace(context));
        var target = TargetObject.Get(context);
        if (target != null)
        {
            // A single-element array makes the target the report's only data row; without a
            // target, the report keeps its loaded data source.
            report.DataSource = new object[] { target };
        }
        // Turns off the parameter prompt so that building the report's document does not stop to
        // ask for values.
        report.RequestParameters = false;
        XafReport.Set(context, report);
    }
}
