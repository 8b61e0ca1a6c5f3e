/*
 * Win-specific subclass of the shared resource-filter scheduler controller. Resource lookup stays
 * as the base class implements it.
 */
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.ViewControllers;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class WinSchedulerFilterResourcesListViewController : SchedulerFilterResourcesListViewControllerBase {
        protected override XPCollection GetResources(object resourcesDataSource) {
            return base.GetResources(resourcesDataSource);
        }
    }
}
