/*
 * Fills in the linked inventory item's name from the piercing item's summary when the object space
 * commits, but only if that name is still empty. The handler is attached to the object space's
 * Committing event when the controller activates and detached when it deactivates, so it only acts
 * while this detail view is active.
 */
using System;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public partial class PiercingInventoryItemViewController : ViewController {
        public PiercingInventoryItemViewController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();
            ObjectSpace.Committing += ObjectSpace_Committing;
        }

        /// <summary>
        /// Runs before the save, so the name assigned here is stored by the same commit.
        /// </summary>
        private void ObjectSpace_Committing(object sender, EventArgs e) {
            if (View.CurrentObject is PiercingInventoryItem piercingInventoryItem) {
                // A name that is already set is left alone, so a typed name is never overwritten;
                // with no linked inventory item nothing is set.
                if (piercingInventoryItem.InventoryItem != null && string.IsNullOrEmpty(piercingInventoryItem.InventoryItem.Name)) {
                    piercingInventoryItem.InventoryItem.Name = piercingInventoryItem.DisplaySummary;
                }
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            ObjectSpace.Committing -= ObjectSpace_Committing;
            base.OnDeactivated();
        }
    }
}
