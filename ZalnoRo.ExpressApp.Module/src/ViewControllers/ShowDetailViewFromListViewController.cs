/*
 * Enables or disables the list view's default process-current-object action, which opens the
 * detail view, from the ShowDetailView flag in the view's model. When the model does not implement
 * IModelShowDetailView, the action stays enabled.
 */
using ZalnoRo.ExpressApp.Module.Model;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class ShowDetailViewFromListViewController: ViewController<ListView> {
        /// <summary>
        /// Key used in the action's Enabled collection, so disabling reasons set under other keys
        /// still apply.
        /// </summary>
        public const string EnabledKeyShowDetailView = "ShowDetailViewFromListViewController";
        protected override void OnActivated() {
            base.OnActivated();
            var showCurrentObjectController = Frame.GetController<ListViewProcessCurrentObjectController>();
            if(showCurrentObjectController != null) {
                IModelShowDetailView modelListViewShowDetailView = View.Model as IModelShowDetailView;
                showCurrentObjectController.ProcessCurrentObjectAction.Enabled[EnabledKeyShowDetailView] = modelListViewShowDetailView == null
                    ? true
                    : modelListViewShowDetailView.ShowDetailView;
            }
        }
    }
}
