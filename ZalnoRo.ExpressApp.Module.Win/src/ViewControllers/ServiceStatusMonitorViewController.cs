/*
 * Watches property changes on Service objects in any view and steps in when Status moves to
 * Completed. The handler is added to the view's ObjectSpace on activation and removed on
 * deactivation. On such a change it may first ask the user to confirm completing an unpaid
 * service, then shows a ServiceCompletionForm to record end time and ratings. Declining either
 * dialog sets Status back to its old value.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public partial class ServiceStatusMonitorViewController : ViewController {
        /// <summary>
        /// No designer part is used; targeting is set here, for any view type and nesting.
        /// </summary>
        public ServiceStatusMonitorViewController() {
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(Service);
            TargetViewType = ViewType.Any;
            TargetViewNesting = Nesting.Any;
        }

        protected override void OnActivated() {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            View.ObjectSpace.ObjectChanged += ObjectSpace_ObjectChanged;
        }

        /// <summary>
        /// Unsubscribes before base deactivation while View is still available.
        /// </summary>
        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            View.ObjectSpace.ObjectChanged -= ObjectSpace_ObjectChanged;
            base.OnDeactivated();
        }

        private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e) {
            // Only Status changes count, and only when the old value is a non-null ServiceStatus.
            if (e.PropertyName == "Status") {
                var service = e.Object as Service;
                if (service != null && e.OldValue != null && e.OldValue.GetType() == typeof(ServiceStatus) && e.NewValue.GetType() == typeof(ServiceStatus)) {
                    var oldStatus = (ServiceStatus)e.OldValue;
                    var newStatus = (ServiceStatus)e.NewValue;
                    // Show the ServiceCompletionForm if a Service status change to Complete
                    if (newStatus == ServiceStatus.Completed && oldStatus != ServiceStatus.Completed) {
                        // The warning is skipped only when the service has an invoice and was
                        // WaitingForPayment; with an invoice and any other old status, or with no
                        // invoice at all, the location flag decides.
                        if (service.Invoice == null || oldStatus != ServiceStatus.WaitingForPayment) {
                            if (service.Location != null && service.Location.DisplayWarningWhenCompletingUnpaidService == true) {
                                var response = XtraMessageBox.Show("This service has not been paid for yet. Are you sure you want to complete this service?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (response == DialogResult.No) {
                                    // Setting the old status raises ObjectChanged again, but the
                                    // new value is not Completed, so the nested call does nothing.
                                    service.Status = oldStatus;
                                    return;
                                }
                            }
                        }
                        if (View?.ObjectSpace != null) {
                            using (var serviceCompletionForm = new ServiceCompletionForm(service, View.ObjectSpace)) {
                                // On OK the end time and both ratings are copied, the service is
                                // saved, and the view is refreshed.
                                if (serviceCompletionForm.ShowDialog() == DialogResult.OK) {
                                    service.EndOn = serviceCompletionForm.EndOn;
                                    service.SatisfactionRating = serviceCompletionForm.SatisfactionRating;
                                    service.CustomerRating = serviceCompletionForm.CustomerRating;
                                    service.Save();
                                    View.Refresh();
                                }
                                else {
                                    // Cancelling the form also reverts the status.
                                    service.Status = oldStatus;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
