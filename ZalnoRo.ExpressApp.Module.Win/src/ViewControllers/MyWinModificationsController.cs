/*
 * Switches a view to auto-commit handling when its model node implements IModelViewExtender with
 * AutoCommit set; otherwise the base controller's mode stays.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.SystemModule;
using ZalnoRo.ExpressApp.Module.Model;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class MyWinModificationsController: WinModificationsController
    {
        protected override void OnActivated() {
            base.OnActivated();
            // Views whose model lacks the extender are left unchanged instead of failing on a
            // cast.
            IModelViewExtender modelExtender = View.Model as IModelViewExtender;
            if (modelExtender != null)
            {
                if (modelExtender.AutoCommit)
                {
                    this.ModificationsHandlingMode = ModificationsHandlingMode.AutoCommit;
                }
            }
        }
    }
}
