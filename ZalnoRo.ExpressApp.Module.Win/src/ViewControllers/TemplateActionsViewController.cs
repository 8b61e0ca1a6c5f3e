/*
 * Lets a user edit the layout bytes of one selected ITemplate in a designer dialog and save them
 * back. The constructor limits the controller to ITemplate views, and activation shows the action
 * only when the user may write SnxBytes. Running the action asks for confirmation on built-in
 * templates and validates pending edits. It then opens the designer with the template's object
 * type name, bytes and name. On OK it stores the returned bytes, commits the object space and
 * refreshes it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Managers;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using Settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings;
using SecurityOperations = DevExpress.ExpressApp.Security.SecurityOperations;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers 
{
    /// <summary>
    /// Opens the template designer for one selected ITemplate and saves the designed layout back to
    /// it.
    /// </summary>
    public class TemplateActionsViewController : ViewController 
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionEditTemplate;

        public TemplateActionsViewController()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because components is still null before that
            // call.
            RegisterActions(components);
            // The controller activates only for views whose object type is ITemplate or implements
            // it.
            this.TargetObjectType = typeof(ITemplate);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The action is hidden unless the user may write SnxBytes on Template.
            simpleActionEditTemplate.Active.SetItemValue("Security", SecuritySystem.IsGranted(
                    new PermissionRequest(View.ObjectSpace, typeof(Template), SecurityOperations.Write, null, nameof(ITemplate.SnxBytes))));
        }

        void simpleActionEditTemplate_Execute(System.Object sender, SimpleActionExecuteEventArgs e)
        {
            // The action requires a single selected object, so CurrentObject is that selection;
            // anything that is not an ITemplate, including null, does nothing.
            if (View.CurrentObject is ITemplate)
            {
                ITemplate template = View.CurrentObject as ITemplate;
                // Built-in templates are replaced on every product update, so the user must
                // confirm before editing one.
                if(template.IsBuiltInTemplate)
                {
                    var result = XtraMessageBox.Show($"Built-in templates are overwritten with each update to {System.Windows.Forms.Application.ProductName}.\r\nIf you'd like to edit this template you should clone it instead.\r\n\r\nWould you like to continue editing this template?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.No) { return; }
                }
                // Pending edits must pass save validation first, because CommitChanges after the
                // designer saves them together with the layout.
                if (Validator.RuleSet.ValidateAll(View.ObjectSpace, View.ObjectSpace.ModifiedObjects, ContextIdentifier.Save))
                {
                    // The designer gets the view's own object space. The using block disposes the
                    // form whether or not the user confirms.
                    using (TemplateDesignerForm frm = new TemplateDesignerForm(View.ObjectSpace, template.ObjectTypeName, template.SnxBytes, template.Name))
                    {
                        // Any result other than OK discards the designer's output and leaves
                        // pending edits uncommitted.
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            template.SnxBytes = frm.SnxBytes;
                            View.ObjectSpace.CommitChanges();
                            // The refresh reloads the committed object so the view shows the
                            // stored state.
                            View.ObjectSpace.Refresh();
                        } 
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the action created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.simpleActionEditTemplate = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            // 
            // simpleActionEditTemplate
            // 
            this.simpleActionEditTemplate.Caption = "Show Template Designer";
            this.simpleActionEditTemplate.Category = "View";
            this.simpleActionEditTemplate.ConfirmationMessage = null;
            this.simpleActionEditTemplate.Id = "EditTemplate";
            this.simpleActionEditTemplate.ImageName = "Action_Template_EditTemplate";
            this.simpleActionEditTemplate.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionEditTemplate.TargetObjectsCriteria = "";
            this.simpleActionEditTemplate.TargetViewId = "";
            this.simpleActionEditTemplate.ToolTip = null;
            this.simpleActionEditTemplate.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.simpleActionEditTemplate.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionEditTemplate_Execute);
            // 
            // TemplateActionsViewController
            // 
            this.Actions.Add(this.simpleActionEditTemplate);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);

        }
    }
}
