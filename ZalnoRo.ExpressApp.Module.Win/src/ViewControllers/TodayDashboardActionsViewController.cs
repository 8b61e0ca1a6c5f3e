/*
 * Adds a dashboard action that opens a popup for entering a service group and then turns it into
 * saved services. CustomizePopupWindowParams seeds the popup from user settings. Execute validates
 * the group and builds one Service for each line with a positive quantity. It can also link those
 * services to a new invoice and collect consent signatures. Everything is committed at once, after
 * which consent forms are generated and optionally printed, and the invoice may be opened. The
 * chosen options are written back to settings, so the next popup starts with them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using DevExpress.XtraSplashScreen;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Win.Properties;
using ZalnoRo.ExpressApp.Module.Win.Services;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public partial class TodayDashboardActionsViewController : ViewController {
        public TodayDashboardActionsViewController() {
            InitializeComponent();
        }

        protected override void OnActivated() {
            base.OnActivated();
        }

        private void popupWindowShowActionServiceGroup_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // The popup gets its own object space, so its edits stay apart from the dashboard's
            // view.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Service));
            e.View = Application.CreateDetailView(objectSpace, new ServiceGroup(objectSpace) {
                AddToInvoice = Settings.Default.ServiceGroupAddToInvoice,
                ShowInvoiceDetailView = Settings.Default.ServiceGroupShowInvoiceDetailView,
                SignConsentForms = Settings.Default.ServiceGroupSignConsentForms,
            });
        }

        private void popupWindowShowActionServiceGroup_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            // Runs the Save-context rules on the popup object before the group's own check below.
            Validator.RuleSet.Validate(e.PopupWindow.View.ObjectSpace, e.PopupWindow.View.CurrentObject, ContextIdentifier.Save);
            ServiceGroup serviceGroup = e.PopupWindowViewCurrentObject as ServiceGroup;
            // A failed check keeps the popup open and shows the error for 2000 ms, so the user can
            // correct the input.
            if (!serviceGroup.Validate(serviceGroup, out string messageTitle, out string message)) {
                Application.ShowMessage(messageTitle, message, InformationType.Error, timer: 2000);
                e.CanCloseWindow = false;
                return;
            }

            // The invoice and all services are created in this fresh space, which is committed
            // only once after the loop, so an early return leaves nothing persisted.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(Service));
            SignatureServiceWin signatureService = new SignatureServiceWin(Application, objectSpace, View, null);

            CustomerInvoice invoice = null;
            // The invoice is created in the parent space and fetched into each nested space, so
            // every service references the same invoice.
            if (serviceGroup.AddToInvoice) {
                invoice = objectSpace.CreateObject<CustomerInvoice>();
                invoice.Customer = objectSpace.GetObject(serviceGroup.Customer);
                invoice.Employee = objectSpace.GetObject(serviceGroup.Employee);
            }

            List<Service> services = new List<Service>();
            bool isNestedObject = false;
            // Lines with zero or negative quantity are skipped. Example: quantities 2, 0 and 1
            // give two services; the first is signed with isNestedObject false and the second with
            // true.
            foreach (ServiceGroupService service in serviceGroup.Services) {
                if (service.Quantity > 0) {
                    // Each service gets its own nested space. Committing it only pushes changes
                    // into the parent space, not to the database.
                    IObjectSpace nestedObjectSpace = objectSpace.CreateNestedObjectSpace();
                    Service png = nestedObjectSpace.CreateObject<Service>();
                    png.Customer = nestedObjectSpace.GetObject(serviceGroup.Customer);
                    png.Employee = nestedObjectSpace.GetObject(serviceGroup.Employee);
                    png.ServiceType = nestedObjectSpace.GetObject(service.ServiceType);
                    // A guardian is copied only when the service type needs one and the group
                    // supplies one.
                    if (png.RequiresGuardian && serviceGroup.Guardian != null) {
                        png.Guardian = nestedObjectSpace.GetObject(serviceGroup.Guardian);
                    }
                    png.Quantity = service.Quantity;
                    png.Amount = service.Amount;
                    if (invoice != null) {
                        png.Invoice = nestedObjectSpace.GetObject(invoice);
                    }
                    if (serviceGroup.SignConsentForms) {
                        // A refused signature rolls back the current nested space and returns
                        // before the parent commit, so services from earlier lines are discarded
                        // too, as the message says.
                        bool res = signatureService.SignConsentForm(png, isNestedObject);
                        if (!res) {
                            nestedObjectSpace.Rollback();
                            Application.ShowMessage("Consent form not signed", "No services were saved.", InformationType.Warning, timer: 2000);
                            e.CanCloseWindow = false;
                            return;
                        }
                        e.CanCloseWindow = res;
                    }

                    services.Add(png);

                    nestedObjectSpace.CommitChanges();

                    isNestedObject = true;
                }
            }
            // Persists the invoice and every service in one commit.
            objectSpace.CommitChanges();

            // Forms are generated after the commit, so each service already exists in the
            // database. The wait form locks the parent window and is closed in finally, even if
            // generation or printing throws.
            if (serviceGroup.SignConsentForms) {
                Control parentForm = (Control)View.Control;
                SplashScreenManager.ShowForm(parentForm.FindForm(), typeof(ZalnoRoWaitForm), true, true, ParentFormState.Locked);
                SplashScreenManager.Default.SetWaitFormCaption("Generating consent forms");
                SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                try {
                    foreach (Service service in services) {
                        ServiceFormsManager.GenerateConsentFormAndStoreInDatabase(parentForm.FindForm(), service, Application.CreateObjectSpace(typeof(Service)));
                        if(service.Location.PrintConsentFormAfterSign) {
                            ServiceFormsManager.PrintConsentForm(service, Settings.Default.DefaultConsentFormAftercarePrinterName);
                        }                        
                    }
                }
                finally {
                    SplashScreenManager.CloseForm(false);
                }
            }

            // Opens the committed invoice in a new object space rather than the one used to create
            // it.
            if (serviceGroup.ShowInvoiceDetailView && invoice != null) {
                IObjectSpace listInvoiceObjectSpace = Application.CreateObjectSpace(typeof(CustomerInvoice));
                ShowViewParameters showViewParameters = new ShowViewParameters();
                showViewParameters.CreatedView = Application.CreateDetailView(listInvoiceObjectSpace, listInvoiceObjectSpace.GetObject(invoice), true);
                showViewParameters.NewWindowTarget = NewWindowTarget.Default;
                showViewParameters.TargetWindow = TargetWindow.Default;
                Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(null, null));
            }

            // save parameters for future usage
            Settings.Default.ServiceGroupAddToInvoice = serviceGroup.AddToInvoice;
            // Reached only on success; any early return above leaves the previous settings in
            // place.
            Settings.Default.ServiceGroupShowInvoiceDetailView = serviceGroup.ShowInvoiceDetailView;
            Settings.Default.ServiceGroupSignConsentForms = serviceGroup.SignConsentForms;
        }
    }
}
