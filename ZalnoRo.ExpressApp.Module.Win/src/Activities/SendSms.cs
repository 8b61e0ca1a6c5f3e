/*
 * Sends an SMS through a location's workflow options. It does nothing when the location or its
 * options are null.
 */
using System;
using System.Activities;
using DevExpress.Workflow.Activities;
using ZalnoRo.ExpressApp.Module.Entities;
using Location = ZalnoRo.ExpressApp.Module.Entities.Location;

namespace ZalnoRo.ExpressApp.Module.Win.Activities;

public class SendSms : ObjectSpaceActivityBase {
    [RequiredArgument]
    public InArgument<Location> Location { get; set; }
    [RequiredArgument]
    public InArgument<String> To { get; set; }
    [RequiredArgument]
    public InArgument<String> Body { get; set; }

    protected override void Execute(NativeActivityContext context) {
        var loc = Location.Get(context);
        if(loc != null && loc.WorkflowOptions != null) {
            // Passes the recipient and body, with true as the last argument, as SendEmail does.
            loc.WorkflowOptions.SendSms(To.Get(context), Body.Get(context), true);
        }
    }
}
