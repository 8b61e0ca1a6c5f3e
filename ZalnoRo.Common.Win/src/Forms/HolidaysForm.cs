/*
 * Reads the holidays file once, in the constructor, into a map from country name to a list of
 * (holiday name, date) pairs. The countries are listed as check boxes. When Add is clicked, one
 * all-day Appointment is created in the given object space for every holiday of every ticked
 * country, and the space is then committed. Cancel creates nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Adds the holidays of an Outlook holidays file (.hol: a "[Country] count" line, then
    /// "Name,yyyy/m/d" lines) to the scheduler as all-day appointments, for the countries the user
    /// ticks. OK commits them into the object space the form was given.
    /// </summary>
    public class HolidaysForm : XtraForm
    {
        readonly CheckedListBox listCountries = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        /// <summary>
        /// Keyed by the text between "[" and "]". Each list keeps its holidays in file order, and a
        /// country header that appears twice keeps adding to the same list.
        /// </summary>
        readonly Dictionary<string, List<KeyValuePair<string, DateTime>>> holidays;

        public HolidaysForm(IObjectSpace objectSpace, SchedulerControl schedulerControl, string fileName)
        {
            Text = "Add Holidays";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 360);

            // File.ReadAllLines throws on a missing or unreadable file, so the constructor fails
            // before any controls are built.
            holidays = ReadHolidays(fileName);
            foreach (var country in holidays.Keys)
                listCountries.Items.Add(country);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new SimpleButton { Text = "Add" };
            ok.Click += (s, e) =>
            {
                // CheckedItems holds the same strings that were added from holidays.Keys, so each
                // one is a valid key into the map.
                foreach (string country in listCountries.CheckedItems)
                {
                    foreach (var holiday in holidays[country])
                    {
                        var appointment = objectSpace.CreateObject<Appointment>();
                        appointment.Subject = holiday.Key;
                        appointment.AllDay = true;
                        appointment.StartOn = holiday.Value;
                        // The end is the next midnight, so each appointment covers exactly one
                        // day: a date D runs from D 00:00 to D plus one day, 00:00.
                        appointment.EndOn = holiday.Value.AddDays(1);
                    }
                }
                // There is one commit for all new appointments. If no country is ticked, nothing
                // is created and the form still closes with OK.
                objectSpace.CommitChanges();
                DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(listCountries);
            Controls.Add(new LabelControl { Text = "Countries", Dock = DockStyle.Top, Padding = new Padding(4) });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        static Dictionary<string, List<KeyValuePair<string, DateTime>>> ReadHolidays(string fileName)
        {
            var result = new Dictionary<string, List<KeyValuePair<string, DateTime>>>();
            List<KeyValuePair<string, DateTime>> current = null;
            foreach (var line in File.ReadAllLines(fileName).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (line.StartsWith("["))
                {
                    // Takes the text after "[" up to "]", so "[Canada] 12" gives "Canada". With no
                    // "]", IndexOf returns -1, Math.Max turns the length into 0 and the name is
                    // empty.
                    var country = line.Substring(1, Math.Max(0, line.IndexOf(']') - 1));
                    if (!result.TryGetValue(country, out current))
                        result[country] = current = new List<KeyValuePair<string, DateTime>>();
                    continue;
                }
                // LastIndexOf lets a holiday name contain commas: a line "A, B,yyyy/m/d" gives the
                // name "A, B".
                var comma = line.LastIndexOf(',');
                // A line is skipped if it comes before any header, has no comma after its first
                // character, or has a date that does not parse. The M and d parts of the format
                // accept one or two digits.
                if (current != null && comma > 0 && DateTime.TryParseExact(line.Substring(comma + 1), "yyyy/M/d", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    current.Add(new KeyValuePair<string, DateTime>(line.Substring(0, comma), date));
            }
            return result;
        }
    }
}
