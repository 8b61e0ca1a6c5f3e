namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    partial class TodayDashboardAgendaViewController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.simpleActionPopoutScheduler = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionPopoutScheduler
            // 
            this.simpleActionPopoutScheduler.Caption = "Popout Scheduler";
            this.simpleActionPopoutScheduler.ConfirmationMessage = null;
            this.simpleActionPopoutScheduler.Id = "PopoutScheduler";
            this.simpleActionPopoutScheduler.ToolTip = null;
            this.Actions.Add(this.simpleActionPopoutScheduler);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionPopoutScheduler;
    }
}
