/*
 * Searches for a free slot as soon as the form is built, and again on each Next, Previous or Start
 * over click. It keeps the last hit in found so the next search can step one minute past it. Find
 * loads the bookings that overlap a 60-day window and builds candidate start times from booking
 * edges, the start point and midnights. It then takes the first candidate, in search order, that
 * passes IsFree. Reschedule turns the hit into the scheduler's selection, lets the user pick a
 * waiting appointment and closes with OK, while Cancel closes with Cancel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using ZalnoRo.Common.Win.Properties;
using ZalnoRo.ExpressApp.Module.Entities;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;

namespace ZalnoRo.Common.Win.Forms.Appointments
{
    /// <summary>
    /// Finds the first opening of a given length after a given time, on the scheduler's work days,
    /// between the appointments already booked, and steps through the following openings. The
    /// appointment to move there can be picked from those waiting to be rescheduled.
    /// </summary>
    public class FreeTimeCalculatorForm : XtraForm
    {
        /// <summary>
        /// May be null. In that case Reschedule skips setting the selection, and IsWorkDay treats
        /// every day as a work day.
        /// </summary>
        readonly SchedulerControl schedulerControl;
        readonly IObjectSpace objectSpace;
        readonly SpinEdit spinEditMinutes = new SpinEdit { Location = new Point(110, 12), Width = 80 };
        readonly DateEdit dateEditAfter = new DateEdit { Location = new Point(110, 40), Width = 200, Format = DateTimePickerFormat.Custom, CustomFormat = "g" };
        readonly LabelControl labelResult = new LabelControl { Location = new Point(12, 72), AutoSizeMode = LabelAutoSizeMode.Vertical, Width = 380 };
        /// <summary>
        /// Start of the last opening found, or null when the last search found none. Next and
        /// Previous step from it, and fall back to the date edit's value when it is null.
        /// </summary>
        DateTime? found;

        public FreeTimeCalculatorForm(SchedulerControl schedulerControl, IObjectSpace objectSpace)
        {
            this.schedulerControl = schedulerControl;
            this.objectSpace = objectSpace;
            Text = "Find Opening";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(404, 150);

            spinEditMinutes.Value = 60;
            dateEditAfter.Value = DateTime.Now;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            AddButton(buttons, "Previous", FreeTimeIntervalFoundDialogResult.Previous);
            AddButton(buttons, "Next", FreeTimeIntervalFoundDialogResult.Next);
            AddButton(buttons, "Start over", FreeTimeIntervalFoundDialogResult.StartOver);
            AddButton(buttons, "Reschedule...", FreeTimeIntervalFoundDialogResult.Reschedule);
            AddButton(buttons, "Cancel", FreeTimeIntervalFoundDialogResult.Cancel);
            Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "Minutes", Location = new Point(12, 15) }, spinEditMinutes,
                new LabelControl { Text = Resources.FreeTimeCalculatorAfterText, Location = new Point(12, 43) }, dateEditAfter,
                labelResult, buttons
            });
            // The first search runs before the form is shown, so the label already holds a result
            // when it opens.
            Find(dateEditAfter.Value, true);
        }

        public FreeTimeIntervalFoundDialogResult FreeTimeIntervalFoundDialogResult { get; private set; }

        public RescheduledAppointment RescheduledAppointment { get; set; }

        void AddButton(Control parent, string text, FreeTimeIntervalFoundDialogResult result)
        {
            var button = new SimpleButton { Text = text };
            button.Click += (s, e) => OnChoice(result);
            parent.Controls.Add(button);
        }

        void OnChoice(FreeTimeIntervalFoundDialogResult result)
        {
            // Recorded even for the choices that keep the form open, so the property holds the
            // last button clicked.
            FreeTimeIntervalFoundDialogResult = result;
            switch (result)
            {
                case FreeTimeIntervalFoundDialogResult.Next:
                    // Searching from one minute past the last hit stops Find from returning the
                    // same start. The new start point is itself a candidate, so after a hit at
                    // 10:00 the next search tries 10:01 first.
                    Find(found?.AddMinutes(1) ?? dateEditAfter.Value, true);
                    break;
                case FreeTimeIntervalFoundDialogResult.Previous:
                    // A backward search takes candidates at or before one minute earlier than the
                    // last hit, nearest first.
                    Find(found?.AddMinutes(-1) ?? dateEditAfter.Value, false);
                    break;
                case FreeTimeIntervalFoundDialogResult.StartOver:
                    Find(dateEditAfter.Value, true);
                    break;
                case FreeTimeIntervalFoundDialogResult.Reschedule:
                    // With no opening there is nothing to reschedule to, and the form stays open.
                    if (found == null)
                        return;
                    // The opening becomes the scheduler's selection, where the caller reschedules to.
                    schedulerControl?.ActiveView.SetSelection(new TimeInterval(found.Value, TimeSpan.FromMinutes((double)spinEditMinutes.Value)), schedulerControl.SelectedResource);
                    // The picker lists only appointments whose length equals the opening's length.
                    // Passing null for the employee gives no ordering preference.
                    using (var form = new RescheduleAppointmentForm(objectSpace, TimeSpan.FromMinutes((double)spinEditMinutes.Value), null))
                    {
                        // If the picker is cancelled, the outer form stays open and keeps its
                        // opening.
                        if (form.ShowDialog(this) != DialogResult.OK)
                            return;
                        RescheduledAppointment = form.RescheduledAppointment;
                    }
                    DialogResult = DialogResult.OK;
                    break;
                default:
                    // Reached only by the Cancel button.
                    DialogResult = DialogResult.Cancel;
                    break;
            }
        }

        /// <summary>
        /// Walks minute boundaries of booked appointments, forwards or backwards, within 60 days.
        /// </summary>
        void Find(DateTime from, bool forward)
        {
            var length = TimeSpan.FromMinutes((double)spinEditMinutes.Value);
            // A forward search spans the 60 days after from, and a backward search the 60 days
            // before it. For example, from day 0 at 09:00 forward gives a window from day 0 09:00
            // to day 60 09:00.
            var windowStart = forward ? from : from.AddDays(-60);
            var windowEnd = forward ? from.AddDays(60) : from;
            // Only the start and end of the bookings that overlap the window are kept, in a list
            // that every IsFree call scans.
            var booked = objectSpace.GetObjects<Appointment>()
                .Where(a => a.EndOn > windowStart && a.StartOn < windowEnd)
                .Select(a => new { a.StartOn, a.EndOn })
                .ToList();
            // A start is free when it is on a work day, when the opening ends on the same date,
            // and when no booking overlaps start to start plus length. The date check subtracts
            // one tick from the end, so with 60 minutes, 23:00 passes (the end is midnight, minus
            // a tick is 23:59:59 that day) but 23:30 fails.
            bool IsFree(DateTime start) => IsWorkDay(start) && start.Date == (start + length).AddTicks(-1).Date
                && !booked.Any(b => b.StartOn < start + length && b.EndOn > start);
            // Going forward, an opening may begin as a booking ends. Going backward, it may end as
            // a booking begins, hence StartOn minus length. The start point is kept only inside
            // the window. Midnights of the 60 neighbouring days are added unfiltered, so an empty
            // day still offers 00:00.
            var candidates = booked.Select(b => forward ? b.EndOn : b.StartOn - length).Append(from)
                .Where(c => forward ? c >= from && c < windowEnd : c <= from && c >= windowStart)
                .Concat(Enumerable.Range(1, 60).Select(d => forward ? from.Date.AddDays(d) : from.Date.AddDays(-d)))
                .Distinct();
            // Ascending order when going forward and descending when going back, so the first free
            // candidate is the one nearest from in the search direction.
            candidates = forward ? candidates.OrderBy(c => c) : candidates.OrderByDescending(c => c);
            // Stays null when no candidate passes, and the label then shows the not-found text.
            found = candidates.Where(IsFree).Select(c => (DateTime?)c).FirstOrDefault();
            labelResult.Text = found == null ? Resources.FreeTimeCalculatorNoTimeIntervalFound : string.Format(Resources.FreeTimeCalculatorTimeIntervalFound, found.Value.ToString("g"), (found.Value + length).ToString("g"));
        }

        bool IsWorkDay(DateTime date)
        {
            // With no scheduler, or no work days set, the search is not limited by day.
            if (schedulerControl == null || schedulerControl.WorkDays.Count == 0)
                return true;
            // DayOfWeek numbers Sunday as 0, so the shift turns Wednesday (3) into the flag 8. The
            // bitwise test below also matches an entry that combines several days.
            var day = (WeekDays)(1 << (int)date.DayOfWeek);
            return schedulerControl.WorkDays.Any(w => (w & day) != 0);
        }
    }
}
