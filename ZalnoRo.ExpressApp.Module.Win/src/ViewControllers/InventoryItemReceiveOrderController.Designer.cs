#pragma warning disable 1591

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    partial class InventoryItemReceiveOrderController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionReceiveOrderItems = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionReceiveOrderItems
            // 
            this.simpleActionReceiveOrderItems.Caption = "Receive Order Items";
            this.simpleActionReceiveOrderItems.Category = "ObjectsCreation";
            this.simpleActionReceiveOrderItems.ConfirmationMessage = null;
            this.simpleActionReceiveOrderItems.Id = "ReceiveOrderItems";
            this.simpleActionReceiveOrderItems.ImageName = "Action_InventoryItem_ReceiveOrderItems";
            this.simpleActionReceiveOrderItems.ToolTip = null;
            this.simpleActionReceiveOrderItems.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionReceiveOrderItems_Execute);

            // 
            // InventoryItemReceiveOrderController
            // 
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.InventoryItem);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.ListView);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionReceiveOrderItems;
    }
}
