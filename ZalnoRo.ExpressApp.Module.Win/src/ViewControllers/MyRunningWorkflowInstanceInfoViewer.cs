/*
 * Shows the running-workflow-instances action only to users who are granted read permission on
 * running workflow instance records, checked again each time the controller activates.
 */
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Workflow.Controllers;
using DevExpress.ExpressApp.Workflow.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using ZalnoRo.Common.Win.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class MyRunningWorkflowInstanceInfoViewer : RunningWorkflowInstanceInfoViewer {
        protected override void OnActivated() {
            base.OnActivated();
            // The "Security" key is one vote in the action's Active list, so the base controller's
            // own conditions still apply alongside it.
            ShowWorkflowInstancesAction.Active["Security"] = SecuritySystem.IsGranted(
                    new PermissionRequest(View.ObjectSpace, typeof(XpoRunningWorkflowInstanceInfo), SecurityOperations.Read, null, null));
        }
    }
}
