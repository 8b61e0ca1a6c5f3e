/*
 * Sets the value of one named parameter on a report, such as one produced by GenerateReport.
 */
using System;
using System.Activities;
using DevExpress.ExpressApp.Reports;
using DevExpress.XtraReports.UI;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class SetReportParameter : CodeActivity
{
    [RequiredArgument]
    public InArgument<XafReport> XafReport { get; set; }
    [RequiredArgument]
    public InArgument<String> ParameterName { get; set; }
    [RequiredArgument]
    public InArgument<Object> ParameterValue { get; set; }

    protected override void Execute(CodeActivityContext context)
    {        
        var report = (XafReport.Get(context) as XtraReport);
        // The parameter is looked up by name in the report's Parameters collection, and the object
        // value is assigned as given.
        report.Parameters[ParameterName.Get(context)].Value = ParameterValue.Get(context);
    }
}
