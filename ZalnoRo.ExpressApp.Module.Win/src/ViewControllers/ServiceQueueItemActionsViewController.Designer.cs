namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    partial class ServiceQueueItemActionsViewController
    {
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
            this.popupWindowShowActionServiceGroup = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // popupWindowShowActionServiceGroup
            // 
            this.popupWindowShowActionServiceGroup.AcceptButtonCaption = null;
            this.popupWindowShowActionServiceGroup.CancelButtonCaption = null;
            this.popupWindowShowActionServiceGroup.Caption = "Start Services";
            this.popupWindowShowActionServiceGroup.Category = "ObjectsCreation";
            this.popupWindowShowActionServiceGroup.ConfirmationMessage = null;
            this.popupWindowShowActionServiceGroup.Id = "ServiceQueueStartServices";
            this.popupWindowShowActionServiceGroup.ImageName = "BO_Service";
            this.popupWindowShowActionServiceGroup.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionServiceGroup.TargetObjectsCriteria = "ServiceTypes.Count() > 0";
            this.popupWindowShowActionServiceGroup.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.popupWindowShowActionServiceGroup.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.ServiceQueueItem);
            this.popupWindowShowActionServiceGroup.ToolTip = null;
            this.popupWindowShowActionServiceGroup.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionServiceGroup_CustomizePopupWindowParams);
            this.popupWindowShowActionServiceGroup.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionServiceGroup_Execute);
            // 
            // ServiceQueueItemActionsViewController
            // 
            this.Actions.Add(this.popupWindowShowActionServiceGroup);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.ServiceQueueItem);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionServiceGroup;
    }
}
