/*
 * Models one customer waiting for service at a location, optionally with a preferred employee, as
 * a persisted XPO object with notes. Stored fields are set through SetPropertyValue, which raises
 * change notifications. Read-only properties compute their values from criteria expressions via
 * EvaluateAlias, so service and appointment dates and the day counts come from related records
 * rather than being stored. New instances are filled with the current time, Normal priority and,
 * when a user is logged in, that user and the current location. Notes are aggregated children
 * created through the notes interface methods, which keeps each note tied to its parent item.
 */
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using DevExpress.Data.Filtering;
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Filtering;

namespace ZalnoRo.ExpressApp.Module.Entities {
    /// <summary>
    /// The criteria strings tie items to the current location and to the current user as Employee;
    /// the shown code only supplies the expressions.
    /// </summary>
    [CreatableItem]
    [NavigationItem]
    [ImageName("BO_WaitListItem")]
    [VisibleInReports]
    [ModelDefault("Caption", "Waiting List Item")]
    [LocationContextCriteria("[Location].Oid = CurrentLocationId()")]
    [EntityVisibilityCriteria("[Employee].Oid = CurrentUserId()")]
    public class WaitListItem : BaseObject, ISupportZalnoRoNotes {
        /// <summary>
        /// Backing fields for the stored properties; each is written only through its property
        /// setter.
        /// </summary>
        Employee fEmployee;
        Customer fCustomer;
        DateTime fAddedOn;
        Priority fPriority;
        Location fLocation;
        bool fPersistent;
        double fHoursRequired;
        /// <summary>
        /// The lookup offers only active, non-built-in employees who have an active link to the
        /// current location.
        /// </summary>
        [ToolTip("The user the customer is waiting to see. This can be empty if there is no preference from the customer.", "Employee"), DataSourceCriteria("[IsActive] = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True] And !IsBuiltInAccount")]
        public Employee Employee {
            get { return fEmployee; }
            set { SetPropertyValue<Employee>(nameof(Employee), ref fEmployee, value); }
        }
        /// <summary>
        /// ImmediatePostData sends a new Customer at once, so aliases that depend on it, such as
        /// LastService and NextAppointment, can be refreshed in the view.
        /// </summary>
        [ImmediatePostData, ToolTip("The customer waiting to see one of your employees.", "Customer"), RuleRequiredField(DefaultContexts.Save)]
        public Customer Customer {
            get { return fCustomer; }
            set { SetPropertyValue<Customer>(nameof(Customer), ref fCustomer, value); }
        }
        [ToolTip("The date & time the customer was added to the waiting list.", "Added On")]
        public DateTime AddedOn {
            get { return fAddedOn; }
            set { SetPropertyValue<DateTime>(nameof(AddedOn), ref fAddedOn, value); }
        }
        [ToolTip("The customer's priority on the list. For example, you might set new customers to a higher priority.", "Priority")]
        public Priority Priority {
            get { return fPriority; }
            set { SetPropertyValue<Priority>(nameof(Priority), ref fPriority, value); }
        }
        /// <summary>
        /// Null when Location is null, since the alias follows the reference.
        /// </summary>
        [PersistentAlias("Location.Oid"), VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public Guid? LocationId {
            get { return (Guid?)EvaluateAlias("LocationId"); }
        }
        /// <summary>
        /// Required on save but hidden in views, so it is normally filled by AfterConstruction from
        /// the session's current location.
        /// </summary>
        [ToolTip("The location the customer is waiting to see an employee at.", "Location"), RuleRequiredField(DefaultContexts.Save), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public Location Location {
            get { return fLocation; }
            set { SetPropertyValue<Location>(nameof(Location), ref fLocation, value); }
        }
        [ToolTip("If checked, this wait list item will not be deleted after the customer's next service.", "Leave on waiting list after next service"), ModelDefault("Caption", "Leave on waiting list after next service")]
        public bool Persistent {
            get { return fPersistent; }
            set { SetPropertyValue<bool>(nameof(Persistent), ref fPersistent, value); }
        }
        /// <summary>
        /// Only past services at the current location count. With none, the alias yields null and
        /// Convert.ToDateTime turns that into DateTime.MinValue.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Include), ToolTip("The date & time of the customer's last service.", "Last Service"), PersistentAlias("Customer.Services[StartOn < Now() And Location.Oid = CurrentLocationId()].Max(StartOn)")]
        public DateTime LastService {
            get { return Convert.ToDateTime(EvaluateAlias(nameof(LastService))); }
        }
        [SearchMemberOptions(SearchMemberMode.Include), ToolTip("The customer's next scheduled appointment.", "Next Appointment"), PersistentAlias("Customer.Appointments[StartOn > Now() And AppointmentServiceStatus = 'Scheduled'].Min(StartOn)")]
        public DateTime NextAppointment {
            get { return Convert.ToDateTime(EvaluateAlias(nameof(NextAppointment))); }
        }
        /// <summary>
        /// Iif gives 0 whenever LastService is not in the past; for a last service three calendar
        /// days ago the result is 3.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Include), ToolTip("The number of days since the customer's last service.", "Days Since Last Service"), PersistentAlias("Iif([LastService] < Now(), DateDiffDay([LastService], Now()), 0)"), NullValue(0)]
        public int DaysSinceLastService {
            get { return Convert.ToInt32(EvaluateAlias(nameof(DaysSinceLastService))); }
        }
        /// <summary>
        /// Mirrors DaysSinceLastService: 0 unless the next appointment lies in the future.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Include), ToolTip("The number of days until the customer's next appointment.", "Days Until Next Appointment"), PersistentAlias("Iif([NextAppointment] > Now(), DateDiffDay(Now(), [NextAppointment]), 0)"), NullValue(0)]
        public int DaysUntilNextAppointment {
            get { return Convert.ToInt32(EvaluateAlias(nameof(DaysUntilNextAppointment))); }
        }
        /// <summary>
        /// Counts day differences from AddedOn to now; an item added two days ago gives 2, and a
        /// future AddedOn gives 0.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Include), ToolTip("The number of days the customer has been on the waiting list.", "Days On List"), PersistentAlias("Iif([AddedOn] < Now(), DateDiffDay([AddedOn], Now()), 0)"), NullValue(0)]
        public int DaysOnList {
            get { return (int)EvaluateAlias(nameof(DaysOnList)); }
        }
        /// <summary>
        /// Aggregated means the notes belong to this item and are handled together with it.
        /// </summary>
        [Association(nameof(WaitListItemNote)), Aggregated]
        public XPCollection<WaitListItemNote> Notes {
            get { return GetCollection<WaitListItemNote>(nameof(Notes)); }
        }
        /// <summary>
        /// The save rule rejects negative values; zero is allowed.
        /// </summary>
        [ToolTip("The approximate number of hours required for this service.", "Hours Required"), RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThanOrEqual, 0), ModelDefault("DisplayFormat", "n"), ModelDefault("EditMask", "n")]
        public double HoursRequired {
            get { return fHoursRequired; }
            set { SetPropertyValue<double>(nameof(HoursRequired), ref fHoursRequired, value); }
        }
        /// <summary>
        /// Picks notes whose DateTime equals the newest note time (^ refers to this item), then
        /// Max(Text) chooses one text when several notes share that time.
        /// </summary>
        [PersistentAlias("Notes[DateTime=^.Notes.Max(DateTime)].Max(Text)")]
        public string LastNoteText {
            get { return Convert.ToString(EvaluateAlias(nameof(LastNoteText))); }
        }
        public WaitListItem(Session session) : base(session) { }
        /// <summary>
        /// AfterConstruction runs only for newly created objects, so these defaults never overwrite
        /// loaded data.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            AddedOn = DateTime.Now;
            Priority = Priority.Normal;
            // Without an active, authenticated security system, Employee and Location stay empty
            // and must be set before saving Location.
            if (SecuritySystem.Instance != null && SecuritySystem.IsAuthenticated) {
                Employee = Session.GetObjectByKey<Employee>(SecuritySystem.CurrentUserId);
                Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            }
        }
        #region ISupportZalnoRoNotes Members
        public Type GetZalnoRoNoteType() {
            return typeof(WaitListItemNote);
        }
        /// <summary>
        /// Setting WaitListItem puts the new note into this item's Notes association.
        /// </summary>
        public ZalnoRoNote CreateZalnoRoNote(Session session) {
            return new WaitListItemNote(session) {
                WaitListItem = this
            };
        }
        public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) {
            return null;
        }
        #endregion
    }
}
