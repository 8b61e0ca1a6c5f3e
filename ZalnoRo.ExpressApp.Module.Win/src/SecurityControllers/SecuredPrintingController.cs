/*
 * Ties the Windows printing commands to the print permission. The PrintingController is switched
 * off through its Active list when the current user lacks the permission, and both print and print
 * preview demand the permission again just before they run.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.SystemModule;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Win.SecurityControllers
{
    public class SecuredPrintingController : ViewController
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            var printingController = Frame.GetController<PrintingController>();
            printingController.PrintAction.Executing += PrintAction_Executing;
            printingController.PrintPreviewAction.Executing += PrintPreviewAction_Executing;
            // The "Security" key is combined with the other Active items, and any false item
            // deactivates the controller.
            printingController.Active.SetItemValue("Security", SecuritySystem.IsGranted(new PrintPermissionRequest()));
        }

        private void PrintPreviewAction_Executing(object sender, CancelEventArgs e)
        {
            SecuritySystem.Demand(new PrintPermissionRequest());
        }

        private void PrintAction_Executing(object sender, CancelEventArgs e)
        {
            SecuritySystem.Demand(new PrintPermissionRequest());
        }
    }
}
