namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    partial class ServicePrintFormsViewController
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
            this.simpleActionSigCaptureConsentForm = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionPrintConsentForm = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.simpleActionPrintAftercareForm = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionSigCaptureConsentForm
            // 
            this.simpleActionSigCaptureConsentForm.Caption = "Sign Consent Form";
            this.simpleActionSigCaptureConsentForm.Category = "ServiceActions";
            this.simpleActionSigCaptureConsentForm.ConfirmationMessage = null;
            this.simpleActionSigCaptureConsentForm.Id = "SignatureCaptureConsentForm";
            this.simpleActionSigCaptureConsentForm.ImageName = "Signature";
            this.simpleActionSigCaptureConsentForm.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.simpleActionSigCaptureConsentForm.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionSigCaptureConsentForm.TargetObjectsCriteria = "ServiceType.LocationContext.ConsentForm IS NOT NULL";
            this.simpleActionSigCaptureConsentForm.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionSigCaptureConsentForm.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.simpleActionSigCaptureConsentForm.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionSigCaptureConsentForm.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionSigCaptureConsentForm.ToolTip = "Capture the customers signature using the signature pad and store the consent for" +
    "m to the database";
            this.simpleActionSigCaptureConsentForm.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionSigCaptureConsentForm.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionSigCaptureConsentForm_Execute);
            //
            // simpleActionPrintConsentForm
            //
            this.simpleActionPrintConsentForm.Caption = "Print Consent Form";
            this.simpleActionPrintConsentForm.Category = "ServiceActions";
            this.simpleActionPrintConsentForm.ConfirmationMessage = null;
            this.simpleActionPrintConsentForm.Id = "PrintConsentForm";
            this.simpleActionPrintConsentForm.ImageName = "Action_Service_PrintConsentForm";
            this.simpleActionPrintConsentForm.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.simpleActionPrintConsentForm.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionPrintConsentForm.TargetObjectsCriteria = "ServiceType.LocationContext.ConsentForm IS NOT NULL";
            this.simpleActionPrintConsentForm.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionPrintConsentForm.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.simpleActionPrintConsentForm.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionPrintConsentForm.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionPrintConsentForm.ToolTip = null;
            this.simpleActionPrintConsentForm.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionPrintConsentForm.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionPrintConsentForm_Execute);
            // 
            // simpleActionPrintAftercareForm
            // 
            this.simpleActionPrintAftercareForm.Caption = "Print Aftercare";
            this.simpleActionPrintAftercareForm.Category = "ServiceActions";
            this.simpleActionPrintAftercareForm.ConfirmationMessage = null;
            this.simpleActionPrintAftercareForm.Id = "PrintAftercareForm";
            this.simpleActionPrintAftercareForm.ImageName = "Action_Service_PrintAftercareForm";
            this.simpleActionPrintAftercareForm.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.simpleActionPrintAftercareForm.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionPrintAftercareForm.TargetObjectsCriteria = "ServiceType.LocationContext.AftercareForm IS NOT NULL";
            this.simpleActionPrintAftercareForm.TargetObjectsCriteriaMode = DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode.TrueForAll;
            this.simpleActionPrintAftercareForm.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.simpleActionPrintAftercareForm.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionPrintAftercareForm.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionPrintAftercareForm.ToolTip = null;
            this.simpleActionPrintAftercareForm.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionPrintAftercareForm.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionPrintAftercareForm_Execute);
            // 
            // ServicePrintFormsViewController
            // 
            this.Actions.Add(this.simpleActionSigCaptureConsentForm);
            this.Actions.Add(this.simpleActionPrintConsentForm);
            this.Actions.Add(this.simpleActionPrintAftercareForm);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Service);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionSigCaptureConsentForm;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPrintConsentForm;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPrintAftercareForm;
    }
}
