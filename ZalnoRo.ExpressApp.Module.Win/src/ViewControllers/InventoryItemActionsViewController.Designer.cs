#pragma warning disable 1591

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    partial class InventoryItemActionsViewController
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
            this.popupWindowShowActionPrintBarcodes = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // popupWindowShowActionPrintBarcodes
            // 
            this.popupWindowShowActionPrintBarcodes.AcceptButtonCaption = null;
            this.popupWindowShowActionPrintBarcodes.CancelButtonCaption = null;
            this.popupWindowShowActionPrintBarcodes.Caption = "Print Barcodes";
            this.popupWindowShowActionPrintBarcodes.Category = "Print";
            this.popupWindowShowActionPrintBarcodes.ConfirmationMessage = null;
            this.popupWindowShowActionPrintBarcodes.Id = "PrintBarcodes";
            this.popupWindowShowActionPrintBarcodes.ImageName = "Action_InventoryItem_PrintBarcodes";
            this.popupWindowShowActionPrintBarcodes.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionPrintBarcodes.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionPrintBarcodes.ToolTip = null;
            this.popupWindowShowActionPrintBarcodes.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionPrintBarcodes.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionPrintBarcodes_CustomizePopupWindowParams);
            this.popupWindowShowActionPrintBarcodes.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionPrintBarcodes_Execute);
            // 
            // InventoryItemActionsViewController
            // 
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.InventoryItem);

        }
        
        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionPrintBarcodes;
    }
}
