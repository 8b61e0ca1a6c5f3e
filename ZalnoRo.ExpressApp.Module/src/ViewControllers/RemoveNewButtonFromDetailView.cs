/*
 * Hides the New action while a detail view is active by setting the "New" key of the action's
 * Active list to false on activation. On deactivation it sets that same key back to true, so the
 * two overrides must stay paired.
 */
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp;


namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class RemoveNewButtonFromDetailView : ViewController<DetailView>
    {
        public RemoveNewButtonFromDetailView()
            : base()
        {
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            NewObjectViewController controller = Frame.GetController<NewObjectViewController>();
            controller.NewObjectAction.Active.SetItemValue("New", false); 
        }
        protected override void OnDeactivated()
        {
            NewObjectViewController controller = Frame.GetController<NewObjectViewController>();
            controller.NewObjectAction.Active.SetItemValue("New", true);
            base.OnDeactivated();
        }
    }
}
