/*
 * Persists a scheduler appointment as an XPO object implementing the event and recurrence
 * interfaces, linked to a customer, employees, locations, deposits and credits, services,
 * attachments and notes. Employees and the resource-id XML in fEmployeeIds are kept in step in
 * both directions: adding or deleting an employee rebuilds the XML through Employees_ListChanged,
 * and assigning ResourceId parses the XML back into Employees. AfterConstruction gives new objects
 * default times and attaches the current user's location and employee, and OnSaving stamps the
 * last update. Changing the customer or the employee set also pushes the new value onto the linked
 * deposits and credits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Utils.Serializing;
using DevExpress.XtraScheduler.Xml;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Interfaces;
using ZalnoRo.ExpressApp.Module.Licensing.Enums;
using ZalnoRo.ExpressApp.Module.Security;
namespace ZalnoRo.ExpressApp.Module.Entities;

/// <summary>
/// The location criterion shows an appointment when it is linked to the current location, has no
/// locations, or has an employee with AppointmentsVisibleAtAnyLocation set. The appearance rule
/// disables both reminder toggles once more than one location or employee is linked. Deleting asks
/// for confirmation and warns that linked deposits stay and become floating when any exist.
/// </summary>
[DefaultClassOptions]
[VisibleInTemplates]
[ImageName("BO_Appointment")]
[DefaultProperty("Subject")]
[LocationContextCriteria("Locations[Oid = CurrentLocationId()] Or Locations.Count() = 0 Or Employees[AppointmentsVisibleAtAnyLocation = True]")]
[DateRangeCriteria("[StartOn] Between(?, ?)")]

[Appearance("Appointment_NotificationsDisabledWhenLocationsOrEmployeesGreaterThanOne", TargetItems = "SendSmsReminder;SendEmailReminder",
    Criteria = "Locations.Count > 1 OR Employees.Count > 1", Context = "Any", Enabled = false
)]
[DeleteObjectConfirmation("Appointment {0}.", "{0} appointments.",
        "Appointment will be deleted. Deposits will not be deleted and become floating.", "DepositsCredits[].Count() > 0", "APPOINTMENT")]
public class Appointment : BaseObject, IEvent, IRecurrentEvent, ISupportZalnoRoNotes
{

    /// <summary>
    /// The handler is attached in the constructor, which runs for new and loaded instances alike.
    /// Employees added later in AfterConstruction therefore already rebuild the resource-id XML.
    /// </summary>
    public Appointment(Session session) : base(session)
    {
        Employees.ListChanged += Employees_ListChanged;
    }
    /// <summary>
    /// Runs only for newly created objects. Start is set to now and end to thirty minutes later, so
    /// a new appointment passes IsIntervalValid. When a user is authenticated, the creator, the
    /// current location and its name are recorded. A user other than the built-in admin is also
    /// added as the first employee, which fires Employees_ListChanged.
    /// </summary>
    public override void AfterConstruction()
    {
        base.AfterConstruction();
        fCreatedOn = DateTime.Now;
        fOrigin = AppointmentOriginType.TattooManagementStudio;
        fStartOn = DateTime.Now;
        fEndOn = DateTime.Now.AddMinutes(30);

        if (SecuritySystem.Instance != null && SecuritySystem.IsAuthenticated)
        {
            fCreatedBy = SecuritySystem.CurrentUserName;
            var location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            Locations.Add(location);
            fLocation = location?.Name;
            if (!SecurityHelper.IsCurrentUserBuiltInAdmin())
            {
                Employees.Add(Session.GetObjectByKey<Employee>(SecuritySystem.CurrentUserId));
            }
        }
    }

    /// <summary>
    /// Reloads Employees when the collection was already loaded for a persisted object, so its
    /// contents are read again from the data store. New objects keep their in-memory list.
    /// </summary>
    protected override void OnLoaded()
    {
        base.OnLoaded();
        if (Employees.IsLoaded && !Session.IsNewObject(this))
        {
            Employees.Reload();
        }
    }

    /// <summary>
    /// The update time and, when a user is authenticated, the user name go straight into the
    /// fields, so no property change notification is raised for them during saving.
    /// </summary>
    protected override void OnSaving()
    {
        base.OnSaving();
        fUpdatedOn = DateTime.Now;
        if (SecuritySystem.Instance != null && SecuritySystem.IsAuthenticated)
        {
            fUpdatedBy = SecuritySystem.CurrentUserName;
        }
    }

    #region Appointment members

    private Customer fCustomer;
    [ImmediatePostData]
    [Association("CustomerAppointment")]
    public Customer Customer
    {
        get { return fCustomer; }
        // Side effects run only for a user change to a different, non-null customer, not while
        // loading or saving. Each reminder flag is turned on exactly when the customer has the
        // matching email or mobile number, and every linked deposit or credit is moved to the new
        // customer. Setting the customer to null changes neither the flags nor the deposits.
        set
        {
            var oldCustomer = fCustomer;
            SetPropertyValue(nameof(Customer), ref fCustomer, value);
            if (!IsSaving && !IsLoading && value is not null && fCustomer != oldCustomer)
            {
                SendEmailReminder = !string.IsNullOrEmpty(fCustomer.Email);
                SendSmsReminder = !string.IsNullOrEmpty(fCustomer.MobilePhoneNumber);
                foreach (var item in DepositsCredits)
                {
                    item.Customer = value;
                }
            }
        }
    }

    private decimal fQuotedAmount;
    [ToolTip("The approximate amount that this service will be or that you told the customer it will be.", "Quoted Amount")] //UI 
    [ModelDefault("DisplayFormat", "{0:c}")]
    public decimal QuotedAmount
    {
        get => fQuotedAmount;
        set => SetPropertyValue(nameof(QuotedAmount), ref fQuotedAmount, value);
    }

    private bool fSendEmailReminder;
    [ToolTip("Have the Virtual Receptionist send the customer an email reminder about this appointment.", "Send Email Reminder")] //UI 
    [ModelDefault("Caption", "Send Email Reminder")]
    public bool SendEmailReminder
    {
        get => fSendEmailReminder;
        set => SetPropertyValue(nameof(SendEmailReminder), ref fSendEmailReminder, value);
    }

    private bool fSendSmsReminder;
    [ToolTip("Have the Virtual Receptionist send the customer a text message reminder about this appointment.", "Send Text Message Reminder")] //UI 
    [ModelDefault("Caption", "Send Text Message Reminder")]
    public bool SendSmsReminder
    {
        get => fSendSmsReminder;
        set => SetPropertyValue(nameof(SendSmsReminder), ref fSendSmsReminder, value);
    }

    #endregion

    #region Appointment Employee Transactions

    /// <summary>
    /// Many-to-many link to employees through an intermediate table named after the association.
    /// ListChanged on this collection keeps fEmployeeIds in sync.
    /// </summary>
    [DevExpress.Xpo.Association("EmployeeAppointment", UseAssociationNameAsIntermediateTableName = true)]
    public XPCollection<Employee> Employees { get { return GetCollection<Employee>(nameof(Employees)); } }

    [Association]
    [Browsable(false)]
    protected IList<LocationAppointment> LocationAppointments => GetList<LocationAppointment>();

    /// <summary>
    /// Locations are reached through the LocationAppointments link objects. The list is hidden in
    /// detail views unless more than one location is licensed.
    /// </summary>
    [ManyToManyAlias(nameof(LocationAppointments), nameof(LocationAppointment.Location))]
    [Appearance("Appointment.Locations_HiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")]
    public IList<Location> Locations => GetList<Location>("Locations");

    /// <summary>
    /// Looks up the current location by key in this session and tests whether Locations contains
    /// it.
    /// </summary>
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    [Browsable(false)]
    public bool IsAppointmentInCurrentLocation => Locations.Contains(Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId));

    /// <summary>
    /// The first linked location is treated as the default; an empty list gives null.
    /// </summary>
    [ModelDefault("Caption", "Location")]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public Location DefaultLocation => Locations.Count > 0 ? Locations[0] : null;

    /// <summary>
    /// Same first-or-null rule for employees. With several employees, the result follows the
    /// collection order.
    /// </summary>
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public Employee DefaultEmployee => Employees.Count > 0 ? Employees[0] : null;

    /// <summary>
    /// The alias Employees[] evaluates to true when at least one employee is linked and false
    /// otherwise.
    /// </summary>
    [PersistentAlias("Employees[]")]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public bool EmployeeExists => Convert.ToBoolean(EvaluateAlias("EmployeeExists"));

    #endregion

    #region WorkingWithResourcesMembers

    /// <summary>
    /// XML list of employee ids, stored in the ResourceIds column and exposed through ResourceId.
    /// </summary>
    [Persistent("ResourceIds")]
    [Size(SizeAttribute.Unlimited)]
    [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
    private string fEmployeeIds;

    /// <summary>
    /// Rebuilds fEmployeeIds from Employees, writing one ResourceId element per employee with the
    /// full type name of its Id and its value. With no employees the result is only the opening and
    /// closing ResourceIds tags, which UpdateEmployees reads back as an empty list. The string goes
    /// straight into the field; Employees_ListChanged raises the change notification.
    /// </summary>
    public void UpdateEmployeeIds()
    {
        fEmployeeIds = "<ResourceIds>\r\n";
        foreach (var item in Employees)
        {
            fEmployeeIds += string.Format("<ResourceId Type=\"{0}\" Value=\"{1}\" />\r\n", item.Id.GetType().FullName,
                item.Id);
        }

        fEmployeeIds += "</ResourceIds>";
    }

    /// <summary>
    /// Replaces Employees with the employees named in fEmployeeIds. The list is emptied first; then
    /// each child node's value is read with AppointmentResourceIdXmlLoader, parsed as a Guid key
    /// and looked up in this session. Ids with no matching employee are skipped. Malformed XML, or
    /// a value that is not a Guid, throws and leaves the list partly rebuilt.
    /// </summary>
    private void UpdateEmployees()
    {
        // Change events are suspended so the removals and additions below do not run
        // Employees_ListChanged and rewrite fEmployeeIds from the half-built list. The finally
        // block resumes them even if parsing throws.
        Employees.SuspendChangedEvents();
        try
        {
            while (Employees.Count > 0)
            {
                Employees.Remove(Employees[0]);
            }

            if (!string.IsNullOrEmpty(fEmployeeIds))
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(fEmployeeIds);
                foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                {
                    object value = new AppointmentResourceIdXmlLoader(node).ObjectFromXml();
                    Employee employee = Session.GetObjectByKey<Employee>(new Guid(value.ToString()));

                    if (employee != null)
                    {
                        Employees.Add(employee);
                        // Each employee found is assigned to every deposit in turn, so with
                        // several ids the deposits end up on the last employee found.
                        foreach (var deposit in DepositsCredits)
                        {
                            deposit.Employee = employee;
                        }
                    }
                }
            }
        }
        finally
        {
            Employees.ResumeChangedEvents();
        }
    }


    /// <summary>
    /// When an employee is added or deleted, the XML is rebuilt and a change is raised for
    /// ResourceId so bindings read the new value. Deposits and credits are reassigned only when
    /// exactly one employee remains; with zero or several employees, deposits keep their current
    /// employee. Other change types, such as ItemChanged or Reset, are ignored.
    /// </summary>
    private void Employees_ListChanged(object sender, ListChangedEventArgs e)
    {
        if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
        {
            UpdateEmployeeIds();
            OnChanged("ResourceId");
            if (Employees.Count == 1)
            {
                foreach (var deposit in DepositsCredits)
                {
                    deposit.Employee = Employees[0];
                }
            }
        }
    }

    /// <summary>
    /// Save-time rule: all-day appointments always pass. Otherwise StartOn must not be after EndOn;
    /// for example, a 10:00 start with a 09:30 end fails, while equal times pass.
    /// </summary>
    [Browsable(false)]
    [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "The start date must be less than the end date.", UsedProperties = "StartOn, EndOn")]
    protected bool IsIntervalValid
    {
        get { return AllDay || (StartOn <= EndOn); }
    }

    #endregion

    #region IRecurrentEvent Members

    private string fRecurrenceInfoXml;
    [ToolTip("If this appointment will occur more than once you can use theses recurrence options.", "Recurrence")]
    [DevExpress.Xpo.DisplayName("Recurrence")]
    [Size(SizeAttribute.Unlimited)]
    [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
    public string RecurrenceInfoXml
    {
        get { return fRecurrenceInfoXml; }
        // Assigns the field and raises a change for the property without checking whether the
        // value differs.
        set
        {
            fRecurrenceInfoXml = value;
            OnChanged("RecurrenceInfoXml");
        }
    }

    [Persistent("RecurrencePattern")]
    private Appointment fRecurrencePattern;
    public IRecurrentEvent RecurrencePattern
    {
        get { return fRecurrencePattern; }
        // Only an Appointment can be stored as the pattern. Any other IRecurrentEvent
        // implementation fails the cast with InvalidCastException, while null is accepted.
        set
        {
            fRecurrencePattern = (Appointment)value;
            OnChanged("RecurrencePattern");
        }
    }
    #endregion

    #region IEvent Members

    private bool fAllDay;
    [ToolTip("If checked, the appointment will last the entire day.", "All Day")]
    public bool AllDay
    {
        get { return fAllDay; }
        set { SetPropertyValue("AllDay", ref fAllDay, value); }
    }

    /// <summary>
    /// Oid serves as the event identifier required by IEvent.
    /// </summary>
    [Browsable(false)]
    public object AppointmentId
    {
        get { return Oid; }
    }

    private string fDescription;
    [Size(SizeAttribute.Unlimited)]
    [ToolTip("A short description of this appointment.", "Description")]
    public string Description
    {
        get { return fDescription; }
        set { SetPropertyValue("Description", ref fDescription, value); }
    }

    private DateTime fEndOn;
    [RuleRequiredField(DefaultContexts.Save)]
    [ModelDefault("DisplayFormat", "g")]
    [ModelDefault("EditMask", "g")]
    [ModelDefault("ShowClock", "True")]
    [ToolTip("The date & time this appointment will end.", "End On")]
    public DateTime EndOn
    {
        get { return fEndOn; }
        set { SetPropertyValue("EndOn", ref fEndOn, value); }
    }

    private int fLabel;
    [ToolTip("The label that helps you identify the nature of this appointment visually on the scheduler.", "Label")]
    public int Label
    {
        get { return fLabel; }
        set { SetPropertyValue("Label", ref fLabel, value); }
    }

    /// <summary>
    /// Name of the physical location, filled from the current location in AfterConstruction and
    /// hidden from all views.
    /// </summary>
    private string fLocation;
    [ModelDefault("Caption", "Physical Location")]
    [Size(128)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string Location
    {
        get { return fLocation; }
        set { SetPropertyValue("Location", ref fLocation, value); }
    }

    /// <summary>
    /// The alias lets criteria on ResourceId use the stored ResourceIds column behind fEmployeeIds.
    /// </summary>
    [PersistentAlias("fEmployeeIds")]
    [Browsable(false)]
    public string ResourceId
    {
        // The XML is built on first read when it has never been set.
        get
        {
            if (fEmployeeIds == null)
                UpdateEmployeeIds();
            return fEmployeeIds;
        }
        // Null and unchanged strings are ignored. Any other value replaces the XML and rebuilds
        // Employees from it.
        set
        {
            if (fEmployeeIds != value && value != null)
            {
                fEmployeeIds = value;
                UpdateEmployees();
            }
        }
    }

    /// <summary>
    /// The start time is indexed and required, and it becomes read-only while a service is linked.
    /// </summary>
    private DateTime fStartOn;
    [Indexed]
    [RuleRequiredField(DefaultContexts.Save)]
    [ModelDefault("DisplayFormat", "g")]
    [ModelDefault("EditMask", "g")]
    [ModelDefault("ShowClock", "True")]
    [ToolTip("The date & time this appointment will begin.", "Start On")]
    [Appearance("Appointment_StartOnDisabledWhenServiceExists", Enabled = false, Criteria = "Service is not null")]
    public DateTime StartOn
    {
        get { return fStartOn; }
        set { SetPropertyValue("StartOn", ref fStartOn, value); }
    }

    private int fStatus;
    [ModelDefault("Caption", "Show Time As")]
    [ToolTip("How to visually show this appointment on the scheduler.", "Show Time As")]
    public int Status
    {
        get { return fStatus; }
        set { SetPropertyValue("Status", ref fStatus, value); }
    }

    private string fSubject;
    [Size(128)]
    [RuleRequiredField(DefaultContexts.Save)]
    [ImmediatePostData]
    [ToolTip("A short title or subject to quickly identify this appointment.", "Subject")]
    public string Subject
    {
        get { return fSubject; }
        set { SetPropertyValue("Subject", ref fSubject, value); }
    }

    private int fType;
    [Indexed]
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public int Type
    {
        get { return fType; }
        set { SetPropertyValue("Type", ref fType, value); }
    }

    #endregion

    /// <summary>
    /// Deposits and credits of this appointment. The Customer setter and the employee code push
    /// their values onto each item.
    /// </summary>
    [Association("AppointmentDepositsCredits")]
    public XPCollection<DepositCredit> DepositsCredits => GetCollection<DepositCredit>(nameof(DepositsCredits));

    /// <summary>
    /// Set from DateTime.Now in AfterConstruction and stored through UtcDateTimeConverter.
    /// </summary>
    private DateTime fCreatedOn;
    [ModelDefault("AllowEdit", "False")]
    [ModelDefault("DisplayFormat", "g")]
    [ModelDefault("EditMask", "g")]
    [ModelDefault("ShowClock", "True")]
    [ToolTip("The date & time this appointment was created.", "Created On")]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    [ValueConverter(typeof(UtcDateTimeConverter))]
    public DateTime CreatedOn
    {
        get { return fCreatedOn; }
        set { SetPropertyValue("CreatedOn", ref fCreatedOn, value); }
    }

    private DateTime fUpdatedOn;
    [ModelDefault("AllowEdit", "False")]
    [ModelDefault("DisplayFormat", "g")]
    [ModelDefault("EditMask", "g")]
    [ModelDefault("ShowClock", "True")]
    [ToolTip("The date & time this appointment was last updated.", "Updated On")]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    [ValueConverter(typeof(UtcDateTimeConverter))]
    public DateTime UpdatedOn
    {
        get { return fUpdatedOn; }
        set { SetPropertyValue("UpdatedOn", ref fUpdatedOn, value); }
    }

    private string fCreatedBy;
    [Size(128)]
    [ModelDefault("AllowEdit", "False")]
    [ToolTip("The user who created this appointment.", "Created By")]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string CreatedBy
    {
        get { return fCreatedBy; }
        set { SetPropertyValue("CreatedBy", ref fCreatedBy, value); }
    }

    private string fUpdatedBy;
    [Size(128)]
    [ModelDefault("AllowEdit", "False")]
    [ToolTip("The user who last updated this appointment.", "Updated By")]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string UpdatedBy
    {
        get { return fUpdatedBy; }
        set { SetPropertyValue("UpdatedBy", ref fUpdatedBy, value); }
    }

    /// <summary>
    /// Set to the local time by the AppointmentServiceStatus setter.
    /// </summary>
    private DateTime fAppointmentServiceStatusChangedOn;

    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public DateTime AppointmentServiceStatusChangedOn
    {
        get => fAppointmentServiceStatusChangedOn;
        set => SetPropertyValue(nameof(AppointmentServiceStatusChangedOn), ref fAppointmentServiceStatusChangedOn, value);
    }

    /// <summary>
    /// The app that originated the appointment.
    /// </summary>
    private AppointmentOriginType fOrigin;
    
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public AppointmentOriginType Origin 
    { 
        get => fOrigin;
        set => SetPropertyValue(nameof(Origin), ref fOrigin, value); 
    }

    private bool fIsServiceGroup;
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public bool IsServiceGroup
    {
        get => fIsServiceGroup; 
        set => SetPropertyValue(nameof(IsServiceGroup), ref fIsServiceGroup, value); 
    }

    private AppointmentServiceStatus fAppointmentServiceStatus;
    [ModelDefault("Caption", "Status")]
    [ImmediatePostData]
    [ToolTip("The status of this appointment if it is intended for a service.", "Status")]
    public AppointmentServiceStatus AppointmentServiceStatus 
    {
        get => this.fAppointmentServiceStatus; 
        // Any assignment outside loading or saving stamps the current time, even one that leaves
        // the status unchanged. The timestamp field is written directly, so no separate change
        // event is raised for it.
        set 
        {
            SetPropertyValue(nameof(AppointmentServiceStatus), ref this.fAppointmentServiceStatus, value);
            if (!IsSaving && !IsLoading)
            {
                fAppointmentServiceStatusChangedOn = DateTime.Now;
            }
        }
    }

    private AppointmentServiceProgressType fAppointmentServiceProgress;
    [ModelDefault("Caption", "Progress Status")]
    [ToolTip("Determines if this appointment is new, a work in progress or the final appointment.", "Progress Status")]
    public AppointmentServiceProgressType AppointmentServiceProgress 
    {
        get => this.fAppointmentServiceProgress; 
        set => SetPropertyValue(nameof(AppointmentServiceProgress), ref this.fAppointmentServiceProgress, value); 
    }

    /// <summary>
    /// Aggregated collection: the attachments belong to the appointment and are deleted along with
    /// it, as are the notes below.
    /// </summary>
    [Association("AppointmentFileAttachment")]
    [Aggregated]
    public XPCollection<AppointmentFileAttachment> Attachments => GetCollection<AppointmentFileAttachment>(nameof(Attachments));

    #region Virtual Receptionist Notes

    [Association("AppointmentNote")]
    [Aggregated]
    public XPCollection<AppointmentNote> Notes => GetCollection<AppointmentNote>(nameof(Notes));

    #endregion

    /// <summary>
    /// Returns the first linked service or null. StartOn becomes read-only once this is not null.
    /// </summary>
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public Service Service => Services.FirstOrDefault();

    [Association("AppointmentServices")]
    public XPCollection<Service> Services => GetCollection<Service>(nameof(Services));

    public Type GetZalnoRoNoteType() => typeof(AppointmentNote);

    /// <summary>
    /// Creates a note in the supplied session, already linked to this appointment.
    /// </summary>
    public ZalnoRoNote CreateZalnoRoNote(Session session) => new AppointmentNote(session)
    {
        Appointment = this
    };

    /// <summary>
    /// Returns null, so no collection of notes is supplied for showing on load.
    /// </summary>
    public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) => null;
}
