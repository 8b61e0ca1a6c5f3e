// Stand-in for DevExpress XtraScheduler iCalendar (not served by any registry): the calendar and
// event components as plain holders of named text properties, written as RFC 5545 lines.
using System.Collections.Generic;
using System.Text;

namespace DevExpress.XtraScheduler.iCalendar.Components
{
    public class TextProperty
    {
        public TextProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>The property name as written; it may carry parameters ("REFRESH-INTERVAL;VALUE=DURATION").</summary>
        public string Name { get; set; }
        public string Value { get; set; }

        internal void Write(StringBuilder text)
        {
            WriteLine(text, Name + ":" + Escape(Value));
        }

        internal static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        /// <summary>Folds lines longer than 75 characters: the rest goes on lines that begin with a space.</summary>
        internal static void WriteLine(StringBuilder text, string line)
        {
            int first = System.Math.Min(75, line.Length);
            text.Append(line, 0, first).Append("\r\n");
            for (int i = first; i < line.Length; i += 74)
                text.Append(' ').Append(line, i, System.Math.Min(74, line.Length - i)).Append("\r\n");
        }
    }

    public class iCalendarPropertyCollection : List<TextProperty> { }

    public class VCalendar
    {
        public string ProductIdentifier { get; set; }
        public string Version { get; set; } = "2.0";
        public iCalendarPropertyCollection CustomProperties { get; } = new iCalendarPropertyCollection();
        public List<VEvent> Events { get; } = new List<VEvent>();
    }

    public class VEvent
    {
        public TextProperty UniqueIdentifier { get; } = new TextProperty("UID", null);
        public TextProperty Summary { get; } = new TextProperty("SUMMARY", null);
        public TextProperty Description { get; } = new TextProperty("DESCRIPTION", null);
        public TextProperty Location { get; } = new TextProperty("LOCATION", null);
        /// <summary>The already formatted DTSTART/DTEND lines (date-time or all-day date form).</summary>
        public string Start { get; set; }
        public string End { get; set; }
        public iCalendarPropertyCollection CustomProperties { get; } = new iCalendarPropertyCollection();
    }

    public class VEventCalendarCollection : List<VCalendar> { }
}
