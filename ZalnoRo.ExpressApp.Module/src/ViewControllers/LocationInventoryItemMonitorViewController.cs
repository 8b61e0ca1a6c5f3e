/*
 * Shows a prompt when a root InventoryItem detail view displays an item that has no
 * LocationContext, either on opening or when its current object changes. The prompt offers to link
 * the item to the current location. Choosing OK creates a LocationInventoryItem that joins the
 * item to that location and commits it at once, while cancelling leaves the item as it is. The
 * CurrentObjectChanged subscription made on activation is removed on deactivation.
 */
namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class LocationInventoryItemMonitorViewController : DevExpress.ExpressApp.ViewController<DevExpress.ExpressApp.DetailView> {
        /// <summary>
        /// Restricts the controller to root InventoryItem detail views with this view id, so nested
        /// views and list views never show the prompt.
        /// </summary>
        public LocationInventoryItemMonitorViewController() {
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.InventoryItem);
            this.TargetViewId = @"InventoryItem_DetailView";
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Runs the check for the object already on screen, because CurrentObjectChanged only
            // fires for later changes of the shown object.
            this.CheckLocationInventoryItemExists();
            this.View.CurrentObjectChanged += View_CurrentObjectChanged;
        }
        void View_CurrentObjectChanged(object sender, System.EventArgs e) {
            this.CheckLocationInventoryItemExists();
        }
        void CheckLocationInventoryItemExists() {
            var inventoryItem = this.View.CurrentObject as ZalnoRo.ExpressApp.Module.Entities.InventoryItem;
            if (inventoryItem != null && inventoryItem.LocationContext == null) {
                // The location is fetched by the key that ZalnoRoSecuritySystem.CurrentLocationId
                // returns, from the view's own object space, so it can be assigned to the new link
                // object.
                ZalnoRo.ExpressApp.Module.Entities.Location loc = this.View.ObjectSpace.GetObjectByKey<ZalnoRo.ExpressApp.Module.Entities.Location>(ZalnoRo.ExpressApp.Module.Security.ZalnoRoSecuritySystem.CurrentLocationId);
                DevExpress.ExpressApp.MessageOptions mo = new DevExpress.ExpressApp.MessageOptions() {
                    Duration = 2000,
                    Message = @"The item " + inventoryItem.Name + " is not available in " + loc.Name + ". You will not be able to modify sales price or stock information for this item until it is made available. Click OK to make it available now, or cancel to continue only.",
                    Web = { Position = DevExpress.ExpressApp.InformationPosition.Top },
                    Type = DevExpress.ExpressApp.InformationType.Success,
                    Win = { Caption = @"No studio context", Type = DevExpress.ExpressApp.WinMessageType.Alert },
                    OkDelegate = () => {
                        // The link is committed inside the OK callback, so it is saved right away
                        // along with any other pending changes in the same object space.
                        var locInvItem = this.ObjectSpace.CreateObject<ZalnoRo.ExpressApp.Module.Entities.LocationInventoryItem>();
                        locInvItem.Location = loc;
                        locInvItem.InventoryItem = inventoryItem;
                        this.ObjectSpace.CommitChanges();
                    },
                    CancelDelegate = () => { return; }
                };
                this.Application.ShowViewStrategy.ShowMessage(mo);
            }
        }
        protected override void OnDeactivated() {
            this.View.CurrentObjectChanged -= View_CurrentObjectChanged;
            base.OnDeactivated();
        }
    }
}
