/*
 * An XAF view controller for Employee views that offers three actions: bulk-assigning service
 * types with pay settings for the current location, adding roles to an employee's location
 * context, and sending a cloud calendar email. Each action's availability combines a security
 * permission check with a rule that disables it for built-in accounts, and the latter is
 * re-evaluated whenever the view's current object changes. The two popup actions build their popup
 * views in CustomizePopupWindowParams, then apply the user's choices in Execute through a nested
 * object space. That nested space is committed into the view's object space.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using System;
using System.ComponentModel;
using System.Globalization;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
        using System.Resources;
        using ZalnoRo.ExpressApp.Module.HelperEntities;
        using ZalnoRo.ExpressApp.Module.Managers;
        using ZalnoRo.ExpressApp.Module.Security;

        public class EmployeeActionsViewController : ViewController
{
    private IContainer components;
    private PopupWindowShowAction popupWindowShowActionAddEmployeesToServiceTypes;
    private PopupWindowShowAction popupWindowShowActionAssignRolesToEmployee;

    private SimpleAction simpleActionSendCloudCalendarEmail;
    public EmployeeActionsViewController()
    {
    this.InitializeComponent();
    // Registering the designer container hands the three actions created in InitializeComponent to
    // the framework.
    this.RegisterActions(this.components);
    }

    protected override void OnActivated()
    {
    base.OnActivated();
    // Subscribing here keeps the built-in-account rule current as the selection moves;
    // OnDeactivated removes the handler so repeated activations do not stack handlers.
    this.View.CurrentObjectChanged += this.View_CurrentObjectChanged;
    this.SetActionsForCurrentUser();
    // Active is a keyed list of flags, so the action shows only if this "Security" entry and the
    // "DisabledForBuiltIn" entry are both true; here the user needs Create on
    // LocationEmployeeServiceType.
    this.popupWindowShowActionAddEmployeesToServiceTypes.Active.SetItemValue("Security", SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(
    View.ObjectSpace, typeof(LocationEmployeeServiceType), DevExpress.ExpressApp.Security.SecurityOperations.Create)));
    // Assigning roles modifies a LocationEmployee, so Write permission on that type is required.
    this.popupWindowShowActionAssignRolesToEmployee.Active.SetItemValue("Security", SecuritySystem.IsGranted(new DevExpress.ExpressApp.Security.PermissionRequest(
                    View.ObjectSpace, typeof(LocationEmployee), DevExpress.ExpressApp.Security.SecurityOperations.Write)));
    }
    protected override void OnDeactivated()
    {
    this.View.CurrentObjectChanged -= this.View_CurrentObjectChanged;
    base.OnDeactivated();
    }
    private void View_CurrentObjectChanged(object sender, EventArgs e)
    {
    SetActionsForCurrentUser();
    }
    private void SetActionsForCurrentUser()
    {
    Employee employee = View.CurrentObject as Employee;
    // When the current object is not an Employee, for example with nothing selected, the previous
    // "DisabledForBuiltIn" values stay as they were.
    if (employee != null)
    {
    this.popupWindowShowActionAddEmployeesToServiceTypes.Active.SetItemValue("DisabledForBuiltIn", !employee.IsBuiltInAccount);
    this.popupWindowShowActionAssignRolesToEmployee.Active.SetItemValue("DisabledForBuiltIn", !employee.IsBuiltInAccount);
                    this.simpleActionSendCloudCalendarEmail.Active.SetItemValue("DisabledForBuiltIn", !employee.IsBuiltInAccount);
                }
    }

    private void popupWindowShowActionAddToServiceTypes_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
    {
    IObjectSpace os = Application.CreateObjectSpace(typeof(ServiceType));
    // The batch object is non-persistent; adding the persistent space as an additional object
    // space lets it hold ServiceType objects loaded from os.
    var objSpace = (NonPersistentObjectSpace)Application.CreateObjectSpace(typeof(EmployeeServiceTypeBatch));
    objSpace.AdditionalObjectSpaces.Add(os);

    // Only service types with at least one Locations entry for the current location are offered.
    var serviceTypes = os.GetObjects<ServiceType>(DevExpress.Data.Filtering.CriteriaOperator.Parse("Locations[Location.Oid = ?]", ZalnoRoSecuritySystem.CurrentLocationId));
    e.View = Application.CreateDetailView(objSpace, new EmployeeServiceTypeBatch() { ServiceTypes = serviceTypes });
    }
    private void popupWindowShowActionAddToServiceTypes_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
    {
    var detailView = e.PopupWindow.View as DetailView;
    var serviceTypeList = detailView.FindItem("ServiceTypes") as ListPropertyEditor;

    // Nothing happens unless at least one service type was ticked in the popup's list.
    if (serviceTypeList != null && serviceTypeList.ListView != null && serviceTypeList.ListView.SelectedObjects.Count != 0)
    {
    var os = View.ObjectSpace.CreateNestedObjectSpace();

    // Each selected employee is processed separately; the popup's single batch supplies the same
    // settings to all of them.
    foreach (object selectedObject in e.SelectedObjects)
    {
    var key = os.GetKeyValue(selectedObject);
    if (key != null)
    {
    var emp = os.GetObjectByKey<Employee>(key);
    // If the key lookup finds nothing and the view is a detail view, the view's own current
    // employee is used instead.
    if (emp == null && View is DetailView)
    {
    emp = os.GetObject<Employee>(View.CurrentObject as Employee);
    }

    if (emp != null)
    {
    foreach (ServiceType serviceType in serviceTypeList.ListView.SelectedObjects)
    {
    var os2 = os.GetObject<ServiceType>(serviceType);

    if (emp.LocationContext != null)
    {
    // A service type that has no LocationServiceType at the current location is skipped for this
    // employee.
    var locationServiceType = os.FindObject<LocationServiceType>(DevExpress.Data.Filtering.CriteriaOperator.Parse("Location.Oid = CurrentLocationId() And ServiceType = ?", os2));
                                                        if (locationServiceType != null)
                                                        {
    var newEmployeeServiceType = ((EmployeeServiceTypeBatch)e.PopupWindow.View.CurrentObject);

    var empSvcType = os.FindObject<EmployeeServiceType>(DevExpress.Data.Filtering.CriteriaOperator.Parse("Employee = ? And ServiceType = ?", emp, os2));

    // An existing Employee/ServiceType pair is reused, so running the action again updates the
    // settings instead of adding a duplicate.
    if(empSvcType == null)
    {    
                        empSvcType = os.CreateObject<EmployeeServiceType>();
                        empSvcType.Employee = emp;
                        empSvcType.ServiceType = os2;
                    }

                    // A license date is copied only when one was entered; an unset date leaves the
                    // stored value unchanged.
                    if (newEmployeeServiceType.LicenseExpirationDate > DateTime.MinValue)
                        empSvcType.LicenseExpirationDate = newEmployeeServiceType.LicenseExpirationDate;

                    // Likewise, an empty license number keeps the employee's existing one.
                    if (!string.IsNullOrEmpty(newEmployeeServiceType.LicenseNumber))
                        empSvcType.LicenseNumber = newEmployeeServiceType.LicenseNumber;
                    
    // The location-level record is also found or created, but unlike the license fields, every pay
    // setting below overwrites it, including zero or empty values.
    var empLocSvcType = os.FindObject<LocationEmployeeServiceType>(new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.CriteriaOperator.Parse("Location = ? And EmployeeServiceType = ?", locationServiceType.Location, empSvcType)));
    if(empLocSvcType == null)
                            empLocSvcType = os.CreateObject<LocationEmployeeServiceType>();

                        empLocSvcType.EmployeeServiceType = empSvcType;
                        empLocSvcType.Location = locationServiceType.Location;
                        empLocSvcType.CommissionDollar = newEmployeeServiceType.CommissionDollar;
                        empLocSvcType.CommissionPercent = newEmployeeServiceType.CommissionPercent;
                        empLocSvcType.CommissionType = newEmployeeServiceType.CommissionType;
                        empLocSvcType.Amount = newEmployeeServiceType.Amount;
                        empLocSvcType.HourlyRate = newEmployeeServiceType.HourlyRate;
                        empLocSvcType.HourlyMinimum = newEmployeeServiceType.HourlyMinimum;
                        empLocSvcType.AreaRate = newEmployeeServiceType.AreaRate;
                        empLocSvcType.TimeRoundingDirection = newEmployeeServiceType.TimeRoundingDirection;
                        empLocSvcType.TimeRoundingInterval = newEmployeeServiceType.TimeRoundingInterval;
                        // GetObject brings the chosen DynamicCommission into the nested space so
                        // it can be assigned here.
                        empLocSvcType.DynamicCommission = os.GetObject<DynamicCommission>(newEmployeeServiceType.DynamicCommission);
                        empLocSvcType.Save();
                    }
                }
                }
    }

    }
    }

    // The nested commit only moves changes into the view's object space; the next commit writes
    // them to storage, and Refresh reloads the view.
    os.CommitChanges();
    View.ObjectSpace.CommitChanges();
    View.ObjectSpace.Refresh();
    }

    }

        private void popupWindowShowActionAssignRolesToEmployee_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
    {
    IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(ZalnoRoRole));
    // The popup lists every ZalnoRoRole through the lookup list view and allows the user to pick
    // several roles.
    e.View = Application.CreateListView("ZalnoRoRole_LookupListView", new CollectionSource(objectSpace, typeof(ZalnoRoRole)), true);
    }

        private void popupWindowShowActionAssignRolesToEmployee_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            var objSpace = View.ObjectSpace.CreateNestedObjectSpace();
            Employee e2 = View.CurrentObject as Employee;
            e2 = objSpace.GetObject<Employee>(e2);

            // Roles are added only when the employee has a LocationContext; otherwise nothing is
            // committed.
            if (e2.LocationContext != null)
            {
                foreach (ZalnoRoRole item in e.PopupWindow.View.SelectedObjects)
                    e2.LocationContext.Roles.Add(objSpace.GetObject<ZalnoRoRole>(item));

                objSpace.CommitChanges();
                // The nested commit places the roles in the view's object space; marking the
                // employee modified lets the detail view save them.
                View.ObjectSpace.SetModified(View.CurrentObject);
            }

        }

        /// <summary>
        /// Builds a map of location name to LocationEmployee Oid for assignments that are active,
        /// use the calendar and belong to an active location, then emails that map to the employee.
        /// </summary>
        private static async void SendEmployeeCloudCalendarEmail(DevExpress.Xpo.IDataLayer dataLayer, Employee emp)
        {
            var studios = new System.Collections.Generic.Dictionary<string, string>();
            try
            {
                foreach(var locEmp in emp.Locations)
                {
                    if(locEmp.IsActive && locEmp.UseCalendar && locEmp.Location.IsActive)
                    {
                        studios.Add(locEmp.Location.Name, locEmp.Oid.ToString());
                    }

                    // The calendar is posted for every location assignment, including those left
                    // out of the map, one after another.
                    await Managers.CloudCalendarManager.PostLocationEmployeeCloudCalendar(dataLayer, locEmp, false);
                }

                await Cloud.Calendar.CloudCalendar.SendCloudCalendarEmail(studios, emp.Email);
            }
            catch(Cloud.Calendar.CloudCalendarException ex)
            {
                // Only cloud calendar failures are wrapped; any other exception passes through
                // unchanged.
                throw new REV23DesktopException(ex.Message, ex);
            }
        }

        private void simpleActionSendCloudCalendarEmail_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var emp = e.CurrentObject as Employee;
            // The XPO data layer is taken from the view's object space; the call is not awaited,
            // so the handler returns before the email is sent.
            if(emp != null)
                SendEmployeeCloudCalendarEmail(((DevExpress.ExpressApp.Xpo.XPObjectSpace)View.ObjectSpace).Session.DataLayer, emp);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
{
// Disposing the container also disposes the actions created in it.
if (disposing && (components != null))
{
components.Dispose();
}
base.Dispose(disposing);
}

#region Component Designer generated code

/// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent()
{
    this.components = new System.ComponentModel.Container();
    this.popupWindowShowActionAddEmployeesToServiceTypes = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
    this.popupWindowShowActionAssignRolesToEmployee = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.simpleActionSendCloudCalendarEmail = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
    //
    // popupWindowShowActionAddEmployeesToServiceTypes
    //
    this.popupWindowShowActionAddEmployeesToServiceTypes.AcceptButtonCaption = null;
    this.popupWindowShowActionAddEmployeesToServiceTypes.CancelButtonCaption = null;
    this.popupWindowShowActionAddEmployeesToServiceTypes.Caption = "Add Service Types";
    this.popupWindowShowActionAddEmployeesToServiceTypes.Category = "ObjectsCreation";
    this.popupWindowShowActionAddEmployeesToServiceTypes.ConfirmationMessage = null;
    this.popupWindowShowActionAddEmployeesToServiceTypes.Id = "AddEmployeesToServiceTypes";
    this.popupWindowShowActionAddEmployeesToServiceTypes.ImageName = "AddToServiceTypes";
    this.popupWindowShowActionAddEmployeesToServiceTypes.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
    this.popupWindowShowActionAddEmployeesToServiceTypes.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Employee);
    this.popupWindowShowActionAddEmployeesToServiceTypes.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
    this.popupWindowShowActionAddEmployeesToServiceTypes.ToolTip = null;
    this.popupWindowShowActionAddEmployeesToServiceTypes.TypeOfView = typeof(DevExpress.ExpressApp.View);
    this.popupWindowShowActionAddEmployeesToServiceTypes.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionAddToServiceTypes_CustomizePopupWindowParams);
    this.popupWindowShowActionAddEmployeesToServiceTypes.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionAddToServiceTypes_Execute);
    //
    // popupWindowShowActionAssignRolesToEmployee
    //
    this.popupWindowShowActionAssignRolesToEmployee.AcceptButtonCaption = null;
    this.popupWindowShowActionAssignRolesToEmployee.CancelButtonCaption = null;
    this.popupWindowShowActionAssignRolesToEmployee.Caption = "Add Roles";
    this.popupWindowShowActionAssignRolesToEmployee.Category = "ObjectsCreation";
    this.popupWindowShowActionAssignRolesToEmployee.ConfirmationMessage = null;
    this.popupWindowShowActionAssignRolesToEmployee.Id = "AssignRolesToEmployee";
    this.popupWindowShowActionAssignRolesToEmployee.ImageName = "Action_Security_AddToRoles";
    this.popupWindowShowActionAssignRolesToEmployee.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
    this.popupWindowShowActionAssignRolesToEmployee.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Employee);
    this.popupWindowShowActionAssignRolesToEmployee.TargetViewId = "Employee_DetailView";
    this.popupWindowShowActionAssignRolesToEmployee.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
    this.popupWindowShowActionAssignRolesToEmployee.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
    this.popupWindowShowActionAssignRolesToEmployee.ToolTip = null;
    this.popupWindowShowActionAssignRolesToEmployee.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
    this.popupWindowShowActionAssignRolesToEmployee.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionAssignRolesToEmployee_CustomizePopupWindowParams);
    this.popupWindowShowActionAssignRolesToEmployee.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionAssignRolesToEmployee_Execute);
            //
            // simpleActionSendCloudCalendarEmail
            //
            this.simpleActionSendCloudCalendarEmail.Caption = "Send Cloud Calendar Email";
            this.simpleActionSendCloudCalendarEmail.Category = "CloudCalendar";
            this.simpleActionSendCloudCalendarEmail.ConfirmationMessage = null;
            this.simpleActionSendCloudCalendarEmail.Id = "SendCloudCalendarEmail";
            this.simpleActionSendCloudCalendarEmail.ImageName = "CloudCalendar";
            this.simpleActionSendCloudCalendarEmail.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.simpleActionSendCloudCalendarEmail.TargetObjectsCriteria = "not IsNullOrEmpty(Email) And LocationContext.UseCloudCalendar = True And IsActive = True";
            this.simpleActionSendCloudCalendarEmail.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.simpleActionSendCloudCalendarEmail.ToolTip = "Send an email to this user containing links to setup their Cloud Calendar as well as setup instructions.";
            this.simpleActionSendCloudCalendarEmail.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.simpleActionSendCloudCalendarEmail.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.simpleActionSendCloudCalendarEmail_Execute);
            //
            // EmployeeActionsViewController
            //
            this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.Employee);
    this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
    this.TypeOfView = typeof(DevExpress.ExpressApp.View);
}
#endregion
}
}
