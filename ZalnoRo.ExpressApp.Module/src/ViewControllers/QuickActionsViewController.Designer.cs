namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class QuickActionsViewController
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
            this.popupWindowShowActionQuickWalkout = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // popupWindowShowActionQuickWalkout
            // 
            this.popupWindowShowActionQuickWalkout.AcceptButtonCaption = null;
            this.popupWindowShowActionQuickWalkout.CancelButtonCaption = null;
            this.popupWindowShowActionQuickWalkout.Caption = "Record Walkout";
            this.popupWindowShowActionQuickWalkout.Category = "Tools";
            this.popupWindowShowActionQuickWalkout.ConfirmationMessage = null;
            this.popupWindowShowActionQuickWalkout.Id = "QuickWalkout";
            this.popupWindowShowActionQuickWalkout.ImageName = "BO_Walkout";
            this.popupWindowShowActionQuickWalkout.QuickAccess = true;
            this.popupWindowShowActionQuickWalkout.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionQuickWalkout.ToolTip = null;
            this.popupWindowShowActionQuickWalkout.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionQuickWalkout_CustomizePopupWindowParams);
            this.popupWindowShowActionQuickWalkout.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionQuickWalkout_Execute);
            // 
            // QuickActionsViewController
            // 
            this.Actions.Add(this.popupWindowShowActionQuickWalkout);
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionQuickWalkout;
    }
}
