/*
 * Shows a modal tile prompt that lets an employee clock in, clock out or just log on, and reports
 * the choice back. The constructor fills tileGroup1 with action tiles chosen by the clocked-in
 * state and showLogOn, then adds a second group with a print tile whose two frames show this
 * week's and today's hours. Each action tile's click handler sets TimeEntryPromptFormResponse and
 * LogOn before setting DialogResult, so a caller reads both once ShowDialog returns. A timer keeps
 * the clock text on the action tiles current while the dialog is open.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Properties;

namespace ZalnoRo.Common.Win.Forms {
    public partial class TimeEntryPromptForm : XtraForm {
        /// <summary>
        /// name, todaysHours and weekHours go to the resource format string as arguments 0, 1 and
        /// 2. A clocked-in employee gets only a Clock-out tile. Otherwise "Clock-in only" is always
        /// added, with "Clock-in &amp; log on" placed before it when showLogOn is true.
        /// </summary>
        public TimeEntryPromptForm(bool isClockedIn, string name, bool showLogOn, TimeSpan? todaysHours, TimeSpan? weekHours) {
            InitializeComponent();
            if (isClockedIn) {
                labelControl1.Text = string.Format(Resources.EmployeeTimeEntryPromptClockedIn, name, todaysHours, weekHours);
                var clockOutTileItem = new TileItem { TextAlignment = TileItemContentAlignment.BottomLeft, Text = "Clock-out" };
                var clockOutTitleItemElement = new TileItemElement { TextAlignment = TileItemContentAlignment.MiddleCenter, Text = DateTime.Now.ToShortTimeString() };
                // A MiddleCenter alignment marks an element as a live clock. timer1_Tick matches
                // on that alignment alone.
                clockOutTitleItemElement.Appearance.Normal.Font = new Font(Font.FontFamily, 18);
                clockOutTileItem.Elements.Add(clockOutTitleItemElement);
                clockOutTileItem.ItemClick += clockOutTileItem_ItemClick;
                tileGroup1.Items.Add(clockOutTileItem);
            } else {
                labelControl1.Text = string.Format(Resources.EmployeeTimeEntryPromptClockedOut, name, todaysHours, weekHours);
                var titleItemElement1 = new TileItemElement { TextAlignment = TileItemContentAlignment.MiddleCenter, Text = DateTime.Now.ToShortTimeString() };
                titleItemElement1.Appearance.Normal.Font = new Font(Font.FontFamily, 18);
                if (showLogOn) {
                    var clockInTileItem = new TileItem { TextAlignment = TileItemContentAlignment.BottomLeft, Text = "Clock-in & log on" };
                    clockInTileItem.ItemClick += clockInTileItem_ItemClick;
                    clockInTileItem.Elements.Add(titleItemElement1);
                    tileGroup1.Items.Add(clockInTileItem);
                }
                var clockInNoLogOnTileItem = new TileItem { TextAlignment = TileItemContentAlignment.BottomLeft, Text = "Clock-in only" };
                clockInNoLogOnTileItem.ItemClick += clockInNoLogOnTileItem_ItemClick;
                clockInNoLogOnTileItem.Elements.Add(titleItemElement1);
                tileGroup1.Items.Add(clockInNoLogOnTileItem);
            }
            // This tile is added in both branches, after the clock tiles. It has no elements, so
            // the timer never changes it.
            if (showLogOn) {
                var noChangeTileItem = new TileItem { TextAlignment = TileItemContentAlignment.BottomLeft, Text = "Log on only" };
                noChangeTileItem.ItemClick += noChangeTileItem_ItemClick;
                tileGroup1.Items.Add(noChangeTileItem);
            }
            // The print tile goes in its own group. Its MiddleCenter hour elements are therefore
            // outside tileGroup1, and the timer does not overwrite them with the time.
            var timeElementsTileGroup = new TileGroup();
            var printTileItem = new TileItem();
            // Only raises PrintReport and leaves the dialog open. With no subscriber, the click
            // does nothing.
            printTileItem.ItemClick += (s, e) => PrintReport?.Invoke(this, EventArgs.Empty);
            var printTileItemFrame1 = new TileItemFrame();
            var printTileItemElement = new TileItemElement {
                TextAlignment = TileItemContentAlignment.BottomLeft,
                Text ="Print time sheet",
                AnimateTransition = DefaultBoolean.False, UseTextInTransition = false
            };
            printTileItemFrame1.Elements.Add(printTileItemElement);
            // TotalHours is truncated, so the hours are not capped at 24. For example, a TimeSpan
            // of 1 day 17:30 gives TotalHours 41.5 and shows "41h 30m". A null value shows "0h
            // 0m".
            var weekHoursTileItemElement = new TileItemElement { TextAlignment = TileItemContentAlignment.MiddleCenter, Text = weekHours == null ? "0h 0m" : $"{(int)weekHours.Value.TotalHours}h {weekHours.Value.Minutes}m" };
            weekHoursTileItemElement.Appearance.Normal.Font = new Font(Font.FontFamily, 18);
            printTileItemFrame1.Elements.Add(weekHoursTileItemElement);
            printTileItemFrame1.Elements.Add(new TileItemElement { Text = "This week", TextAlignment = TileItemContentAlignment.TopLeft });
            var printTileItemFrame2 = new TileItemFrame();
            var printTileItemElement1 = new TileItemElement {
                TextAlignment = TileItemContentAlignment.BottomLeft,
                Text ="Print time sheet",
                AnimateTransition = DefaultBoolean.False
            };
            printTileItemFrame2.Elements.Add(printTileItemElement1);
            var hoursTileItemElement = new TileItemElement { TextAlignment = TileItemContentAlignment.MiddleCenter, Text = todaysHours == null ? "0h 0m" : $"{(int)todaysHours.Value.TotalHours}h {todaysHours.Value.Minutes}m" };
            hoursTileItemElement.Appearance.Normal.Font = new Font(Font.FontFamily, 18);
            printTileItemFrame2.Elements.Add(hoursTileItemElement);
            printTileItemFrame2.Elements.Add(new TileItemElement { Text = "Today", TextAlignment = TileItemContentAlignment.TopLeft });
            printTileItem.Frames.Add(printTileItemFrame1);
            printTileItem.Frames.Add(printTileItemFrame2);
            timeElementsTileGroup.Items.Add(printTileItem);
            tileControl1.Groups.Add(timeElementsTileGroup);
            // The designer sets no Interval, so the WinForms timer ticks at its default of 100 ms.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Meaningful only after a tile click; otherwise it keeps the enum default, ClockIn.
        /// </summary>
        public TimeEntryPromptFormResponseType TimeEntryPromptFormResponse { get; private set; }

        /// <summary>
        /// Clock in without logging on. Each handler sets both properties before DialogResult,
        /// because assigning DialogResult closes a modal form.
        /// </summary>
        private void clockInNoLogOnTileItem_ItemClick(object sender, TileItemEventArgs e) {
            TimeEntryPromptFormResponse = TimeEntryPromptFormResponseType.ClockIn;
            LogOn = false;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Leaves the time card unchanged but asks the caller to log the user on.
        /// </summary>
        private void noChangeTileItem_ItemClick(object sender, TileItemEventArgs e) {
            TimeEntryPromptFormResponse = TimeEntryPromptFormResponseType.NoChange;
            LogOn = true;
            DialogResult = DialogResult.OK;
        }

        private void clockInTileItem_ItemClick(object sender, TileItemEventArgs e) {
            TimeEntryPromptFormResponse = TimeEntryPromptFormResponseType.ClockIn;
            LogOn = true;
            DialogResult = DialogResult.OK;
        }

        private void clockOutTileItem_ItemClick(object sender, TileItemEventArgs e) {
            TimeEntryPromptFormResponse = TimeEntryPromptFormResponseType.ClockOut;
            LogOn = false;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// False after ClockIn-only or ClockOut, true after "Clock-in &amp; log on" or "Log on
        /// only".
        /// </summary>
        public bool LogOn { get; private set; }

        /// <summary>
        /// Walks only tileGroup1 and casts each item to TileItem, resetting every MiddleCenter
        /// element to the current short time.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            foreach (var item in this.tileGroup1.Items) {
                foreach (TileItemElement element in ((TileItem)item).Elements)
                {
                    if (element.TextAlignment == TileItemContentAlignment.MiddleCenter) {
                        element.Text = DateTime.Now.ToShortTimeString();
                    }
                }
            } 
        }

        /// <summary>
        /// Raised from the print tile. Its handler runs while the dialog stays open.
        /// </summary>
        public event EventHandler<EventArgs> PrintReport;

        public enum TimeEntryPromptFormResponseType {
            ClockIn, ClockOut, NoChange
        }
    }
}
