/*
 * Adds one action to views of ZalnoRoTask objects that opens the record a task points to.
 * GetTargetObject turns the task's stored type name and string handle into a type from the module
 * assembly and a key. It loads the target, and the action shows it in a modal dialog. A list view
 * gets a new object space whose commit refreshes the list; other views get a nested object space
 * of their own.
 */
using System;
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Utils;
using DevExpress.XtraReports.Parameters;
using DevExpress.ExpressApp.Security;
using DevExpress.XtraScheduler;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class ZalnoRoTaskActionsViewController:ViewController {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionOpenTaskObject;

        public ZalnoRoTaskActionsViewController() {
            InitializeComponent();
            // Registers the action held in the components container, because InitializeComponent
            // never adds it to Actions.
            RegisterActions(components);
        }

        private void simpleActionOpenTaskObject_Execute(object sender,SimpleActionExecuteEventArgs e) {
            // The comparison is on the exact type, so a view of a class derived from ListView also
            // gets the nested object space.
            IObjectSpace os = View.GetType() == typeof(ListView) ? Application.CreateObjectSpace(typeof(ZalnoRoTask)) : View.ObjectSpace.CreateNestedObjectSpace();
            // Only a list view is refreshed here; a nested space commits into the view's own
            // object space instead.
            os.Committed += (object s2,EventArgs e2) => {
                if(View.GetType() == typeof(ListView)) {
                    View.ObjectSpace.Refresh();
                }
            };
            object taskObject = GetTargetObject(os);
            if(taskObject != null) {
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(os,taskObject);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.Context = DevExpress.ExpressApp.TemplateContext.View;
                e.ShowViewParameters.CreateAllControllers = true;
                e.ShowViewParameters.Controllers.Add(Application.CreateController<DevExpress.ExpressApp.SystemModule.DialogController>());
            }
        }

        private object GetTargetObject(IObjectSpace os) {
            // The key of the view's current task is read first; a null key returns null and no
            // view opens.
            object key = os.GetKeyValue(View.CurrentObject);
            if(key == null) {
                return null;
            }

            ZalnoRoTask task = os.GetObjectByKey<ZalnoRoTask>(key);
            if(task != null && !string.IsNullOrEmpty(task.TargetObjectHandle)) {
                object targetObjectKey = ZalnoRoTask.GetTargetObjectKeyFromString(task.TargetObjectHandle);
                // The type name is qualified with the assembly that defines ExpressAppModule, so
                // only types from that assembly resolve.
                Type targetObjectType = Type.GetType(string.Format("{0}, {1}",task.TargetObjectTypeName,typeof(ExpressAppModule).Assembly.FullName));
                object targetObject = os.GetObjectByKey(targetObjectType,targetObjectKey);
                // GetObject returns the loaded target as an object of os, which the detail view
                // then edits.
                return os.GetObject(targetObject);
            }
            return null;
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The criteria only exclude a null handle, so a task with an empty handle still enables
        /// the action, yet GetTargetObject returns null and no view opens.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.simpleActionOpenTaskObject = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // simpleActionOpenTaskObject
            // 
            this.simpleActionOpenTaskObject.Caption = "Open Related Task Record";
            this.simpleActionOpenTaskObject.Category = "OpenObject";
            this.simpleActionOpenTaskObject.ConfirmationMessage = null;
            this.simpleActionOpenTaskObject.Id = "OpenTaskObject";
            this.simpleActionOpenTaskObject.ImageName = "Action_Open_Object";
            this.simpleActionOpenTaskObject.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionOpenTaskObject.Shortcut = null;
            this.simpleActionOpenTaskObject.Tag = null;
            this.simpleActionOpenTaskObject.TargetObjectsCriteria = "TargetObjectHandle is not null";
            this.simpleActionOpenTaskObject.TargetViewId = null;
            this.simpleActionOpenTaskObject.ToolTip = null;
            this.simpleActionOpenTaskObject.TypeOfView = null;
            this.simpleActionOpenTaskObject.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionOpenTaskObject_Execute);
            // 
            // ZalnoRoTaskActionsViewController
            // 
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.ZalnoRoTask);

        }
    }
}
