/*
 * For support users only, clears the "ListViewCriteria" criterion on the root Employee_ListView,
 * so that list is no longer restricted by it.
 */
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Helpers;
using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class SupportUserListViewCriteriaViewController: ViewController<ListView> {
        public SupportUserListViewCriteriaViewController() {
            TargetObjectType = typeof(Employee);
            TargetViewId = "Employee_ListView";
            TargetViewNesting = Nesting.Root;
            // Evaluated once, when the controller is constructed, so it reflects the user logged
            // in at that moment.
            Active["IsSupportUser"] = SecurityHelper.IsCurrentUserSupportUser();
        }

        protected override void OnActivated() {
            base.OnActivated();
            View.CollectionSource.Criteria["ListViewCriteria"] = null;
        }
    }
}
