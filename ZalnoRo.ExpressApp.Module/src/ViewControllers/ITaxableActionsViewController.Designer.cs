namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class ITaxableActionsViewController
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupWindowShowActionCalculatePriceTax = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // popupWindowShowActionCalculatePriceTax
            // 
            this.popupWindowShowActionCalculatePriceTax.AcceptButtonCaption = null;
            this.popupWindowShowActionCalculatePriceTax.CancelButtonCaption = null;
            this.popupWindowShowActionCalculatePriceTax.Caption = "Calculate Price for Tax";
            this.popupWindowShowActionCalculatePriceTax.Category = "RecordEdit";
            this.popupWindowShowActionCalculatePriceTax.ConfirmationMessage = null;
            this.popupWindowShowActionCalculatePriceTax.Id = "SetPriceWithTax";
            this.popupWindowShowActionCalculatePriceTax.ImageName = "BO_Tax";
            this.popupWindowShowActionCalculatePriceTax.TargetObjectsCriteria = "Sellable and Tax is not null";
            this.popupWindowShowActionCalculatePriceTax.ToolTip = null;
            this.popupWindowShowActionCalculatePriceTax.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionCalculatePriceTax_CustomizePopupWindowParams);
            this.popupWindowShowActionCalculatePriceTax.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionCalculatePriceTax_Execute);
            // 
            // ITaxableActionsViewController
            // 
            this.Actions.Add(this.popupWindowShowActionCalculatePriceTax);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.LocationInventoryItem);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
        }

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionCalculatePriceTax;
    }
}
