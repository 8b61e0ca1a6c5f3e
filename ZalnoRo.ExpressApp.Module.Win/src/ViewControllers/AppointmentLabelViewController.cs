/*
 * Replaces the scheduler's label and status lists with the AppointmentLabel records from the
 * view's session once the view's controls exist. In a detail view it refills the label and status
 * editors found there. In a list view shown by the scheduler list editor it refills the scheduler
 * storage, each time adding a fixed first entry. Type 0 records become labels and type 1 records
 * become statuses, both in ascending Index order, read through one shared collection whose filter
 * is swapped between the passes.
 */
using System;
using System.Drawing;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Localization;
using DevExpress.XtraScheduler.UI;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;
using AppointmentLabel = ZalnoRo.ExpressApp.Module.Entities.AppointmentLabel;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
	// For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.ViewController.
	public partial class AppointmentLabelViewController : ViewController {
		public AppointmentLabelViewController() {
			// Covers root appointment views of any type, so both the detail editors and the
			// scheduler list are handled.
			TargetObjectType = typeof(Appointment);
			TargetViewType = ViewType.Any;
			TargetViewNesting = Nesting.Root;
		}

		protected override void OnActivated() {
			base.OnActivated();
			// The editors' controls don't exist yet at activation, so the work waits for
			// ControlsCreated.
			View.ControlsCreated += View_ControlsCreated;
		}

		private void View_ControlsCreated(object sender, EventArgs e) {
			if (View is DetailView) {
				var labels = GetAppointmentLabels();
				var labelEditors = ((DetailView)View).GetItems<SchedulerLabelPropertyEditor>();
				if (labelEditors.Count > 0) {
					var labelsEdit = ((DXPropertyEditor)labelEditors[0]).Control as AppointmentLabelEdit;
					if (labelsEdit != null) {
						// One collection serves both passes: filter 0 selects labels here, and the
						// status pass below switches it to 1.
						labels.Filter = CriteriaOperator.Parse("AppointmentLabelType = 0");
						labelsEdit?.Storage?.Appointments.Labels.Clear();
						foreach (var label in labels) {
							// Each entry is keyed by the record's Oid, with its name used as both
							// the display name and the menu caption.
							var apptLabel = labelsEdit.Storage.Appointments.Labels.CreateNewLabel(label.Oid, label.Name, label.Name);

							apptLabel.SetColor(label.Argb);
							labelsEdit.Storage.Appointments.Labels.Add(apptLabel);
						}
						labelsEdit.RefreshData();
					}
				}

				var statusEditors = ((DetailView)View).GetItems<SchedulerStatusPropertyEditor>();
				if (statusEditors.Count > 0) {
					var statusEdit = ((DXPropertyEditor)statusEditors[0]).Control as AppointmentStatusEdit;
					if (statusEdit != null) {
						labels.Filter = CriteriaOperator.Parse("AppointmentLabelType = 1");
						statusEdit.Storage.Appointments.Statuses.Clear();
						foreach (var label in labels) {
							// Statuses are likewise keyed by Oid and painted with a solid brush in
							// the record's colour.
							var status = (AppointmentStatus)statusEdit.Storage.Appointments.Statuses.CreateNewStatus(label.Oid, label.Name, label.Name);
							status.SetBrush(new SolidBrush(label.Argb));
							statusEdit.Storage.Appointments.Statuses.Add(status);
						}
						statusEdit.RefreshData();
					}
				}
			}
			else if (View is ListView) {
				var listViewEditor = ((ListView)View).Editor as SchedulerListEditor;
				if (listViewEditor != null) {
					var schedController = listViewEditor.SchedulerControl;

					if (schedController != null) {
						var labels = GetAppointmentLabels();
						labels.Filter = CriteriaOperator.Parse("AppointmentLabelType = 0");
						schedController.Storage.Appointments.Labels.Clear();

						// Records whose Index is 0 are skipped in the loop below, so this None
						// entry is the only one ahead of the indexed records.
						schedController.Storage.Appointments.Labels.Add(SchedulerColorId.Default, "None", "None");

						foreach (var label in labels) {
							if (label.Index != 0) {
								schedController.Storage.Appointments.Labels.Add(label.Argb, label.Name);
							}
						}

						labels.Filter = CriteriaOperator.Parse("AppointmentLabelType = 1");
						schedController.Storage.Appointments.Statuses.Clear();

						// Localized scheduler strings give the caption and menu caption of the
						// first, Busy-typed status; records with Index 0 are again skipped after
						// it.
						var cancelled = SchedulerLocalizer.GetString(SchedulerStringId.Reminder_CommandViewCurrent);
						var pending = SchedulerLocalizer.GetString(SchedulerStringId.Reminder_CheckBoxRepeatPendingCaption1);
						schedController.Storage.Appointments.Statuses.Add(AppointmentStatusType.Busy, cancelled, pending,
							AppointmentStatusCollection.GetDefaultStatusColor(AppointmentStatusType.Busy));

						foreach (var label in labels) {
							if (label.Index != 0) {
								schedController.Storage.Appointments.Statuses.Add(label.Argb, label.Name);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns an unfiltered collection of every AppointmentLabel in the view's XPO session,
		/// sorted by Index ascending; callers set its Filter before iterating. The cast requires
		/// the view's object space to be an XPObjectSpace.
		/// </summary>
		XPCollection<AppointmentLabel> GetAppointmentLabels() {
			var labels = new XPCollection<AppointmentLabel>(((XPObjectSpace)ObjectSpace).Session);
			labels.Sorting = new SortingCollection(new SortProperty("Index", DevExpress.Xpo.DB.SortingDirection.Ascending));
			return labels;
		}

		/// <summary>
		/// Sets a new scheduler appointment's location to the current location's name, or null when
		/// no location has that key.
		/// </summary>
		private void SchedulerControl_InitNewAppointment(object sender, AppointmentEventArgs e) {
			Location location = ObjectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			e.Appointment.Location = location?.Name;
		}

		protected override void OnViewControlsCreated() {
			base.OnViewControlsCreated();
		}
		protected override void OnDeactivated() {
			base.OnDeactivated();
		}
	}
}
