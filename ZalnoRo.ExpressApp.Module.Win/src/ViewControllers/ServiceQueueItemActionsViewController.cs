/*
 * Lets the user start the services of one queue item through a popup. CustomizePopupWindowParams
 * builds a ServiceGroup detail view in a new object space from the item's primary and extra
 * service types, its customer, employee and guardian, and remembered settings. Execute validates
 * the group and creates one Service per row with a positive quantity, each in its own nested space
 * over one shared parent space, optionally tying them to a new invoice and capturing signatures.
 * After the parent commit it stores the chosen options, generates and prints consent forms, marks
 * the queue item Started and may open the invoice.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using System.Collections.Generic;
using System.Linq;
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

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public partial class ServiceQueueItemActionsViewController : ViewController
    {
        /// <summary>
        /// The popup action needs a single selected queue item that has at least one extra service
        /// type.
        /// </summary>
        public ServiceQueueItemActionsViewController() {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }

        protected override void OnActivated() {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void popupWindowShowActionServiceGroup_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            var queueItem = View.CurrentObject as ServiceQueueItem;
            // The primary type always comes first, followed by the extra types in their order; for
            // primary A and extras B and C the list is A, B, C.
            var serviceTypes = new List<ServiceType>() { queueItem.ServiceType };
            serviceTypes.AddRange(queueItem.ServiceTypes.ToList());
            // The popup has its own object space, so customer, employee and guardian are fetched
            // into it with GetObject rather than assigned from the view's space.
            var os = Application.CreateObjectSpace(typeof(Service));
            // The three settings below restore the choices saved at the end of the previous
            // Execute.
            e.View = Application.CreateDetailView(os, new ServiceGroup(os, serviceTypes.ToList(), true, true, false) {
                Customer = os.GetObject<Customer>(queueItem.Customer),
                Employee = os.GetObject<Employee>(queueItem.Employee),
                Guardian = os.GetObject<Customer>(queueItem.Guardian),
                AddToInvoice = Properties.Settings.Default.ServiceGroupAddToInvoice,
                ShowInvoiceDetailView = Properties.Settings.Default.ServiceGroupShowInvoiceDetailView,
                SignConsentForms = Properties.Settings.Default.ServiceGroupSignConsentForms
            });
        }

        private void popupWindowShowActionServiceGroup_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            var serviceGroup = e.PopupWindowViewCurrentObject as ServiceGroup;
            // On failure the error shows as a two-second flyout and the popup stays open so the
            // user can correct the group.
            var valid = serviceGroup.Validate(serviceGroup, out var header, out var message);
            if (!valid) {
                Application.ShowMessage(header, message, InformationType.Error, 2000, WinMessageType.Flyout, InformationPosition.Top);
                e.CanCloseWindow = false;
            }
            else {
                // Services and the invoice are built in a new object space, separate from both the
                // popup's and the view's.
                var objectSpace = Application.CreateObjectSpace(typeof(Service));
                CustomerInvoice customerInvoice = null;
                var signatureService = new SignatureServiceWin(Application, objectSpace, View, null);

                // The invoice exists only in the parent space; each service later links to it
                // through GetObject in its nested space.
                if (serviceGroup.AddToInvoice) {
                    customerInvoice = objectSpace.CreateObject<CustomerInvoice>();
                    customerInvoice.Customer = objectSpace.GetObject<Customer>(serviceGroup.Customer);
                    customerInvoice.Employee = objectSpace.GetObject<Employee>(serviceGroup.Employee);
                }

                List<Service> services = new List<Service>();
                // Becomes true only after a service has been committed, so zero-quantity rows do
                // not change it; with quantities 1, 0, 2 the first row signs with false, the
                // second is skipped and the third signs with true.
                var signAllButFirst = false;
                foreach (var serviceRow in serviceGroup.Services) {
                    if (serviceRow.Quantity > 0) {
                        // A fresh nested space per service lets a declined signature roll back
                        // just that one service.
                        var nestedObjectSpace = objectSpace.CreateNestedObjectSpace();
                        var service = nestedObjectSpace.CreateObject<Service>();
                        service.Customer = nestedObjectSpace.GetObject<Customer>(serviceGroup.Customer);
                        service.Employee = nestedObjectSpace.GetObject<Employee>(serviceGroup.Employee);
                        service.ServiceType = nestedObjectSpace.GetObject<ServiceType>(serviceRow.ServiceType);
                        // A guardian is set only when the chosen service type requires one and the
                        // group has one.
                        if (service.RequiresGuardian && serviceGroup.Guardian != null) {
                            service.Guardian = nestedObjectSpace.GetObject<Customer>(serviceGroup.Guardian);
                        }
                        service.Quantity = serviceRow.Quantity;
                        service.Amount = serviceRow.Amount;

                        if (customerInvoice != null) {
                            service.Invoice = nestedObjectSpace.GetObject<CustomerInvoice>(customerInvoice);
                        }
                        if (serviceGroup.SignConsentForms) {
                            var result = signatureService.SignConsentForm(service, signAllButFirst);
                            // The popup may close only if this signature succeeded; the value from
                            // the last signed service wins.
                            e.CanCloseWindow = result;
                            if (!result) {
                                // Rolls back the current service and leaves Execute; services
                                // committed earlier into the parent space are not written to the
                                // database because the parent commit below is never reached.
                                nestedObjectSpace.Rollback(true);
                                return;
                            }
                        }
                        services.Add(service);
                        // Moves the finished service into the parent space, not the database.
                        nestedObjectSpace.CommitChanges();
                        signAllButFirst = true;
                    }
                }
                // One database commit stores the invoice and every created service together.
                objectSpace.CommitChanges();
                Properties.Settings.Default.ServiceGroupAddToInvoice = serviceGroup.AddToInvoice;
                Properties.Settings.Default.ServiceGroupShowInvoiceDetailView = serviceGroup.ShowInvoiceDetailView;
                Properties.Settings.Default.ServiceGroupSignConsentForms = serviceGroup.SignConsentForms;
                if (serviceGroup.SignConsentForms) {
                    Control parentForm = (Control)View.Control;
                    // A single locked wait form covers the whole generation loop.
                    SplashScreenManager.ShowForm(parentForm.FindForm(), typeof(ZalnoRoWaitForm), true, true, ParentFormState.Locked);
                    SplashScreenManager.Default.SetWaitFormCaption("Generating consent forms");
                    SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                    try {
                        foreach (var service in services) {
                            // Each service gets a new object space; false and null captions are
                            // passed here, while the signature action elsewhere passes true with
                            // captions.
                            ServiceFormsManager.GenerateConsentFormAndStoreInDatabase(parentForm.FindForm(), service, Application.CreateObjectSpace(typeof(Service)), false, null, null);
                            if (service.Location.PrintConsentFormAfterSign) {
                                ServiceFormsManager.PrintConsentForm(service, Properties.Settings.Default.DefaultConsentFormAftercarePrinterName);
                            }
                        }
                    }
                    finally {
                        // Close the Wait Form.
                        SplashScreenManager.CloseForm(false);
                    }
                }

                // The source queue item is fetched into the view's object space; committing that
                // space also saves any other pending edits in it.
                var queueItem = View.ObjectSpace.GetObject<ServiceQueueItem>(e.CurrentObject as ServiceQueueItem);
                if (queueItem != null) {
                    queueItem.Status = ServiceQueueItemStatus.Started;
                    View.ObjectSpace.CommitChanges();
                }

                // The invoice view opens only when an invoice was created and the option is on, in
                // a new object space of its own.
                if (serviceGroup.ShowInvoiceDetailView && customerInvoice != null) {
                    var os = Application.CreateObjectSpace(typeof(CustomerInvoice));
                    var svp = new ShowViewParameters();
                    svp.CreatedView = Application.CreateDetailView(os, os.GetObject<CustomerInvoice>(customerInvoice));
                    svp.NewWindowTarget = NewWindowTarget.Default;
                    svp.TargetWindow = TargetWindow.Default;
                    // No source frame or action is passed to the show-view strategy.
                    Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
                }
            }
        }
    }
}
