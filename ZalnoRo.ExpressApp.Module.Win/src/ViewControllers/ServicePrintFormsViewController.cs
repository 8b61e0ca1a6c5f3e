/*
 * Adds three actions to the root detail view of a single Service: print the consent form, print
 * the aftercare form, and capture a signature for the consent form. The designer part ties each
 * action to a Service whose location context has the matching form, and OnActivated hides the
 * signature action from users who cannot write Service objects. The print actions validate the
 * current object, load it into a nested object space and pass it to ServiceFormsManager with the
 * configured printer. Signature capture saves the view first, signs in a nested space, commits
 * back down to the database, then generates and stores the consent form and may print it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraScheduler;
using DevExpress.XtraGrid.Columns;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Xpo;
using DevExpress.ExpressApp.SystemModule;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using DevExpress.Data.Mask;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.XtraScheduler.iCalendar.Components;
using RENSATIX.Identification;
using DevExpress.Dashboard.Model;
using DevExpress.Utils.Extensions;
using ZalnoRo.Common.Win.Forms;
using DevExpress.XtraSplashScreen;
using ZalnoRo.ExpressApp.Module.HelperObjects;
using DevExpress.Persistent.Base.General;
using ZalnoRo.ExpressApp.Module.Win.Services;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using SecurityOperations = DevExpress.ExpressApp.Security.SecurityOperations;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public partial class ServicePrintFormsViewController : ViewController
    {
        public ServicePrintFormsViewController() {
            // InitializeComponent creates the actions inside components, which the next call then
            // registers, so this call must come first.
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }

        protected override void OnActivated() {
            // After base activation, the signature action gets a "Security" active item that is
            // false when the user lacks write permission on Service; the two print actions stay
            // available.
            base.OnActivated();
            // Perform various tasks depending on the target View.
            simpleActionSigCaptureConsentForm.Active.SetItemValue("Security",
                SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Service), SecurityOperations.Write)));
        }

        private void simpleActionPrintConsentForm_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // Checks the current object against the Save rules before anything is printed.
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            // The printed Service is the copy in a new nested object space, not the view's own
            // instance.
            var service = View.ObjectSpace.CreateNestedObjectSpace().GetObject(View.CurrentObject as Service);
            ServiceFormsManager.PrintConsentForm(service, Properties.Settings.Default.DefaultConsentFormAftercarePrinterName);
        }

        private void simpleActionPrintAftercareForm_Execute(object sender, SimpleActionExecuteEventArgs e) {
            Validator.RuleSet.Validate(View.ObjectSpace, View.CurrentObject, ContextIdentifier.Save);
            var service = View.ObjectSpace.CreateNestedObjectSpace().GetObject(View.CurrentObject as Service);
            ServiceFormsManager.PrintAftercareForm(service, Properties.Settings.Default.DefaultConsentFormAftercarePrinterName);
        }

        private void simpleActionSigCaptureConsentForm_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // Pending edits are saved first so the nested space below starts from the stored
            // state.
            View.ObjectSpace.CommitChanges();
            var objectSpace = View.ObjectSpace.CreateNestedObjectSpace();
            var service = objectSpace.GetObject(View.CurrentObject as Service);
            var signatureService = new SignatureServiceWin(Application, objectSpace, View, null);
            // Passes false for the second argument, whereas the queue controller passes true for
            // every service after the first it signs.
            signatureService.SignConsentForm(service, false);
            // When the location asks for it, the start time is reset to the moment the signature
            // was taken.
            if (service.Location.SynchronizeServiceStartOnWithSignatureCaptureDateTime) {
                service.StartOn = DateTime.Now;
            }
            // The nested commit only pushes the signature and StartOn into View.ObjectSpace; the
            // next line writes them to the database, so the order matters.
            objectSpace.CommitChanges();
            View.ObjectSpace.CommitChanges();
            // Generation runs in a separate new object space, with the window that hosts the view
            // as parent and the given captions for its wait message.
            ServiceFormsManager.GenerateConsentFormAndStoreInDatabase(((Control)View.Control).FindForm(), service, Application.CreateObjectSpace(typeof(Service)), true, "Generating consent form", "Please wait...");
            if (service.Location.PrintConsentFormAfterSign) {
                ServiceFormsManager.PrintConsentForm(service, Properties.Settings.Default.DefaultConsentFormAftercarePrinterName);
            }
            // Saves again and reloads so the detail view shows what generation wrote through its
            // own object space.
            View.ObjectSpace.CommitChanges();
            View.ObjectSpace.Refresh();
        }
    }
}
