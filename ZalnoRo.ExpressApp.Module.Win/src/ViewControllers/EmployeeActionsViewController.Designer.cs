using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.Common.Win.Signature;
using ZalnoRo.ExpressApp.Module.Entities;
namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    partial class EmployeeActionsViewController
    {
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionAddSignature;

        private System.ComponentModel.IContainer components;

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
            this.simpleActionAddSignature = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionAddSignature
            // 
            this.simpleActionAddSignature.Caption = "Add Signature";
            this.simpleActionAddSignature.Category = "RecordEdit";
            this.simpleActionAddSignature.ConfirmationMessage = null;
            this.simpleActionAddSignature.Id = "AddUserSignature";
            this.simpleActionAddSignature.ImageName = "Signature";
            this.simpleActionAddSignature.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionAddSignature.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionAddSignature.ToolTip = null;
            this.simpleActionAddSignature.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionAddSignature.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionAddSignature_Execute);
            // 
            // EmployeeActionsViewController
            // 
            this.Actions.Add(this.simpleActionAddSignature);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Employee);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);
        }

        #endregion
    }
}
