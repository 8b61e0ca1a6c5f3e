/*
 * For nested list views of Service, removes the "ViewAllowDelete" key from the Unlink action's
 * Active list, so that key can no longer disable unlinking. The removal runs on activation and
 * again on each change of the current object. If the LinkUnlinkController is not active yet, it
 * also runs when that controller activates.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class RemoveViewAllowDeleteFromLinkUnlinkController : ViewController<ListView>
    {
        public RemoveViewAllowDeleteFromLinkUnlinkController()
        {
            TargetObjectType = typeof(Service);
            TargetViewType = ViewType.ListView;
            TargetViewNesting = Nesting.Nested;
        }

        private void RemoveViewAllowDeleteItem()
        {
            Frame.GetController<LinkUnlinkController>().UnlinkAction.Active.RemoveItem("ViewAllowDelete");
        }

        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            RemoveViewAllowDeleteItem();
        }

        private void linkUnlinkController_Activated(object sender, EventArgs e)
        {
            RemoveViewAllowDeleteItem();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            var linkUnlinkController = Frame.GetController<LinkUnlinkController>();
            // An inactive LinkUnlinkController is handled by waiting for its Activated event, so
            // the key is removed again once that controller runs.
            if (!linkUnlinkController.Active.ResultValue)
            {
                linkUnlinkController.Activated += linkUnlinkController_Activated;
            }
            View.CurrentObjectChanged += View_CurrentObjectChanged;

            RemoveViewAllowDeleteItem();

        }
    }
}
