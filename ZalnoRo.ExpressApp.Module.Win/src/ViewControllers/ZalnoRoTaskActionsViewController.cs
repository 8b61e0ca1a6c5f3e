/*
 * Adds a help action to views of ZalnoRoTask that opens the selected task's HelpLink through
 * BrowserHelper. The action needs exactly one selected object and is enabled only when HelpLink is
 * not null.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class ZalnoRoTaskActionsViewController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionTaskHelp;

        public ZalnoRoTaskActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        void simpleActionTaskHelp_Execute(System.Object sender, SimpleActionExecuteEventArgs e)
        {
            if (View.CurrentObject is ZalnoRoTask task)
            {
                // An empty HelpLink passes the "is not null" criteria but is skipped here, so
                // nothing opens.
                if(!string.IsNullOrEmpty(task.HelpLink))
                {
                    BrowserHelper.LaunchUrl(task.HelpLink);
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// A null TypeOfView leaves the action available in both list and detail views of
        /// ZalnoRoTask.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.simpleActionTaskHelp = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            // 
            // simpleActionTaskHelp
            // 
            this.simpleActionTaskHelp.Caption = "Get help with this task";
            this.simpleActionTaskHelp.Category = "OpenObject";
            this.simpleActionTaskHelp.ConfirmationMessage = null;
            this.simpleActionTaskHelp.Id = "TaskHelp";
            this.simpleActionTaskHelp.ImageName = "Help";
            this.simpleActionTaskHelp.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionTaskHelp.Shortcut = null;
            this.simpleActionTaskHelp.Tag = null;
            this.simpleActionTaskHelp.TargetObjectsCriteria = "HelpLink is not null";
            this.simpleActionTaskHelp.TargetViewId = null;
            this.simpleActionTaskHelp.ToolTip = null;
            this.simpleActionTaskHelp.TypeOfView = null;
            this.simpleActionTaskHelp.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionTaskHelp_Execute);

            TargetObjectType = typeof(ZalnoRoTask);
        }
    }
}
