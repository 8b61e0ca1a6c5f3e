/*
 * Replaces the rich-edit Save command so that saving in the template designer stores the Snap
 * document as bytes on the form rather than running the default save. The command factory service
 * wraps an existing factory and returns the custom save command only for FileSave, passing every
 * other command id to the wrapped factory. The save command takes the document's data sources off,
 * updates fields, puts the same sources back and saves the document to memory. It then hands the
 * bytes to the form, clears the modified flag and sets the form's result to OK.
 */
using DevExpress.Snap.Core.API;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Services;
using DevExpress.XtraRichEdit.Services.Implementation;
using DevExpress.XtraSpellChecker;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    public partial class TemplateDesignerForm : RibbonForm
    {
        public class CustomSaveDocumentCommand : SaveDocumentCommand, IDisposable
        {
            TemplateDesignerForm templateEditorForm;
            DevExpress.Snap.SnapControl snapControl;
            public CustomSaveDocumentCommand(IRichEditControl control, TemplateDesignerForm templateEditorForm) : base(control)
            {
                this.templateEditorForm = templateEditorForm;
                // The control must be a SnapControl; for any other control this is null and
                // ExecuteCore fails on its first line.
                snapControl = control as DevExpress.Snap.SnapControl;
            }
            protected override void ExecuteCore()
            {
                // BeginUpdate here is matched by EndUpdate at the end, so all field and
                // data-source changes below land in one update batch.
                snapControl.BeginUpdate();
                DataSourceInfoCollection dataSourceCopies = new DataSourceInfoCollection();
                dataSourceCopies.Clear();
                // Keeps references to the current sources so they can be re-added in the same
                // order after the collection is cleared.
                foreach (var dataSource in snapControl.Document.DataSources)
                {
                    dataSourceCopies.Add(dataSource);
                }

                snapControl.Document.DataSources.Clear();

                // This update runs while the document has no data sources attached.
                snapControl.Document.Fields.Update();
                foreach (var dataSource in dataSourceCopies)
                {
                    snapControl.Document.DataSources.Add(dataSource);
                }
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    snapControl.SaveDocument(memoryStream);
                    templateEditorForm.SetSnxBytes(memoryStream.ToArray());
                }

                // A second update runs after saving, now with the data sources restored.
                snapControl.Document.Fields.Update();
                snapControl.EndUpdate();
                snapControl.Modified = false;
                // Setting DialogResult on a form shown modally closes it.
                templateEditorForm.DialogResult = DialogResult.OK;
            }
            public void Dispose()
            {
            }
        }

        public class CustomRichEditCommandFactoryService : IRichEditCommandFactoryService
        {
            private readonly IRichEditCommandFactoryService service;
            private readonly RichEditControl control;
            private readonly TemplateDesignerForm templateEditorForm;
            public CustomRichEditCommandFactoryService(RichEditControl control, IRichEditCommandFactoryService service, TemplateDesignerForm templateEditorForm) {
                Guard.ArgumentNotNull(control, "control");
                Guard.ArgumentNotNull(service, "service");
                this.control = control;
                this.service = service;
                this.templateEditorForm = templateEditorForm;
            }
            /// <summary>
            /// FileSave is the only id this factory overrides.
            /// </summary>
            public RichEditCommand CreateCommand(RichEditCommandId id) {
                switch (id) {
                    case RichEditCommandId.FileSave:
                        return new CustomSaveDocumentCommand(control, templateEditorForm);
                    default:
                        return service.CreateCommand(id);
                }
            }
        }
    }
}
