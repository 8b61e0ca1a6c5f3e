namespace ZalnoRo.ExpressApp.Module.ViewControllers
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
            this.popupWindowShowActionMoveToCategory = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.popupWindowShowActionAddToServiceTypes = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.popupWindowShowActionAssignGroup = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // popupWindowShowActionMoveToCategory
            // 
            this.popupWindowShowActionMoveToCategory.AcceptButtonCaption = null;
            this.popupWindowShowActionMoveToCategory.CancelButtonCaption = null;
            this.popupWindowShowActionMoveToCategory.Caption = "Move To Category";
            this.popupWindowShowActionMoveToCategory.Category = "Tools";
            this.popupWindowShowActionMoveToCategory.ConfirmationMessage = null;
            this.popupWindowShowActionMoveToCategory.Id = "MoveToCategory";
            this.popupWindowShowActionMoveToCategory.ImageName = "MoveCategory";
            this.popupWindowShowActionMoveToCategory.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.popupWindowShowActionMoveToCategory.TargetViewId = "";
            this.popupWindowShowActionMoveToCategory.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionMoveToCategory.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionMoveToCategory.ToolTip = null;
            this.popupWindowShowActionMoveToCategory.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionMoveToCategory.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionMoveToCategory_CustomizePopupWindowParams);
            this.popupWindowShowActionMoveToCategory.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionMoveToCategory_Execute);
            // 
            // popupWindowShowActionAddToServiceTypes
            // 
            this.popupWindowShowActionAddToServiceTypes.AcceptButtonCaption = null;
            this.popupWindowShowActionAddToServiceTypes.CancelButtonCaption = null;
            this.popupWindowShowActionAddToServiceTypes.Caption = "Add Inventory Items To Location Service Types";
            this.popupWindowShowActionAddToServiceTypes.Category = "Tools";
            this.popupWindowShowActionAddToServiceTypes.ConfirmationMessage = null;
            this.popupWindowShowActionAddToServiceTypes.Id = "AddInventoryItemsToServiceTypes";
            this.popupWindowShowActionAddToServiceTypes.ImageName = "AddToServiceTypes";
            this.popupWindowShowActionAddToServiceTypes.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.popupWindowShowActionAddToServiceTypes.TargetObjectsCriteria = "Locations[Location.Oid = CurrentLocationId()]";
            this.popupWindowShowActionAddToServiceTypes.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.popupWindowShowActionAddToServiceTypes.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionAddToServiceTypes.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionAddToServiceTypes.ToolTip = null;
            this.popupWindowShowActionAddToServiceTypes.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionAddToServiceTypes.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionAddToServiceTypes_CustomizePopupWindowParams);
            this.popupWindowShowActionAddToServiceTypes.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionAddToServiceTypes_Execute);
            // 
            // popupWindowShowActionAssignGroup
            // 
            this.popupWindowShowActionAssignGroup.AcceptButtonCaption = null;
            this.popupWindowShowActionAssignGroup.CancelButtonCaption = null;
            this.popupWindowShowActionAssignGroup.Caption = "Assign Department";
            this.popupWindowShowActionAssignGroup.Category = "Tools";
            this.popupWindowShowActionAssignGroup.ConfirmationMessage = null;
            this.popupWindowShowActionAssignGroup.Id = "AssignInventoryDepartment";
            this.popupWindowShowActionAssignGroup.ImageName = "BO_Folder";
            this.popupWindowShowActionAssignGroup.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.popupWindowShowActionAssignGroup.TargetViewId = "";
            this.popupWindowShowActionAssignGroup.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionAssignGroup.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.popupWindowShowActionAssignGroup.ToolTip = null;
            this.popupWindowShowActionAssignGroup.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.popupWindowShowActionAssignGroup.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionAssignDepartment_CustomizePopupWindowParams);
            this.popupWindowShowActionAssignGroup.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionAssignDepartment_Execute);
            // 
            // InventoryItemActionsViewController
            // 
            this.Actions.Add(this.popupWindowShowActionMoveToCategory);
            this.Actions.Add(this.popupWindowShowActionAddToServiceTypes);
            this.Actions.Add(this.popupWindowShowActionAssignGroup);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.InventoryItem);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionMoveToCategory;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionAddToServiceTypes;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionAssignGroup;
    }
}
