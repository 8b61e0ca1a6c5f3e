/*
 * On each detail view activation, every lookup property editor in the view is wrapped in a
 * LookupPropertyEditorWrapper bound to the view's object space.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using ZalnoRo.ExpressApp.Module.Win.Editors;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class MyDetailViewController : ViewController {
        protected override void OnActivated() {
            base.OnActivated();
            foreach (LookupPropertyEditor e in ((CompositeView)(DetailView)View).GetItems<LookupPropertyEditor>()) {
                // The wrapper is not kept in a variable, so its effect comes entirely from what
                // its constructor does with the editor and object space.
                new LookupPropertyEditorWrapper(ObjectSpace, e);
            }
        }
        public MyDetailViewController() {
            TargetViewType = ViewType.DetailView;
        }
    }
}
