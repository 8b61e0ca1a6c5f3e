/*
 * Provides two actions for Template objects. One imports one or more XML template files into the
 * database from the root Template list view. The other exports the current template to an XML file
 * from the root detail view. Imports run in a separate object space under a wait form and are
 * committed once at the end, so an exception rolls back the whole batch. After the import, the
 * list view's object space is refreshed to show the new records. TemplateManager does the XML
 * reading and writing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Validation;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using DevExpress.Xpo;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Managers;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class TemplateImportViewController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionImportTemplates;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionExportTemplate;
       
        public TemplateImportViewController()
        {
            InitializeComponent();
            // Registers the actions that InitializeComponent created in the components container.
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            // The "Security" key hides the import action unless the current user may create
            // Template objects.
            simpleActionImportTemplates.Active.SetItemValue("Security", SecuritySystem.IsGranted(
                        new PermissionRequest(View.ObjectSpace, typeof(Template), SecurityOperations.Create, null, null))
                        );
        }
        
        private void simpleActionImportLetters_Execute(System.Object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            // Multiselect lets several template files be imported in one batch.
            OpenFileDialog dlg = new OpenFileDialog()
            {
                Title = "Import Templates",
                Filter = "RENSATIX Desktop Template Files|*.xml",
                Multiselect = true
            };

            using (dlg)
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The wait form is owned by the form that hosts the list view.
                    SplashScreenManager.ShowForm(((System.Windows.Forms.Control)View.Control).FindForm(), typeof(ZalnoRoWaitForm), true, true, ParentFormState.Unlocked);
                    SplashScreenManager.Default.SetWaitFormCaption($"Analyzing {dlg.FileNames.Length} template(s).");
                    SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                    ImportTemplates(dlg.FileNames);
                    // The templates were committed in another object space, so the view's object
                    // space is refreshed to list them.
                    View.ObjectSpace.Refresh();
                    SplashScreenManager.CloseForm(false);
                }
            }
        }

        /// <summary>
        /// Builds a Template from one XML file in the given object space and links it to every
        /// Location. When TemplateManager returns null, that file is skipped.
        /// </summary>
        private void CreateTemplate(IObjectSpace os, string fileName, TemplateOverwriteMode overwriteMode)
        {
            Template template = TemplateManager.GetTemplateFromXmlTemplate(fileName, os);
            if (template != null)
            {

                // Selects Location records whose Oid is not among the template's current
                // locations. For example, if a template lists 2 of 5 locations, the other 3 are
                // added.
                var critOp = new NotOperator(new InOperator(nameof(DevExpress.Persistent.BaseImpl.BaseObject.Oid), template.Locations));
                // Casting to XPObjectSpace requires an XPO object space, which supplies the
                // Session for the query.
                using (XPCollection<Location> locCol = new XPCollection<Location>(((XPObjectSpace)os).Session, critOp))
                {
                    foreach (Location loc in locCol)
                    {
                        template.Locations.Add(loc);
                    }
                }
                // The template is written to the database by the single CommitChanges in
                // ImportTemplates.
                template.Save();
            }
        }
        
        
        private void ImportTemplates(string[] fileNames)
        {
            // A separate object space keeps the batch apart from the view's own unsaved changes.
            IObjectSpace os = Application.CreateObjectSpace(typeof(Template));
            var count = 0;
            // Marks analysis as finished before the per-file import loop updates the caption.
            SplashScreenManager.Default.SetWaitFormCaption($"Analyzed {fileNames.Length} of {fileNames.Length} template(s).");
            SplashScreenManager.Default.SetWaitFormDescription("Importing now. Please wait...");
            try
            {
                Array.ForEach(fileNames, (fileName) =>
                {
                    CreateTemplate(os, fileName, TemplateOverwriteMode.Ask);
                    count++;
                    // The caption shows progress after each file. For example, after the second of
                    // five files it reads "Imported 2 of 5 template(s)".
                    SplashScreenManager.Default.SetWaitFormCaption($"Imported {count} of {fileNames.Length} template(s).");
                    SplashScreenManager.Default.SetWaitFormDescription(Path.GetFileNameWithoutExtension(fileName));
                }
                );
                // One commit for all files, reached only if every CreateTemplate call succeeded.
                os.CommitChanges();
            }
            catch (Exception ex)
            {
                // Rolls back every template created in this batch, including files that were
                // processed before the one that failed.
                os.Rollback(true);
                XtraMessageBox.Show(ex.Message, Application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The object space is disposed whether the commit or the rollback ran.
                os.Dispose();
                os = null;
            }
        }

        private void simpleActionExportLetter_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Does nothing unless the current object is a Template.
            if (View.CurrentObject is Template template)
            {
                SaveFileDialog dlg = new SaveFileDialog()
                {
                    Title = "Save Template",
                    DefaultExt = @".xml",
                    Filter = "RENSATIX Desktop Template File|*.xml",
                    FileName = template.Name
                };
                // Cancelling the dialog writes no file.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    TemplateManager.SaveTemplateToXmTemplate(template, dlg.FileName);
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.simpleActionImportTemplates = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            this.simpleActionExportTemplate = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            // 
            // simpleActionImportTemplates
            // 
            this.simpleActionImportTemplates.Caption = "Import Templates From File";
            this.simpleActionImportTemplates.Category = "ObjectsCreation";
            this.simpleActionImportTemplates.ConfirmationMessage = null;
            this.simpleActionImportTemplates.Id = "ImportXmlTemplates";
            this.simpleActionImportTemplates.ImageName = "Action_Import_Template";
            this.simpleActionImportTemplates.TargetViewId = "Template_ListView";
            this.simpleActionImportTemplates.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionImportTemplates.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.simpleActionImportTemplates.ToolTip = "Imports RENSATIX Desktop Templates saved to your local file system into your database.";
            this.simpleActionImportTemplates.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.simpleActionImportTemplates.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionImportLetters_Execute);
            // 
            // simpleActionExportTemplate
            // 
            this.simpleActionExportTemplate.Caption = "Export Template";
            this.simpleActionExportTemplate.Category = "Export";
            this.simpleActionExportTemplate.ConfirmationMessage = null;
            this.simpleActionExportTemplate.Id = "ExportTemplateToXml";
            this.simpleActionExportTemplate.ImageName = "Action_Export";
            this.simpleActionExportTemplate.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionExportTemplate.TargetViewId = "Template_DetailView";
            this.simpleActionExportTemplate.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.simpleActionExportTemplate.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionExportTemplate.ToolTip = "Export a RENSATIX Desktop Template";
            this.simpleActionExportTemplate.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionExportTemplate.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionExportLetter_Execute);
            // 
            // TemplateImportViewController
            // 
            TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Template);
            TypeOfView = typeof(DevExpress.ExpressApp.View);
        }

        /// <summary>
        /// Choices for handling an existing template during import; ImportTemplates always passes
        /// Ask.
        /// </summary>
        public enum TemplateOverwriteMode
        {
            Always,
            Ask,
            Never
        }
    }
}
