/*
 * Sends an email through a location's workflow options, with an optional attachment stream and
 * file name.
 */
using System;
using System.Activities;
using System.IO;
using DevExpress.Workflow.Activities;
using ZalnoRo.ExpressApp.Module.Entities;
using Location = ZalnoRo.ExpressApp.Module.Entities.Location;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class SendEmail : ObjectSpaceActivityBase
{
    [RequiredArgument]
    public InArgument<Location> Location { get; set; }
    [RequiredArgument]
    public InArgument<String> To { get; set; }
    [RequiredArgument]
    public InArgument<String> Subject { get; set; }
    [RequiredArgument]
    public InArgument<String> Body { get; set; }
    public InArgument<Boolean> IsBodyHtml { get; set; }
    public InArgument<Object> AttachmentStream { get; set; }
    public InArgument<String> AttachmentFileName { get; set; }

    protected override void Execute(NativeActivityContext context)
    {
        var loc = Location.Get(context);
        // Without a location or its WorkflowOptions, the activity does nothing and raises no
        // error.
        if (loc != null && loc.WorkflowOptions != null)
        {
            // IsBodyHtml falls back to false when unset. The attachment is cast to MemoryStream,
            // which matches the StreamResult of ExportReportToPdf and GenerateTemplate; a null
            // attachment passes the cast, but a non-null stream of another type makes it throw.
            loc.WorkflowOptions.SendMessage(To.Get(context), Subject.Get(context), Body.Get(context), IsBodyHtml.Get(context), (MemoryStream)AttachmentStream.Get(context), AttachmentFileName.Get(context), true);
        }
    }
}
