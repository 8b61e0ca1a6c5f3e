// Stand-in for DevExpress XtraScheduler's UI (not served by any registry): the scheduler control's
// views, options, selection, popup menus, labels and statuses, and the events the project handles,
// as plain holders of what the code sets; raising an event is left to the caller (no drawing).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType { Day, Week, Month, Timeline, WorkWeek, FullWeek, Gantt, Agenda, Year }
    public enum TimeIndicatorVisibility { Never, TodayView, CurrentDate, Always }
    public enum UsedAppointmentType { None, Recurring, NonRecurring, All, Custom }
    public enum SchedulerMenuItemId { DefaultMenu, AppointmentMenu, DeleteAppointment, NewAppointment, OpenAppointment, RulerMenu, ViewsSubMenu, Custom }
    public enum AppointmentStatusType { Free, Tentative, Busy, OutOfOffice, WorkingElsewhere, Custom }
    public enum SchedulerColorId { Default }
    public enum FirstDayOfWeek { System, Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
    public enum NavigationButtonVisibility { Auto, Always, Never }

    public partial class TimeOfDayInterval
    {
        public TimeOfDayInterval() { }
    }

    public class TimeInterval
    {
        public TimeInterval(DateTime start, TimeSpan duration) { Start = start; Duration = duration; }
        public TimeInterval(DateTime start, DateTime end) : this(start, end - start) { }
        public DateTime Start { get; set; }
        public TimeSpan Duration { get; set; }
        public DateTime End { get { return Start + Duration; } set { Duration = value - Start; } }
    }

    public class TimeIndicatorDisplayOptions { public TimeIndicatorVisibility Visibility { get; set; } }
    public class AppointmentDisplayOptions { public bool ShowResource { get; set; } public bool AllowMultiLineSubject { get; set; } public bool ShowReminder { get; set; } public bool SubjectBold { get; set; } }

    public class SchedulerView
    {
        internal SchedulerView(SchedulerViewType type) { Type = type; }
        internal SchedulerControl Control;
        public SchedulerViewType Type { get; }
        /// <summary>Selects the time interval (and resource) in the scheduler, as a user does with the mouse.</summary>
        public void SetSelection(TimeInterval interval, Resource resource) { Control.SelectedInterval = interval; Control.SelectedResource = resource; }
        public bool Enabled { get; set; } = true;
        public string DisplayName { get; set; }
    }
    public class DayView : SchedulerView
    {
        internal DayView(SchedulerViewType type) : base(type) { }
        public TimeOfDayInterval WorkTime { get; set; } = new TimeOfDayInterval(TimeSpan.FromHours(9), TimeSpan.FromHours(18));
        public TimeSpan TopRowTime { get; set; }
        public TimeIndicatorDisplayOptions TimeIndicatorDisplayOptions { get; } = new TimeIndicatorDisplayOptions();
    }
    public class WorkWeekView : DayView { internal WorkWeekView() : base(SchedulerViewType.WorkWeek) { } }
    public class AgendaView : SchedulerView
    {
        internal AgendaView() : base(SchedulerViewType.Agenda) { }
        public int DayCount { get; set; } = 7;
        public NavigationButtonVisibility NavigationButtonVisibility { get; set; }
        public AppointmentDisplayOptions AppointmentDisplayOptions { get; } = new AppointmentDisplayOptions();
    }
    public class SchedulerViewRepository
    {
        public DayView DayView { get; } = new DayView(SchedulerViewType.Day);
        public WorkWeekView WorkWeekView { get; } = new WorkWeekView();
        public SchedulerView WeekView { get; } = new SchedulerView(SchedulerViewType.Week);
        public SchedulerView FullWeekView { get; } = new SchedulerView(SchedulerViewType.FullWeek);
        public SchedulerView MonthView { get; } = new SchedulerView(SchedulerViewType.Month);
        public SchedulerView TimelineView { get; } = new SchedulerView(SchedulerViewType.Timeline);
        public SchedulerView GanttView { get; } = new SchedulerView(SchedulerViewType.Gantt);
        public SchedulerView YearView { get; } = new SchedulerView(SchedulerViewType.Year);
        public AgendaView AgendaView { get; } = new AgendaView();
        internal IEnumerable<SchedulerView> All { get { return new[] { DayView, WorkWeekView, WeekView, FullWeekView, MonthView, TimelineView, GanttView, YearView, AgendaView }; } }
    }

    public class SchedulerOptionsBehavior { public bool UseAsyncMode { get; set; } }
    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowInplaceEditor { get; set; } = UsedAppointmentType.All;
        public UsedAppointmentType AllowAppointmentDrag { get; set; } = UsedAppointmentType.All;
        public UsedAppointmentType AllowAppointmentResize { get; set; } = UsedAppointmentType.All;
    }
    public class SchedulerOptionsView
    {
        public FirstDayOfWeek FirstDayOfWeek { get; set; }
        public ResourceHeaderOptions ResourceHeaders { get; } = new ResourceHeaderOptions();
    }
    public enum HeaderImageAlign { Left, Top, Right, Bottom }
    public enum HeaderImageSizeMode { Normal, CenterImage, StretchImage, ZoomImage }
    public class ResourceHeaderOptions { public Size ImageSize { get; set; } public int Height { get; set; } public HeaderImageAlign ImageAlign { get; set; } public HeaderImageSizeMode ImageSizeMode { get; set; } }
    public class CalendarButtonOptions { public bool Show { get; set; } public bool BoldAppointmentDates { get; set; } }
    public class DateNavigationBarOptions
    {
        public bool Visible { get; set; } = true;
        public bool ShowViewSelectorButton { get; set; }
        public bool ShowNavigationButtons { get; set; }
        public bool ShowTodayButton { get; set; }
        public CalendarButtonOptions CalendarButton { get; } = new CalendarButtonOptions();
    }

    public class AppointmentBaseCollection : List<Appointment> { }

    public partial class SchedulerControl
    {
        DateTime start = DateTime.Today;
        public SchedulerControl() { ActiveViewType = SchedulerViewType.Day; foreach(SchedulerView view in Views.All) view.Control = this; }
        public TimeInterval SelectedInterval { get; internal set; } = new TimeInterval(DateTime.Today, TimeSpan.FromHours(1));
        public Resource SelectedResource { get; internal set; }
        public SchedulerStorage Storage { get; set; }
        public SchedulerStorage DataStorage { get { return Storage; } set { Storage = value; } }
        public object MenuManager { get; set; }
        public SchedulerViewRepository Views { get; } = new SchedulerViewRepository();
        public DayView DayView { get { return Views.DayView; } }
        public WorkWeekView WorkWeekView { get { return Views.WorkWeekView; } }
        public AgendaView AgendaView { get { return Views.AgendaView; } }
        /// <summary>
        /// Setting this only changes which view ActiveView returns, and the stub never raises
        /// ActiveViewChanged here, unlike XtraScheduler, which raises that event when the active
        /// view switches. Handlers run only through OnActiveViewChanged.
        /// </summary>
        public SchedulerViewType ActiveViewType { get; set; }
        public SchedulerView ActiveView { get { return Views.All.First(v => v.Type == ActiveViewType); } }
        public SchedulerGroupType GroupType { get; set; }
        public SchedulerOptionsBehavior OptionsBehavior { get; } = new SchedulerOptionsBehavior();
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public SchedulerOptionsView OptionsView { get; } = new SchedulerOptionsView();
        public DateNavigationBarOptions DateNavigationBar { get; } = new DateNavigationBarOptions();
        public TimeInterval LimitInterval { get; set; } = new TimeInterval(DateTime.MinValue, DateTime.MaxValue);
        /// <summary>
        /// Nothing in this stub ever fills this list, so it stays empty unless the caller adds to
        /// it. In XtraScheduler it holds the appointments the user has selected.
        /// </summary>
        public AppointmentBaseCollection SelectedAppointments { get; } = new AppointmentBaseCollection();
        public DateTime Start { get { return start; } set { start = value; } }
        public void GoToToday() { start = DateTime.Today; }
        /// <summary>
        /// Both bodies are empty in this stub. In XtraScheduler, BeginUpdate and EndUpdate bracket
        /// a batch of changes so the control holds back its updates and repainting until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void RefreshData() { Refresh(); }
        public event EventHandler CreatingNewAppointment;
        public void CreateNewAppointment() { CreatingNewAppointment?.Invoke(this, EventArgs.Empty); }
        public event AppointmentDisplayTextEventHandler InitAppointmentDisplayText;
        public event AppointmentImagesEventHandler InitAppointmentImages;
        public event CustomDrawObjectEventHandler CustomDrawAppointmentBackground;
        public event CustomDrawObjectEventHandler CustomDrawTimeCell;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event QueryWorkTimeEventHandler QueryWorkTime;
        public event AppointmentDragEventHandler AppointmentDrag;
        public event AppointmentDragEventHandler AppointmentDrop;
        public event AppointmentFlyoutShowingEventHandler AppointmentFlyoutShowing;
        public event AppointmentEventHandler InitNewAppointment;
        public event EventHandler ActiveViewChanged;
        /// <summary>The text shown for an appointment, as the handlers change it, with the description they give on the lines below.</summary>
        public string GetAppointmentDisplayText(Appointment appointment)
        {
            var e = new AppointmentDisplayTextEventArgs(appointment, appointment.Subject);
            InitAppointmentDisplayText?.Invoke(this, e);
            return string.IsNullOrEmpty(e.Description) ? e.Text : e.Text + Environment.NewLine + e.Description;
        }
        /// <summary>The icons shown on an appointment, as the handlers add them.</summary>
        public AppointmentImageInfoCollection GetAppointmentImages(Appointment appointment)
        {
            var e = new AppointmentImagesEventArgs(appointment);
            InitAppointmentImages?.Invoke(this, e);
            return e.ImageInfoList;
        }
        /// <summary>The popup menu of the given kind as the handlers change it.</summary>
        public SchedulerPopupMenu ShowPopupMenu(SchedulerMenuItemId id)
        {
            var menu = new SchedulerPopupMenu(id);
            if(id == SchedulerMenuItemId.AppointmentMenu) menu.Items.Add(new SchedulerMenuItem("Delete") { Id = SchedulerMenuItemId.DeleteAppointment });
            // The empty area's menu opens with the entries that make a new appointment at the selection.
            if(id == SchedulerMenuItemId.DefaultMenu)
                foreach(string caption in new[] { "New Appointment", "New All Day Event", "New Recurring Appointment" })
                    menu.Items.Add(new SchedulerMenuItem(caption, (s, e) => CreateNewAppointment()) { Id = SchedulerMenuItemId.NewAppointment });
            PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(menu));
            return menu;
        }
        public TimeOfDayInterval GetWorkTime(DateTime date, Resource resource)
        {
            var e = new QueryWorkTimeEventArgs(new TimeInterval(date.Date, TimeSpan.FromDays(1)), resource) { WorkTime = DayView.WorkTime };
            QueryWorkTime?.Invoke(this, e);
            return e.WorkTime;
        }
        public void InitNew(Appointment appointment) { InitNewAppointment?.Invoke(this, new AppointmentEventArgs(appointment)); }
        protected void OnActiveViewChanged() { ActiveViewChanged?.Invoke(this, EventArgs.Empty); }
        internal void Unused() { CustomDrawAppointmentBackground?.Invoke(this, null); CustomDrawTimeCell?.Invoke(this, null); AppointmentDrag?.Invoke(this, null); AppointmentDrop?.Invoke(this, null); AppointmentFlyoutShowing?.Invoke(this, null); CreatingNewAppointment?.Invoke(this, null); }
    }

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }
    public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);
    public class AppointmentDisplayTextEventArgs : AppointmentEventArgs
    {
        public AppointmentDisplayTextEventArgs(Appointment appointment, string text) : base(appointment) { Text = text; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
    public delegate void AppointmentDisplayTextEventHandler(object sender, AppointmentDisplayTextEventArgs e);
    public class AppointmentImageInfo
    {
        public Image Image { get; set; }
        public int ImageIndex { get; set; } = -1;
    }
    public class AppointmentImageInfoCollection : List<AppointmentImageInfo> { }
    public class AppointmentImagesEventArgs : AppointmentEventArgs
    {
        public AppointmentImagesEventArgs(Appointment appointment) : base(appointment) { }
        public AppointmentImageInfoCollection ImageInfoList { get; } = new AppointmentImageInfoCollection();
    }
    public delegate void AppointmentImagesEventHandler(object sender, AppointmentImagesEventArgs e);
    public class CustomDrawObjectEventArgs : EventArgs
    {
        public CustomDrawObjectEventArgs(object objectInfo, Rectangle bounds, Graphics graphics) { ObjectInfo = objectInfo; Bounds = bounds; Graphics = graphics; }
        public object ObjectInfo { get; }
        public Rectangle Bounds { get; }
        public Graphics Graphics { get; }
        public bool Handled { get; set; }
        /// <summary>
        /// This does nothing in this stub. In XtraScheduler it paints the element's default look,
        /// which a handler calls before drawing its own content on top.
        /// </summary>
        public void DrawDefault() { }
    }
    public delegate void CustomDrawObjectEventHandler(object sender, CustomDrawObjectEventArgs e);
    public class QueryWorkTimeEventArgs : EventArgs
    {
        public QueryWorkTimeEventArgs(TimeInterval interval, Resource resource) { Interval = interval; Resource = resource; }
        public TimeInterval Interval { get; }
        public Resource Resource { get; }
        public TimeOfDayInterval WorkTime { get; set; }
        public TimeOfDayIntervalCollection WorkTimes { get; } = new TimeOfDayIntervalCollection();
    }
    public delegate void QueryWorkTimeEventHandler(object sender, QueryWorkTimeEventArgs e);
    public class AppointmentDragEventArgs : EventArgs
    {
        public AppointmentDragEventArgs(Appointment sourceAppointment, Appointment editedAppointment) { SourceAppointment = sourceAppointment; EditedAppointment = editedAppointment; }
        public Appointment SourceAppointment { get; }
        public Appointment EditedAppointment { get; }
        public bool Allow { get; set; } = true;
        public bool Handled { get; set; }
        public bool CopyEffect { get; set; }
    }
    public delegate void AppointmentDragEventHandler(object sender, AppointmentDragEventArgs e);
    public class AppointmentFlyoutShowingEventArgs : AppointmentEventArgs
    {
        public AppointmentFlyoutShowingEventArgs(Appointment appointment) : base(appointment) { }
        public bool Cancel { get; set; }
        public object Flyout { get; set; }
    }
    public delegate void AppointmentFlyoutShowingEventHandler(object sender, AppointmentFlyoutShowingEventArgs e);

    public class SchedulerMenuItem : ToolStripMenuItem
    {
        public SchedulerMenuItem() { }
        public SchedulerMenuItem(string caption) : base(caption) { }
        public SchedulerMenuItem(string caption, EventHandler click) : base(caption, null, click) { }
        public SchedulerMenuItemId Id { get; set; } = SchedulerMenuItemId.Custom;
        public string Caption { get { return Text; } set { Text = value; } }
        public bool BeginGroup { get; set; }
        /// <summary>
        /// This flag hides the inherited ToolStripMenuItem.Enabled, so setting it to false leaves
        /// the underlying item clickable. In XtraScheduler a disabled menu item cannot be chosen.
        /// </summary>
        public new bool Enabled { get; set; } = true;
    }
    public class SchedulerMenuCheckItem : SchedulerMenuItem
    {
        public SchedulerMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; CheckOnClick = true; }
    }
    public class SchedulerMenuItemCollection : Collection<SchedulerMenuItem> { }
    public class SchedulerPopupMenu : SchedulerMenuItem
    {
        public SchedulerPopupMenu() { }
        public SchedulerPopupMenu(SchedulerMenuItemId id) { Id = id; }
        public new SchedulerMenuItemCollection Items { get; } = new SchedulerMenuItemCollection();
        public SchedulerMenuItem GetMenuItemById(SchedulerMenuItemId id) { return Items.FirstOrDefault(i => i.Id == id); }
        public SchedulerPopupMenu Menu { get { return this; } }
    }
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(SchedulerPopupMenu menu) { Menu = menu; }
        public SchedulerPopupMenu Menu { get; }
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class AppointmentLabelBase
    {
        public AppointmentLabelBase(object id, Color color, string displayName, string menuCaption) { Id = id; Color = color; DisplayName = displayName; MenuCaption = menuCaption; }
        public object Id { get; }
        public Color Color { get; set; }
        public string DisplayName { get; set; }
        public string MenuCaption { get; set; }
        public void SetColor(Color color) { Color = color; }
    }
    public class AppointmentLabelCollection : List<AppointmentLabelBase>
    {
        public AppointmentLabelBase CreateNewLabel(object id, string displayName, string menuCaption) { return new AppointmentLabelBase(id, Color.Empty, displayName, menuCaption); }
        public AppointmentLabelBase Add(SchedulerColorId colorId, string displayName, string menuCaption) { var l = new AppointmentLabelBase(Count, Color.Empty, displayName, menuCaption); Add(l); return l; }
        public AppointmentLabelBase Add(Color color, string displayName) { var l = new AppointmentLabelBase(Count, color, displayName, displayName); Add(l); return l; }
    }
    public class AppointmentStatus
    {
        public AppointmentStatus(object id, AppointmentStatusType type, Color color, string displayName, string menuCaption) { Id = id; Type = type; Color = color; DisplayName = displayName; MenuCaption = menuCaption; }
        public object Id { get; }
        public AppointmentStatusType Type { get; }
        public Color Color { get; set; }
        public string DisplayName { get; set; }
        public string MenuCaption { get; set; }
        public Brush Brush { get; private set; }
        public void SetBrush(Brush brush) { Brush = brush; }
    }
    public class AppointmentStatusCollection : List<AppointmentStatus>
    {
        public static Color GetDefaultStatusColor(AppointmentStatusType type) { return type == AppointmentStatusType.Busy ? Color.RoyalBlue : type == AppointmentStatusType.Tentative ? Color.LightBlue : Color.White; }
        public AppointmentStatus CreateNewStatus(object id, string displayName, string menuCaption) { return new AppointmentStatus(id, AppointmentStatusType.Custom, Color.Empty, displayName, menuCaption); }
        public AppointmentStatus Add(AppointmentStatusType type, string displayName, string menuCaption, Color color) { var s = new AppointmentStatus(Count, type, color, displayName, menuCaption); Add(s); return s; }
        public AppointmentStatus Add(Color color, string displayName) { var s = new AppointmentStatus(Count, AppointmentStatusType.Custom, color, displayName, displayName); Add(s); return s; }
    }
    public partial class AppointmentStorage
    {
        public AppointmentLabelCollection Labels { get; } = new AppointmentLabelCollection();
        public AppointmentStatusCollection Statuses { get; } = new AppointmentStatusCollection();
    }
    /// <summary>Maps a storage field to a data source member.</summary>
    public abstract class MappingBase
    {
        public string Member { get; set; }
        public string Name { get; set; }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>Ribbon items that act on a scheduler control.</summary>
    public class SchedulerBarController : Component, ISupportInitialize
    {
        public SchedulerControl Control { get; set; }
        public List<DevExpress.XtraBars.BarItem> BarItems { get; } = new List<DevExpress.XtraBars.BarItem>();
        public void BeginInit() { }
        public void EndInit() { }
    }
    public class ViewZoomInItem : DevExpress.XtraBars.BarButtonItem { }
    public class ViewZoomOutItem : DevExpress.XtraBars.BarButtonItem { }
    public class GroupByNoneItem : DevExpress.XtraBars.BarCheckItem { }
    public class GroupByDateItem : DevExpress.XtraBars.BarCheckItem { }
    public class GroupByResourceItem : DevExpress.XtraBars.BarCheckItem { }
    public class NavigatorRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }
    public class GroupByRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }
}

namespace DevExpress.XtraScheduler.Drawing { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraScheduler.Localization { internal static class NamespaceAnchor { } }
