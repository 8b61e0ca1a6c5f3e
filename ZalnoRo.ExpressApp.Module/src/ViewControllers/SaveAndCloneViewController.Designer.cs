namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    partial class SaveAndCloneViewController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionSaveAndClone;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.simpleActionSaveAndClone = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionSaveAndClone
            // 
            this.simpleActionSaveAndClone.Caption = "Save and Clone";
            this.simpleActionSaveAndClone.Category = "Save";
            this.simpleActionSaveAndClone.ConfirmationMessage = null;
            this.simpleActionSaveAndClone.Id = "SaveAndClone";
            this.simpleActionSaveAndClone.ImageName = "Action_Save_SaveClone";
            this.simpleActionSaveAndClone.ToolTip = null;
            this.simpleActionSaveAndClone.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionSaveAndClone_Execute);
            // 
            // SaveAndCloneViewController
            // 
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);

        }

        #endregion
    }
}
