/*
 * Loads the waiting RescheduledAppointment records once, in the constructor, into a list box and
 * selects the first one. Each row shows the start time, subject and customer. OK closes the dialog
 * only while a row is selected, and double-clicking a row does the same. RescheduledAppointment
 * reads the current list selection, so the caller should read it after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Common.Win.Forms.Appointments
{
    /// <summary>
    /// Picks an appointment from the list of appointments waiting to be rescheduled. When a
    /// duration is given, only appointments of that length are listed; when an employee is
    /// given, that employee's appointments come first.
    /// </summary>
    public class RescheduleAppointmentForm : XtraForm
    {
        readonly ListBoxControl listBoxControl = new ListBoxControl { Dock = DockStyle.Fill };

        public RescheduleAppointmentForm(IObjectSpace objectSpace, TimeSpan? duration, Guid? resourceId)
        {
            Text = "Reschedule Appointment";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 300);

            // Records without an appointment are dropped first, because both filters and the row
            // text read through it. Lengths must match exactly, so a 45-minute entry is hidden
            // when the duration is 60 minutes. Sorting a bool in descending order puts the given
            // employee's entries first, and within each group the oldest created comes first.
            var waiting = objectSpace.GetObjects<RescheduledAppointment>()
                .Where(r => r.Appointment != null && (duration == null || r.Appointment.EndOn - r.Appointment.StartOn == duration.Value))
                .OrderByDescending(r => resourceId != null && r.Appointment.Employees.Any(e => e.Oid == resourceId.Value))
                .ThenBy(r => r.CreatedOn);
            foreach (var item in waiting)
                listBoxControl.Items.Add(new Item(item));
            if (listBoxControl.Items.Count > 0)
                listBoxControl.SelectedIndex = 0;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new SimpleButton { Text = "Reschedule" };
            ok.Click += (s, e) =>
            {
                // With an empty list there is no selection, so clicking does nothing and the
                // dialog stays open.
                if (RescheduledAppointment != null)
                    DialogResult = DialogResult.OK;
            };
            listBoxControl.DoubleClick += (s, e) => ok.PerformClick();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(listBoxControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public RescheduledAppointment RescheduledAppointment => (listBoxControl.SelectedItem as Item)?.Value;

        class Item
        {
            public Item(RescheduledAppointment value) { Value = value; }
            public RescheduledAppointment Value { get; }
            /// <summary>
            /// A missing customer prints as empty text after the subject.
            /// </summary>
            public override string ToString() => string.Format("{0:g}  {1}  {2}", Value.Appointment.StartOn, Value.Appointment.Subject, Value.Appointment.Customer?.FullName);
        }
    }
}
