// Stand-in for DevExpress XtraScheduler iCalendar export (not served by any registry): writes the
// storage's appointments as plain VCALENDAR/VEVENT text, raising CalendarStructureCreated once and
// AppointmentExporting for each appointment. Recurrence rules are not translated: a series is
// written as its first appointment.
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using DevExpress.XtraScheduler.iCalendar.Components;

namespace DevExpress.XtraScheduler
{
    public class AppointmentExportingEventArgs : CancelEventArgs
    {
        public AppointmentExportingEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }
    }
}

namespace DevExpress.XtraScheduler.iCalendar
{
    public class iCalendarAppointmentExportingEventArgs : AppointmentExportingEventArgs
    {
        public iCalendarAppointmentExportingEventArgs(Appointment appointment, VEvent vEvent) : base(appointment)
        {
            VEvent = vEvent;
        }

        public VEvent VEvent { get; }
    }

    public class iCalendarStructureCreatedEventArgs : EventArgs
    {
        public iCalendarStructureCreatedEventArgs(VEventCalendarCollection calendars)
        {
            Calendars = calendars;
        }

        public VEventCalendarCollection Calendars { get; }
    }

    public delegate void AppointmentExportingEventHandler(object sender, AppointmentExportingEventArgs e);
    public delegate void iCalendarStructureCreatedEventHandler(object sender, iCalendarStructureCreatedEventArgs e);

    public class iCalendarExporter
    {
        readonly SchedulerStorageBase storage;

        public iCalendarExporter(SchedulerStorageBase storage)
        {
            this.storage = storage;
        }

        public string ProductIdentifier { get; set; }

        public event iCalendarStructureCreatedEventHandler CalendarStructureCreated;
        public event AppointmentExportingEventHandler AppointmentExporting;

        /// <summary>Writes UTF-8 text (no byte order mark) and leaves the stream open at its end.</summary>
        public void Export(Stream stream)
        {
            var calendar = new VCalendar { ProductIdentifier = ProductIdentifier };
            CalendarStructureCreated?.Invoke(this, new iCalendarStructureCreatedEventArgs(new VEventCalendarCollection { calendar }));

            foreach (var appointment in storage.Appointments.Items)
            {
                if (appointment.Type == AppointmentType.DeletedOccurrence)
                    continue;
                var vEvent = new VEvent();
                vEvent.UniqueIdentifier.Value = Convert.ToString(appointment.Id);
                vEvent.Summary.Value = appointment.Subject;
                vEvent.Description.Value = appointment.Description;
                vEvent.Location.Value = appointment.Location;
                vEvent.Start = FormatDate("DTSTART", appointment.Start, appointment.AllDay);
                // An all-day end is the day after the last day (RFC 5545 DTEND is exclusive).
                var end = appointment.AllDay && appointment.End.Date <= appointment.Start.Date ? appointment.Start.Date.AddDays(1) : appointment.End;
                vEvent.End = FormatDate("DTEND", end, appointment.AllDay);
                var args = new iCalendarAppointmentExportingEventArgs(appointment, vEvent);
                AppointmentExporting?.Invoke(this, args);
                if (!args.Cancel)
                    calendar.Events.Add(vEvent);
            }

            var bytes = new UTF8Encoding(false).GetBytes(Write(calendar));
            stream.Write(bytes, 0, bytes.Length);
        }

        static string FormatDate(string name, DateTime value, bool allDay)
        {
            return allDay ? name + ";VALUE=DATE:" + value.ToString("yyyyMMdd") : name + ":" + value.ToString("yyyyMMdd'T'HHmmss");
        }

        static string Write(VCalendar calendar)
        {
            var text = new StringBuilder();
            text.Append("BEGIN:VCALENDAR\r\n");
            new TextProperty("PRODID", calendar.ProductIdentifier).Write(text);
            new TextProperty("VERSION", calendar.Version).Write(text);
            foreach (var property in calendar.CustomProperties)
                property.Write(text);
            foreach (var vEvent in calendar.Events)
            {
                text.Append("BEGIN:VEVENT\r\n");
                vEvent.UniqueIdentifier.Write(text);
                TextProperty.WriteLine(text, vEvent.Start);
                TextProperty.WriteLine(text, vEvent.End);
                foreach (var property in new[] { vEvent.Summary, vEvent.Description, vEvent.Location })
                    if (!string.IsNullOrEmpty(property.Value))
                        property.Write(text);
                foreach (var property in vEvent.CustomProperties)
                    property.Write(text);
                text.Append("END:VEVENT\r\n");
            }
            text.Append("END:VCALENDAR\r\n");
            return text.ToString();
        }
    }
}
