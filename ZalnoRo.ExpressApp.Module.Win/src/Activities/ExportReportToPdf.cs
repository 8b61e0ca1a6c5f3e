/*
 * Exports a report to PDF in memory and returns the stream, rewound to the start, as a workflow
 * output.
 */
using System;
using System.Activities;
using System.IO;
using DevExpress.ExpressApp.Reports;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class ExportReportToPdf : CodeActivity
{
    [RequiredArgument]
    public InArgument<XafReport> XafReport { get; set; }
    public OutArgument<Object> StreamResult { get; set; }

    protected override void Execute(CodeActivityContext context)
    {
        XafReport report = XafReport.Get(context);
        MemoryStream stream = new MemoryStream();
        report.ExportToPdf(stream);
        // Rewinds the stream after export so that whoever reads it next starts at the first byte.
        stream.Position = 0;
        StreamResult.Set(context, stream);
    }
}
