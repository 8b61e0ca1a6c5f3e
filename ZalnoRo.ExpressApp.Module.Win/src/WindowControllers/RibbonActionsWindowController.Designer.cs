using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Win.WindowControllers {
    partial class RibbonActionsWindowController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonActionsWindowController));
            this.simpleActionRemoteSupport = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionGlobalSettings = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.popupWindowShowActionEraseAuditTrail = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // simpleActionRemoteSupport
            // 
            this.simpleActionRemoteSupport.Caption = "Remote Support";
            this.simpleActionRemoteSupport.Category = "Diagnostic";
            this.simpleActionRemoteSupport.ConfirmationMessage = null;
            this.simpleActionRemoteSupport.Id = "RemoteSupport";
            this.simpleActionRemoteSupport.ImageName = "RemoteSupport";
            this.simpleActionRemoteSupport.ToolTip = null;
            this.simpleActionRemoteSupport.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionRemoteSupport_Execute);
            // 
            // simpleActionGlobalSettings
            // 
            this.simpleActionGlobalSettings.Caption = "Device Options";
            this.simpleActionGlobalSettings.Category = "Options";
            this.simpleActionGlobalSettings.ConfirmationMessage = null;
            this.simpleActionGlobalSettings.Id = "GlobalOptions";
            this.simpleActionGlobalSettings.ImageName = "Preferences";
            this.simpleActionGlobalSettings.ToolTip = null;
            this.simpleActionGlobalSettings.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionGlobalSettings_Execute);
            // 
            // popupWindowShowActionEraseAuditTrail
            // 
            this.popupWindowShowActionEraseAuditTrail.AcceptButtonCaption = null;
            this.popupWindowShowActionEraseAuditTrail.CancelButtonCaption = null;
            this.popupWindowShowActionEraseAuditTrail.Caption = "Erase Change History";
            this.popupWindowShowActionEraseAuditTrail.Category = "Tools";
            this.popupWindowShowActionEraseAuditTrail.ConfirmationMessage = resources.GetString("popupWindowShowActionEraseAuditTrail.ConfirmationMessage");
            this.popupWindowShowActionEraseAuditTrail.Id = "EraseAuditTrail";
            this.popupWindowShowActionEraseAuditTrail.ImageName = "Action_AuditTrail_EraseAuditTrail";
            this.popupWindowShowActionEraseAuditTrail.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionEraseAuditTrail.ToolTip = null;
            this.popupWindowShowActionEraseAuditTrail.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionEraseAuditTrail_CustomizePopupWindowParams);
            this.popupWindowShowActionEraseAuditTrail.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionEraseAuditTrail_Execute);
            // 
            // RibbonActionsWindowController
            // 
            this.Actions.Add(this.simpleActionRemoteSupport);
            this.Actions.Add(this.simpleActionGlobalSettings);
            this.Actions.Add(this.popupWindowShowActionEraseAuditTrail);
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionRemoteSupport;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionGlobalSettings;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionEraseAuditTrail;
    }
}
