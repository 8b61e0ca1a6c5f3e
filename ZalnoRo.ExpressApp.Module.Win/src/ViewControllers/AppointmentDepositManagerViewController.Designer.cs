namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    partial class AppointmentDepositManagerViewController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            this.simpleActionTakeDeposit = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);

            // 
            // simpleActionTakeDeposit
            // 
            this.simpleActionTakeDeposit.Caption = "Take Deposit";
            this.simpleActionTakeDeposit.Category = "ObjectsCreation";
            this.simpleActionTakeDeposit.ConfirmationMessage = null;
            this.simpleActionTakeDeposit.Id = "TakeDeposit";
            this.simpleActionTakeDeposit.ImageName = "BO_DepositCredit";
            this.simpleActionTakeDeposit.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionTakeDeposit.TargetObjectsCriteria = "[StartOn] > LocalDateTimeNow() And Customer Is Not Null";
            this.simpleActionTakeDeposit.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Appointment);
            this.simpleActionTakeDeposit.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionTakeDeposit.ToolTip = null;
            this.simpleActionTakeDeposit.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionTakeDeposit.Execute += simpleActionTakeDeposit_Execute;
            // 
            // AppointmentDepositManagerViewController
            // 
            this.Actions.Add(this.simpleActionTakeDeposit);
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Appointment);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionTakeDeposit;
    }
}
