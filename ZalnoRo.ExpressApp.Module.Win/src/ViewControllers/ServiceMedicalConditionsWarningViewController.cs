/*
 * Shows a toast warning that lists a customer's medical conditions on a Service detail view. It
 * fires once at activation, but only for a not-started or in-progress service with a customer. It
 * fires again whenever the Customer property is set to a non-null value. OnActivated subscribes to
 * the object space's ObjectChanged event and OnDeactivated unsubscribes, so the handler runs only
 * while the view is active.
 */
using System;
using System.Windows.Forms;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
	public class ServiceMedicalConditionsWarningViewController : ViewController<DetailView> {
		public ServiceMedicalConditionsWarningViewController()
			: base() {
			TargetObjectType = typeof(Service);
		}

		protected override void OnActivated() {
			base.OnActivated();
			View.ObjectSpace.ObjectChanged += ObjectSpace_ObjectChanged;

			var service = View.CurrentObject as Service;
			if (service != null) {
				if (service.Status == ServiceStatus.NotStarted || service.Status == ServiceStatus.InProgress) {
					if (service.Customer != null) {
						CheckMedicalConditions(service.Customer);
					}
				}
			}
		}

		protected override void OnDeactivated() {
			View.ObjectSpace.ObjectChanged -= ObjectSpace_ObjectChanged;
			base.OnDeactivated();
		}

		private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e) {
			// The service status is not checked here, so assigning a customer warns whatever the
			// service's status.
			if (e.Object != null && e.PropertyName == "Customer" && e.NewValue != null) {
				var customer = (Customer)e.NewValue;
				if (customer == null) {
					return;
				}

				CheckMedicalConditions(customer);
			}
		}

		private void CheckMedicalConditions(Customer customer) {
			if (customer.MedicalConditions.Count > 0) {

				// Sorting the collection in place orders the message by condition type, then by
				// name.
				customer.MedicalConditions.Sorting = new DevExpress.Xpo.SortingCollection(
					new DevExpress.Xpo.SortProperty(nameof(MedicalCondition.MedicalConditionType), DevExpress.Xpo.DB.SortingDirection.Ascending),
					new DevExpress.Xpo.SortProperty(nameof(MedicalCondition.Name), DevExpress.Xpo.DB.SortingDirection.Ascending)
				);
				// This starts null, but appending to null yields the text, so the first line is
				// not lost.
				string warning = null;
				foreach (var medicalcondition in customer.MedicalConditions) {
					warning += $"{medicalcondition.MedicalConditionType}: {medicalcondition.Name}\r\n";
				}

				if (!string.IsNullOrEmpty(warning)) {
					var msg = $"WARNING: {customer.FullName} has the following medical conditions:\r\n\r\n" + warning;
					Application.ShowMessage("Medical Conditions Present", msg, InformationType.Warning, 2000, WinMessageType.Toast, InformationPosition.Top);
				}
			}
		}
	}
}
