namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class NewZalnoRoNoteViewController
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupWindowShowActionNewZalnoRoNote = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // popupWindowShowActionNewZalnoRoNote
            // 
            this.popupWindowShowActionNewZalnoRoNote.AcceptButtonCaption = null;
            this.popupWindowShowActionNewZalnoRoNote.CancelButtonCaption = null;
            this.popupWindowShowActionNewZalnoRoNote.Caption = "New Note";
            this.popupWindowShowActionNewZalnoRoNote.Category = "ObjectsCreation";
            this.popupWindowShowActionNewZalnoRoNote.ConfirmationMessage = null;
            this.popupWindowShowActionNewZalnoRoNote.Id = "NewZalnoRoNote";
            this.popupWindowShowActionNewZalnoRoNote.ImageName = "Action_New_NewNote";
            this.popupWindowShowActionNewZalnoRoNote.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.popupWindowShowActionNewZalnoRoNote.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.popupWindowShowActionNewZalnoRoNote.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.popupWindowShowActionNewZalnoRoNote.ToolTip = null;
            this.popupWindowShowActionNewZalnoRoNote.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.popupWindowShowActionNewZalnoRoNote.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionNewZalnoRoNote_CustomizePopupWindowParams);
            // 
            // TypeOfView
            // 
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionNewZalnoRoNote;
    }
}
