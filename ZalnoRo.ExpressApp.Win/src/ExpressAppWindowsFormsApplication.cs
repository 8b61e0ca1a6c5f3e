/*
 * Sets up the Windows Forms desktop application on the DevExpress XAF framework: it registers
 * framework and application modules, picks a database or WCF data server from the configured
 * connection string, and installs the security strategy. It also adds custom permission processors
 * and workflow activities. The constructor runs InitializeComponent first, which registers the
 * modules and a default security strategy, and then overrides settings and wires the event
 * handlers. After logon, LoggedOn checks the license, checks password expiry and runs an optional
 * time-clock prompt that can log the user straight back off. CustomHandleException sorts runtime
 * errors into dialogs, default framework handling or an unhandled-exception report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Linq;
using System.Windows.Forms;
using System.ServiceModel;

using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.AuditTrail;
using DevExpress.ExpressApp.Workflow.Win;
using DevExpress.ExpressApp.Chart;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Kpi;
using DevExpress.ExpressApp.FileAttachments.Win;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Layout;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Workflow;
using DevExpress.ExpressApp.Update;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Win.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.ClientServer;
using DevExpress.ExpressApp.Security.ClientServer.Wcf;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Validation.Win;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent.AuditTrail;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.AppointmentChat;
using ZalnoRo.ExpressApp.Module.Chat.ChatCenter;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Licensing;
using ZalnoRo.ExpressApp.Module.Logging;
using ZalnoRo.ExpressApp.Module.Models;
using static ZalnoRo.ExpressApp.Module.Models.ContentFilterMacros;
using ZalnoRo.ExpressApp.Module.Notifications;
using ZalnoRo.ExpressApp.Module.Reports;
using ZalnoRo.ExpressApp.Module.Reports.Standard;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Services.Documents;
using ZalnoRo.ExpressApp.Module.Win.ViewControllers;
using ZalnoRo.ExpressApp.Win.Forms;
using ZalnoRo.SqlServer;
using Activities = ZalnoRo.ExpressApp.Module.Win.Activities;

using RENSATIX.Xrms.Common.Licensing;
using RENSATIX.Xrms.ApiClient.Licensing;
using ZalnoRo.Common.Win;
using ZalnoRo.ExpressApp.Module.Exceptions;

using DevExpress.ExpressApp.ReportsV2.Win;
using DevExpress.ExpressApp.ReportsV2;

namespace ZalnoRo.ExpressApp.Win;

// For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.Win.WinApplication._members
public partial class ExpressAppWindowsFormsApplication : WinApplication
{

    #region Designer generated code
    /// <summary>
    /// Designer container; Dispose releases it only when it was created and disposing is true.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private DevExpress.ExpressApp.SystemModule.SystemModule module1;
    private DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule module2;
    private ZalnoRo.ExpressApp.Module.ExpressAppModule module3;
    private ZalnoRo.ExpressApp.Module.Win.ExpressAppWindowsFormsModule module4;
    private DevExpress.ExpressApp.Validation.ValidationModule module5;
    private DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule module6;
    private DevExpress.ExpressApp.Validation.Win.ValidationWindowsFormsModule module7;
    private DevExpress.ExpressApp.Security.SecurityModule securityModule1;
    /// <summary>
    /// Becomes the application's Connection in InitializeComponent, so
    /// CreateDefaultObjectSpaceProvider receives it through args.Connection.
    /// </summary>
    private SqlConnection sqlConnection1;
    private DevExpress.ExpressApp.Scheduler.SchedulerModuleBase schedulerModuleBase1;
    private DevExpress.ExpressApp.Scheduler.Win.SchedulerWindowsFormsModule schedulerWindowsFormsModule1;
    private DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule viewVariantsModule1;
    private DevExpress.ExpressApp.Reports.Win.ReportsWindowsFormsModule reportsWindowsFormsModule1;
    private DevExpress.ExpressApp.Security.AuthenticationStandard authenticationStandard1;
    private DevExpress.ExpressApp.TreeListEditors.TreeListEditorsModuleBase treeListEditorsModuleBase1;
    private DevExpress.ExpressApp.TreeListEditors.Win.TreeListEditorsWindowsFormsModule treeListEditorsWindowsFormsModule1;
    private DevExpress.ExpressApp.CloneObject.CloneObjectModule cloneObjectModule1;
    private DevExpress.ExpressApp.Reports.ReportsModule reportsModule1;
    private DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule conditionalAppearanceModule1;
    private DevExpress.ExpressApp.Chart.ChartModule chartModule1;
    private DevExpress.ExpressApp.Kpi.KpiModule kpiModule1;
    private DevExpress.ExpressApp.Chart.Win.ChartWindowsFormsModule chartWindowsFormsModule1;
    private DevExpress.ExpressApp.FileAttachments.Win.FileAttachmentsWindowsFormsModule fileAttachmentsWindowsFormsModule1;
    private DevExpress.ExpressApp.AuditTrail.AuditTrailModule auditTrailModule1;
    private DevExpress.ExpressApp.PivotGrid.PivotGridModule pivotGridModule1;
    private DevExpress.ExpressApp.PivotGrid.Win.PivotGridWindowsFormsModule pivotGridWindowsFormsModule1;
    private DevExpress.ExpressApp.PivotChart.PivotChartModuleBase pivotChartModuleBase1;
    private DevExpress.ExpressApp.PivotChart.Win.PivotChartWindowsFormsModule pivotChartWindowsFormsModule1;
    private DevExpress.ExpressApp.Workflow.WorkflowModule workflowModule1;
    private DevExpress.ExpressApp.Workflow.Win.WorkflowWindowsFormsModule workflowWindowsFormsModule1;
    private DevExpress.ExpressApp.Security.SecurityStrategyComplex securityStrategyComplex1;
    private DevExpress.ExpressApp.ReportsV2.ReportsModuleV2 reportsModuleV21;
    private DevExpress.ExpressApp.ReportsV2.Win.ReportsWindowsFormsModuleV2 reportsWindowsFormsModuleV21;
    private DevExpress.ExpressApp.Dashboards.DashboardsModule dashboardsModule1;
    private DevExpress.ExpressApp.Dashboards.Win.DashboardsWindowsFormsModule dashboardsWindowsFormsModule1;

    /// <summary>
    /// Set to the same final string as ConnectionString. DatabaseVersionMismatch reads this
    /// property to decide whether the database server is the current machine.
    /// </summary>
    public string FullConnectionString { get; set; }

    /// <summary>
    /// Order matters here: InitializeComponent must run first because it fills Modules, and the
    /// workflow lookup further down depends on that. It also assigns a designer security strategy,
    /// which this constructor then replaces.
    /// </summary>
    public ExpressAppWindowsFormsApplication()
    {
        InitializeComponent();
        LinkNewObjectToParentImmediately = false;
        OptimizedControllersCreation = true;
        UseLightStyle = true;
        ImageLoader.Instance.UseSvgImages = true;

        // The null-conditional access yields null when the configuration has no "ConnectionString"
        // entry, so the empty check below covers both a missing entry and an empty one.
        var connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"]?.ConnectionString;

        if (string.IsNullOrEmpty(connectionString)) 
        {
            // Fallback used only when the configuration supplies nothing. It targets a named local
            // SQL Server instance with Windows authentication and pooling turned off.
            connectionString = "Data Source=(local)\\ZALNORO;Initial Catalog=ZalnoRo.ExpressApp;Integrated Security=True;Pooling=False";
        }

        WinReportServiceController.UseNewWizard = true;

        // Replaces the framework's default strategy for opening views with the application's own
        // REV23ShowViewStrategy, which is bound to this application instance.
        ShowViewStrategy = new REV23ShowViewStrategy(this);

        // Enable cache in order to increase the Loading speed (it is enabled by default)
        EnableModelCache = true;
        // Lets XAF to load nodes/attributes in parallel if all required data is prepared
        ModelCacheManager.UseMultithreadedLoading = true;
        // Misc model nodes (not only attributes) will be ignored (not loaded), if they have no attributes
        // For instance, this applies to Model.BOModel.Xxx.Yyy where Yyy has no attributes
        ModelCacheManager.SkipEmptyNodes = true;

        // An http address names a WCF data server, not a SQL connection string, so it is not
        // passed through the SQL builder. It stays as it is for the WCF branch at the end of the
        // constructor.
        if (!connectionString.StartsWith("http://"))
        {
            // Passing the string through the builder and back normalises it and adds
            // TrustServerCertificate=True. For example, "Data Source=srv;Initial Catalog=db" comes
            // back with "Trust Server Certificate=True" appended.
            var sqlConnectionStringBuilder = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(connectionString);
            sqlConnectionStringBuilder.TrustServerCertificate = true;
            connectionString = sqlConnectionStringBuilder.ConnectionString;
        }

        // Both properties get the same value. In the WCF case this is the endpoint URL, and the
        // WCF branch reads ConnectionString back.
        ConnectionString = connectionString;
        FullConnectionString = connectionString;
        // These handlers run during the application's lifetime: exception handling, schema
        // mismatch at startup, creation of the logon window's object space, and post-logon checks.
        CustomHandleException += ExpressAppWindowsFormsApplication_CustomHandleException;
        DatabaseVersionMismatch += ExpressAppWindowsFormsApplication_DatabaseVersionMismatch;
        CreateCustomLogonWindowObjectSpace += ExpressAppWindowsFormsApplication_CreateCustomLogonWindowObjectSpace;
        LoggedOn += ExpressAppWindowsFormsApplication_LoggedOn;

        // A static framework switch. It lets the server-side permission processor weigh permission
        // priorities across different roles.
        ServerPermissionPolicyRequestProcessor.AllowPermissionPriorityDifferentRole = true;
        // Replaces the designer's securityStrategyComplex1 with the application's own strategy,
        // which uses Employee users, ZalnoRoRole roles and ZalnoRoAuthentication. The casts below
        // require this strategy to be a SecurityStrategy, or they throw InvalidCastException.
        Security = new ZalnoRoSecurityStrategyComplex(typeof(Employee), typeof(ZalnoRoRole), new ZalnoRoAuthentication());
        ((SecurityStrategy)Security).AnonymousAllowedTypes.Add(typeof(Location));
        ((SecurityStrategy)Security).AnonymousAllowedTypes.Add(typeof(Employee));
        ((SecurityStrategy)Security).AnonymousAllowedTypes.Add(typeof(LocationEmployee));

        // Relies on InitializeComponent having added workflowWindowsFormsModule1. The handler then
        // runs whenever the workflow designer asks for its toolbox activities.
        var workflowModule = Modules.FindModule<WorkflowWindowsFormsModule>();
        workflowModule.QueryAvailableActivities += (sender, e) =>
        {
            // Each entry maps an activity type to a toolbox category, a display name and an image
            // loaded by name. Send Email and Send Sms share the same image name, and so do the two
            // template activities.
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.SendEmail), "RENSATIX Desktop Code Activities", "Send Email", ImageLoader.Instance.GetImageInfo("SendMailCodeActivity").Image));
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.SendSms), "RENSATIX Desktop Code Activities", "Send Sms", ImageLoader.Instance.GetImageInfo("SendMailCodeActivity").Image));
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.GenerateTemplate), "RENSATIX Desktop Code Activities", "Generate Template", ImageLoader.Instance.GetImageInfo("BO_Template").Image));
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.GenerateReport), "RENSATIX Desktop Code Activities", "Generate Report", ImageLoader.Instance.GetImageInfo("BO_Report").Image));
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.SetReportParameter), "RENSATIX Desktop Code Activities", "Set Report Parameter", ImageLoader.Instance.GetImageInfo("SetReportParameterCodeActivity").Image));
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.ExportReportToPdf), "RENSATIX Desktop Code Activities", "Export Report", ImageLoader.Instance.GetImageInfo("ExportReportToPdfCodeActivity").Image));
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.GetLocationCustomText), "RENSATIX Desktop Code Activities", "Get Custom Text", ImageLoader.Instance.GetImageInfo("BO_CustomText").Image));
            e.ActivitiesInformation.Add(new ActivityInformation(typeof(Activities.GetTemplateByKeyName), "RENSATIX Desktop Code Activities", "Get Template", ImageLoader.Instance.GetImageInfo("BO_Template").Image));
        };

        // Extend permissions from security strategy for non-soft granted properties

        ((SecurityStrategy)Security).CustomizeRequestProcessors += (sender, e) =>
        {
            // The list is rebuilt each time the strategy customizes its request processors, so it
            // reflects the roles of the user logged on at that moment.
            var helpers = new List<IOperationPermission>();

            // Before logon, or when the user is not an Employee, nothing is added. The processors
            // are still registered, but their permission dictionary is empty.
            if (sender is SecurityStrategyComplex security && security.User is Employee user)
            {
                // Each role flag adds one permission object. A user with two roles that both have
                // CanExport gets two ExportPermission entries; the permission dictionary receives
                // them as they are.
                foreach (ZalnoRoRole role in user.Roles)
                {
                    if (role.CanExport) helpers.Add(new ExportPermission()); 
                    if (role.CanBackdate) helpers.Add(new BackdatePermission());
                    if (role.CanPrint) helpers.Add(new PrintPermission());
                    if (role.CanSeeAllUserObjects) helpers.Add(new EntityVisibilityPermission());
                    if (role.CanSeeAllUserCalendars) helpers.Add(new SchedulerResourceVisibilityPermission());
                }
            }

            // The same dictionary is shared by every custom processor registered below, so each
            // request type is answered from one snapshot of the user's role flags.
            PermissionDictionary coveragePermissions = new PermissionDictionary(helpers);

            // Maps each custom request type to its processor. IsAdministratorPermissionRequest
            // gets a processor too, even though no role flag above adds a matching permission.
            e.Processors.Add(typeof(BackdatePermissionRequest), new ZalnoRo.ExpressApp.Module.Security.BackdatePermissionRequestProcessor(coveragePermissions));
            e.Processors.Add(typeof(ExportPermissionRequest), new ZalnoRo.ExpressApp.Module.Security.ExportPermissionRequestProcessor(coveragePermissions));
            e.Processors.Add(typeof(PrintPermissionRequest), new ZalnoRo.ExpressApp.Module.Security.PrintPermissionRequestProcessor(coveragePermissions));
            e.Processors.Add(typeof(SchedulerResourceVisibilityPermissionRequest), new ZalnoRo.ExpressApp.Module.Security.SchedulerResourceVisibilityPermissionRequestProcessor(coveragePermissions));
            e.Processors.Add(typeof(EntityVisibilityPermissionRequest), new ZalnoRo.ExpressApp.Module.Security.EntityVisibilityPermissionRequestProcessor(coveragePermissions));
            e.Processors.Add(typeof(IsAdministratorPermissionRequest), new ZalnoRo.ExpressApp.Module.Security.IsAdministratorPermissionRequestProcessor(coveragePermissions));
        };

        // The WCF path: the strategy configured above is swapped for a client that talks to the
        // remote secured data server.
        if (this.ConnectionString.StartsWith("http://"))
        {
            // WCF needs our ZalnoRoLogonParameters in its known types collection.
            WcfDataServerHelper.AddKnownType(typeof(ZalnoRoLogonParameters));
            // A single client channel is built from the default WCF binding and the configured
            // URL. Both the security client and the object space provider below use it.
            var clientDataServer = new WcfSecuredDataServerClient(WcfDataServerHelper.CreateDefaultBinding(), new EndpointAddress(this.ConnectionString));
            // The null third argument is passed as it is. IsSupportChangePassword lets the client
            // offer password changes.
            var securityClient = new ServerSecurityClient(clientDataServer, new ClientInfoFactory(), null) { IsSupportChangePassword = true };
            this.Security = securityClient;
            // Supplying a provider in this event sends all data access through the same server
            // channel instead of the direct database providers built in
            // CreateDefaultObjectSpaceProvider.
            this.CreateCustomObjectSpaceProvider += (s, e) =>
            {
                e.ObjectSpaceProvider = new DataServerObjectSpaceProvider(clientDataServer, securityClient);
            };
        }
    }

    /// <summary>
    /// Reads a JSON array of ConnectionStringInfo from a fixed file in a subfolder of the
    /// machine-wide common application data folder. Any read or parse failure is swallowed and the
    /// empty list created first is returned. A file holding just the JSON literal null makes the
    /// deserializer return null.
    /// </summary>
    private List<ConnectionStringInfo> GetConnectionStringsJson()
    {
        var connectionStringList = new List<ConnectionStringInfo>();

        var connectionStringsFile = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop"), "connectionStrings.json");

        try
        {
            connectionStringList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ConnectionStringInfo>>(File.ReadAllText(connectionStringsFile));
        }
        catch
        {

        }

        return connectionStringList;
    }

    /// <summary>
    /// Registers two providers in order: first an XPO provider built from the connection string and
    /// the designer connection for persistent classes, then a non-persistent provider over the same
    /// TypesInfo.
    /// </summary>
    protected override void CreateDefaultObjectSpaceProvider(CreateCustomObjectSpaceProviderEventArgs args)
    {
        args.ObjectSpaceProviders.Add(new XPObjectSpaceProvider(XPObjectSpaceProvider.GetDataStoreProvider(args.ConnectionString, args.Connection, true), true, false));
        args.ObjectSpaceProviders.Add(new NonPersistentObjectSpaceProvider(TypesInfo, null));
    }

    /// <summary>
    /// Every object space gets a Committed handler. The type check uses the objectType captured
    /// when the space was created, so spaces requested without a type or for other types never show
    /// the dialog.
    /// </summary>
    protected override IObjectSpace CreateObjectSpaceCore(Type objectType)
    {
        var returnValue = base.CreateObjectSpaceCore(objectType);

        returnValue.Committed += (s, e) =>
        {
            // The dialog appears after every successful commit while license validation is
            // inactive. For example, saving a Customer twice in a space created for Customer shows
            // it twice. The data is already committed when the dialog opens.
            if (!REV23LicenseContext.Instance.ValidationActive)
            {
                if (
                    objectType == typeof(Service) ||
                    objectType == typeof(Customer) ||
                    objectType == typeof(Appointment) ||
                    objectType == typeof(DepositCredit) ||
                    objectType == typeof(CustomerInvoice)
                )
                {
                    using (var form = new LicenseActiveStatusChangedForm())
                    {
                        form.ShowDialog();
                    }
                }
            }
        };

        return returnValue;
    }

    /// <summary>
    /// Keeps the framework's logon window controllers and adds LogonHiddenUserViewController to
    /// them.
    /// </summary>
    protected override List<Controller> CreateLogonWindowControllers()
    {
        var logonWindowControllers = base.CreateLogonWindowControllers();
        logonWindowControllers.Add(CreateController<LogonHiddenUserViewController>());
        return logonWindowControllers;
    }

    /// <summary>
    /// Stores per-user model differences in a subfolder of the roaming application data folder. The
    /// base method runs first, so its path stays in place whenever the subfolder cannot be used.
    /// </summary>
    protected override void OnCustomGetUserModelDifferencesPath(CustomGetUserModelDifferencesPathEventArgs args)
    {
        base.OnCustomGetUserModelDifferencesPath(args);

        var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        path = Path.Combine(path, "RENSATIX Desktop");

        if (!Directory.Exists(path))
        {
            try
            {
                // CreateDirectory returns a DirectoryInfo on success and throws on failure, so the
                // path is assigned only when the folder now exists.
                if (Directory.CreateDirectory(path) != null)
                {
                    args.Path = path;
                }
            }
            catch
            {
                args.Path = args.Path;
            }
        }
        else
        {
            args.Path = path;
        }
    }

    /// <summary>
    /// Updates the schema automatically only when a debugger is attached and SqlTools reports the
    /// database server as the current machine. In every other case startup fails.
    /// </summary>
    private void ExpressAppWindowsFormsApplication_DatabaseVersionMismatch(object sender, DatabaseVersionMismatchEventArgs e)
    {
        if (Debugger.IsAttached && SqlTools.IsCurrentMachineServer(this.FullConnectionString))
        {
            try
            {
                // Setting Handled after Update tells the framework the mismatch has been resolved.
                // If Update throws, Handled stays false and the exception propagates.
                e.Updater.Update();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        else
        {
            // Turns the compatibility error into an InvalidOperationException with its message,
            // and keeps the original exception as the inner exception when there is one.
            Exception innerException = e.CompatibilityError.Exception;
            if (innerException == null)
                innerException = new InvalidOperationException(e.CompatibilityError.Message);
            else
                innerException = new InvalidOperationException(e.CompatibilityError.Message, e.CompatibilityError.Exception);

            throw innerException;
        }
    }

    /// <summary>
    /// Returning null supplies no file path for the modules version information.
    /// </summary>
    protected override string GetModulesVersionInfoFilePath()
    {
        return null;
    }

    /// <summary>
    /// Returning null supplies no file path for a compiled model assembly.
    /// </summary>
    protected override string GetModelAssemblyFilePath()
    {
        return null;
    }

    /// <summary>
    /// Runs once per successful logon, in order: the license-state dialog, the password-expiry
    /// check, then the time-clock prompt when the user's location context uses time entry.
    /// Depending on the prompt's result, the user may be logged off before reaching the main
    /// window.
    /// </summary>
    private void ExpressAppWindowsFormsApplication_LoggedOn(object sender, LogonEventArgs e)
    {
        DevExpress.ExpressApp.ReportsV2.ReportDataProvider.ReportsStorage = DevExpress.ExpressApp.ReportsV2.ReportDataProvider.ReportsStorage;

        // The inactive-license dialog is skipped when the license context forces read-only mode,
        // and it is skipped when the license is active.
        if (!REV23LicenseContext.Instance.Active && !REV23LicenseContext.Instance.ForceReadOnly)
        {
            using (var form = new LicenseInactiveForm())
            {
                form.ShowDialog();
            }
        }

        // The current security user is cast to Employee. A user of any other type makes this cast
        // throw.
        var currentUser = (Employee)SecuritySystem.CurrentUser;
            
        if (currentUser != null && currentUser.RequireScheduledPasswordChange)
        {
            // The password expires when its change date plus the allowed days is on or before
            // today. For example, a change 90 days ago with PasswordExpirationDays 90 gives today,
            // so it counts as expired.
            if (currentUser.PasswordLastChangedOn.AddDays(currentUser.PasswordExpirationDays) <= DateTime.Today)
            {
                XtraMessageBox.Show("Your password has expired. You will be required to change your password the next time you log on");
                currentUser.ChangePasswordOnFirstLogon = true;
            }
        }

        // Loads the logon location from the object space that the
        // CreateCustomLogonWindowObjectSpace handler stored on the logon parameters, using the
        // location id kept by ZalnoRoSecuritySystem.
        var location = ((ZalnoRoLogonParameters)e.LogonParameters).ObjectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);

        if (currentUser.LocationContext != null && currentUser.LocationContext.UseTimeEntry)
        {
            // A separate object space holds all time-entry reads and edits, so the commits below
            // include only the time-clock changes.
            var os = CreateObjectSpace(typeof(LocationEmployee));

            var locationEmployee = os.GetObject<LocationEmployee>(currentUser.LocationContext);

            var inProgress = locationEmployee.CurrentClockedInTimeEntry;
            bool clockedIn = inProgress != null;

            // Counts this LocationEmployee's roles that are not default roles and treats one or
            // more as administrator. The second criteria argument limits evaluation to this one
            // record.
            var isAdministrator = Convert.ToBoolean(((XPObjectSpace)os).Session.Evaluate<LocationEmployee>(CriteriaOperator.Parse("Roles[IsDefaultRole = False].Count > 0"), new BinaryOperator(nameof(BaseObject.Oid), locationEmployee.Oid)));

            // Location decides the week's first and last day for the current date. The same bounds
            // serve the hour totals, the criteria below and the report parameters.
            location.GetWeeklyHoursForDate(DateTime.Now, out DateTime firstDayInWeek, out DateTime lastDayInWeek, false);

            // Matches this user's entries at this location that clock in on or after the week
            // start and clock out on or before the week end.
            var weekCriteria = new GroupOperator(
                GroupOperatorType.And, 
                new BinaryOperator(nameof(EmployeeTimeEntry.Employee) + "." + nameof(BaseObject.Oid), currentUser.Oid),
                new BinaryOperator(nameof(EmployeeTimeEntry.ClockInDateTime), firstDayInWeek, BinaryOperatorType.GreaterOrEqual),
                new BinaryOperator(nameof(EmployeeTimeEntry.ClockOutDateTime), lastDayInWeek, BinaryOperatorType.LessOrEqual), 
                new BinaryOperator(nameof(EmployeeTimeEntry.Location) + "." + nameof(BaseObject.Oid), location.Oid)
            );

            if (inProgress != null) 
            {
                // When an entry is open, it is OR-ed in by identity so the weekly total and the
                // printed report can include it together with the week's matching entries.
                weekCriteria = new GroupOperator(GroupOperatorType.Or, weekCriteria, CriteriaOperator.Parse($"This = ?", inProgress));
            }

            TimeSpan? todayHours = GetTodayHours(os, location, currentUser, inProgress);  
            TimeSpan? weeklyHours = GetWeeklyHours(os, inProgress, weekCriteria);

            // TopMost keeps the prompt above the splash screen and the other windows while the
            // user decides.
            using (var form = new TimeEntryPromptForm(clockedIn, currentUser.FirstName, isAdministrator, todayHours, weeklyHours))
            {
                form.TopLevel = true;
                form.TopMost = true;

                // TopMost is dropped first so the report preview can come in front of the prompt.
                // The report uses the same weekly criteria, sorted by clock-out time ascending,
                // with hidden start and end date parameters set to the week bounds.
                form.PrintReport += (s, e2) =>
                {
                    form.TopMost = false;

                    using (var report = new TimeClockReport())
                    {
                        var module = ReportsModuleV2.FindReportsModule(this.Modules);
                        module?.ReportsDataSourceHelper?.SetupBeforePrint(report, null, weekCriteria, true, new SortProperty[] { new SortProperty(nameof(EmployeeTimeEntry.ClockOutDateTime), DevExpress.Xpo.DB.SortingDirection.Ascending) }, true);
                        
                        report.RequestParameters = true;
                        report.Parameters["startDate"].Value = firstDayInWeek;
                        report.Parameters["startDate"].Visible = false;
                        report.Parameters["endDate"].Value = lastDayInWeek;
                        report.Parameters["endDate"].Visible = false;

                        report.CreateDocument(false);
                        DevExpress.XtraReports.UI.XtraReportPreviewExtensions.ShowRibbonPreviewDialog(report);
                    }
                };

                // OK leads to the chosen clock action. Any other result stops the splash and logs
                // off without entering the application.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    switch (form.TimeEntryPromptFormResponse)
                    {
                        case TimeEntryPromptForm.TimeEntryPromptFormResponseType.ClockIn:
                        {
                            // The open entry is checked again through the navigation property when
                            // the button is pressed, so an entry already open only produces a
                            // warning and no second entry is created.
                            if (locationEmployee.CurrentClockedInTimeEntry == null)
                            {
                                var timeEntry = os.CreateObject<EmployeeTimeEntry>();

                                timeEntry.ClockInDateTime = DateTime.Now;
                                timeEntry.Employee = os.GetObject(currentUser);
                                timeEntry.Location = os.GetObject(location);

                                os.CommitChanges();
                            }
                            else 
                            {
                                XtraMessageBox.Show("You are already clocked in at " + locationEmployee.CurrentClockedInTimeEntry.ClockInDateTime.ToShortTimeString() + ". You may have clocked in somewhere else?");
                            }

                            // The prompt's LogOn flag decides whether the user goes on into the
                            // application after clocking in. Otherwise the splash is stopped and
                            // the user is logged off, so the prompt works as a standalone time
                            // clock.
                            if (form.LogOn) break;

                            StopSplash();
                            LogOff();
                            return;
                        }

                        case TimeEntryPromptForm.TimeEntryPromptFormResponseType.ClockOut:
                        {
                            if (locationEmployee.CurrentClockedInTimeEntry != null)
                            {
                                // Closes the entry that was loaded before the prompt opened, then
                                // saves it and commits it in the time-entry object space.
                                inProgress.ClockOutDateTime = DateTime.Now;

                                inProgress.Save();
                                os.CommitChanges();
                            }
                            else
                            {
                                XtraMessageBox.Show("You are not clocked in. You may have clocked out somewhere else?");
                            }

                            // Same rule as clocking in: without LogOn, the user is logged off
                            // right after clocking out.
                            if (form.LogOn) break;
                            
                            StopSplash();
                            LogOff();
                            return;
                        }
                    }
                }
                else
                {
                    StopSplash();
                    LogOff();
                    return;
                }
            }
        }
    }

    private TimeSpan? GetTodayHours(IObjectSpace objectSpace, Location location, Employee currentUser, EmployeeTimeEntry currentEntry)
    {
        double sum = Convert.ToDouble(objectSpace.Evaluate(typeof(EmployeeTimeEntry), CriteriaOperator.Parse("Sum(TotalHours)"),
                                                                  new GroupOperator(GroupOperatorType.And,
                                                                                    new BinaryOperator("Employee.Oid", currentUser.Oid),
                                                                                    new BinaryOperator("ClockInDateTime", DateTime.Today, BinaryOperatorType.GreaterOrEqual),
                                                                                    new BinaryOperator("Location.Oid", location.Oid))
                                                                  )
                       );

        if (currentEntry != null)
        {
            sum += currentEntry.CurrentHours;
        }

        return TimeSpan.FromHours(sum);
    }

    /// <summary>
    /// Sums TotalHours over whatever the given criteria match, then adds the open entry's
    /// CurrentHours when there is one. A null evaluation result becomes 0, so the returned TimeSpan
    /// is never null.
    /// </summary>
    private TimeSpan? GetWeeklyHours(IObjectSpace objectSpace, EmployeeTimeEntry currentEntry, CriteriaOperator criteria)
    {
        double sum = Convert.ToDouble(objectSpace.Evaluate(typeof(EmployeeTimeEntry), CriteriaOperator.Parse("Sum(TotalHours)"), criteria));

        if (currentEntry != null)
        {
            sum += currentEntry.CurrentHours;
        }

        return TimeSpan.FromHours(sum);
    }

    /// <summary>
    /// The logon window's object space is also stored on the custom logon parameters. LoggedOn
    /// later reads the Location from it, so the two must stay the same instance.
    /// </summary>
    private void ExpressAppWindowsFormsApplication_CreateCustomLogonWindowObjectSpace(object sender, CreateCustomLogonWindowObjectSpaceEventArgs e)
    {
        var os = ((XafApplication)sender).CreateObjectSpace(typeof(Location));
        e.ObjectSpace = os;
        ((ZalnoRoLogonParameters)e.LogonParameters).ObjectSpace = os;
    }

    /// <summary>
    /// The checks run in a fixed order, and the first match decides. The three type checks use
    /// exact type equality, so subclasses do not match them.
    /// </summary>
    private void ExpressAppWindowsFormsApplication_CustomHandleException(object sender, CustomHandleExceptionEventArgs e)
    {
        if (e.Exception.GetType() == typeof(TrialVersionLimitationException))
        {
            using (var form = new TrialVersionLimitationExceptionForm((TrialVersionLimitationException)e.Exception))
            {
                form.ShowDialog();
            }

            e.Handled = true;
            return;
        }
        else if (e.Exception.GetType() == typeof(AuthenticationException))
        {
            XtraMessageBox.Show(e.Exception.Message, "Authentication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Handled = true;
            return;
        }
        else if (e.Exception.GetType() == typeof(Microsoft.Data.SqlClient.SqlException))
        {
            // Only the filegroup-full message gets a custom dialog. Any other SqlException returns
            // here with Handled unchanged, so the checks below never see it.
            if (e.Exception.Message.Contains("because the 'PRIMARY' filegroup is full"))
            {
                XtraMessageBox.Show("Uh-oh! Your RENSATIX Desktop database has grown past the size limit of SQL Server Express. No biggie! Please contact RENSATIX support and we'll get you squared away!", "RENSATIX Desktop Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Handled = true;
                return;
            }

            return;
        }

        // Now, we handle our exception types
        if (IsExceptionIgnoredByErrorReporting(e))
        {
            // Leaving Handled false hands known, expected errors back to the framework's default
            // display instead of the unhandled-exception report.
            e.Handled = false;
            return;
        }
        else if (typeof(IREV23DesktopException).IsAssignableFrom(e.Exception.GetType()))
        {
            // Any exception implementing IREV23DesktopException is marked handled. Its message box
            // appears only when IgnoreUI is false.
            if (!((IREV23DesktopException)e.Exception).IgnoreUI)
            {
                XtraMessageBox.Show(e.Exception.Message, "RENSATIX Desktop Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            e.Handled = true;
            return;
        }

        // If however the exception applies to our code, then we assume its an unhandled exception,
        // so we'll report it eh?
        else if (IsExceptionFromOurCode(e.Exception))
        {
            // Errors whose stack traces mention one of the application's namespace prefixes are
            // reported through the unhandled-exception form together with the product version.
            UnhandledExceptionForm.ShowUnhandledExceptionForm(e.Exception, System.Windows.Forms.Application.ProductVersion);

            e.Handled = true;
            return;
        }

        // Everything else falls back to the framework's default handling.
        e.Handled = false;
        return;

    }

    /// <summary>
    /// Matches by exact type on the exception itself and, when the flag is true, on its immediate
    /// inner exception only. For example, a ValidationException wrapped once is matched, but one
    /// wrapped twice is not.
    /// </summary>
    private static bool IsExceptionIgnoredByErrorReporting(CustomHandleExceptionEventArgs e)
    {
        var result = IsExceptionOfType(e.Exception, typeof(ValidationException), true) ||
                     IsExceptionOfType(e.Exception, typeof(UserFriendlySecurityException), false) ||
                     IsExceptionOfType(e.Exception, typeof(SimultaneousDataModificationException), false) ||
                     IsExceptionOfType(e.Exception, typeof(ActionExecutionException), true) ||
                     IsExceptionOfType(e.Exception, typeof(UserFriendlyException), true) ||
                     IsExceptionOfType(e.Exception, typeof(System.OutOfMemoryException), true) ||
                     IsExceptionOfType(e.Exception, typeof(DevExpress.Xpo.DB.Exceptions.UnableToOpenDatabaseException), false) ||
                     IsExceptionOfType(e.Exception, typeof(Atalasoft.Twain.TwainException), false) ||
                     IsExceptionOfType(e.Exception, typeof(System.Runtime.InteropServices.SEHException), true) ||
                     IsExceptionOfType(e.Exception, typeof(System.IO.IOException), false) ||
                     IsExceptionOfType(e.Exception, typeof(System.Runtime.InteropServices.COMException), true) ||
                     IsExceptionOfType(e.Exception, typeof(UnauthorizedAccessException), true) ||
                     IsExceptionOfType(e.Exception, typeof(System.ComponentModel.Win32Exception), true);

        // The message tests run only when no type matched. Each looks at the outer message and,
        // when its flag is true, the first inner message, using plain case-sensitive substring
        // search.
        if (!result)
            result = DoesExceptionMessageContainText(e.Exception, "1007", true) ||
                     DoesExceptionMessageContainText(e.Exception, "1057", true) ||
                     DoesExceptionMessageContainText(e.Exception, "A network-related or instance-specific error occurred while establishing a connection to SQL Server.", true) ||
                     DoesExceptionMessageContainText(e.Exception, "(provider: SQL Network Interfaces, error: 26", true) ||
                     DoesExceptionMessageContainText(e.Exception, "Login failed for user", true) ||
                     DoesExceptionMessageContainText(e.Exception, "Connection Timeout Expired", true) ||
                     DoesExceptionMessageContainText(e.Exception, "Old password is wrong", true) ||
                     DoesExceptionMessageContainText(e.Exception, "Passwords are different", true) ||
                     DoesExceptionMessageContainText(e.Exception, "A connection was successfully established with the server, but then an error occurred during the login process", true) ||
                     DoesExceptionMessageContainText(e.Exception, "No process is on the other end of the pipe", true) ||
                     DoesExceptionMessageContainText(e.Exception, "The wait operation timed out", true) ||
                     DoesExceptionMessageContainText(e.Exception, "The RPC server is unavailable", true) ||
                     DoesExceptionMessageContainText(e.Exception, "The process cannot access the file 'cd0eb86b-88be-42d2-bca5-58bbf0c36606' because it is being used by another process.", false) ||
                     DoesExceptionMessageContainText(e.Exception, "The process cannot access the file 'c40cfa97-8a47-435d-b488-237d61d317d8' because it is being used by another process.", false) ||
                     DoesExceptionMessageContainText(e.Exception, "The process cannot access the file 'c7fb0af8-7393-4133-967e-097d25b09bd6' because it is being used by another process.", false);

        return result;
    }

    /// <summary>
    /// Unlike the other helpers, this one walks the whole inner-exception chain and returns true at
    /// the first stack trace containing either prefix. An exception that was never thrown has a
    /// null stack trace and is skipped.
    /// </summary>
    private static bool IsExceptionFromOurCode(Exception exception)
    {
        var exc = exception;

        while (exc != null)
        {
            if (exc.StackTrace != null)
            {
                if (exc.StackTrace.Contains("ZalnoRo.") || exc.StackTrace.Contains("RENSATIX.")) return true;
            }

            exc = exc.InnerException;
        }

        return false;
    }

    /// <summary>
    /// Case-sensitive substring check on the exception's message. The inner exception is examined
    /// only when the flag is set, and only one level deep.
    /// </summary>
    private static bool DoesExceptionMessageContainText(Exception exception, string text, bool checkInnerException)
    {
        var result = exception.Message.Contains(text);

        if (!result && checkInnerException)
        {
            result = exception.InnerException != null && exception.InnerException.Message.Contains(text);
        }

        return result;
    }

    /// <summary>
    /// Exact type equality, not assignability, so derived exception types never match. The inner
    /// exception is checked one level deep when the flag is set.
    /// </summary>
    private static bool IsExceptionOfType(Exception exception, Type type, bool checkInnerException)
    {
        var result = exception.GetType() == type;

        if (!result && checkInnerException)
        {
            result = exception.InnerException != null && exception.InnerException.GetType() == type;
        }

        return result;
    }

    protected override System.Windows.Forms.Form CreateModelEditorForm()
    {
        var modelEditorForm = base.CreateModelEditorForm();
        AboutInfo.Instance.Init(this);
        modelEditorForm.Text = AboutInfo.Instance.Copyright;

        return modelEditorForm;
    }

    /// <summary>
    /// Disposes the designer container before the base application cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-maintained setup. It creates every module and configures the reports, audit trail,
    /// workflow and dashboard types, then adds the modules to Modules in a fixed sequence. It ends
    /// by assigning securityStrategyComplex1 as Security, which the constructor replaces right
    /// afterwards. BeginInit and EndInit bracket the whole setup.
    /// </summary>
    private void InitializeComponent()
    {
        module1 = new DevExpress.ExpressApp.SystemModule.SystemModule();
        module2 = new DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule();
        module5 = new DevExpress.ExpressApp.Validation.ValidationModule();
        module6 = new DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule();
        module7 = new DevExpress.ExpressApp.Validation.Win.ValidationWindowsFormsModule();
        securityModule1 = new DevExpress.ExpressApp.Security.SecurityModule();
        sqlConnection1 = new System.Data.SqlClient.SqlConnection();
        schedulerModuleBase1 = new DevExpress.ExpressApp.Scheduler.SchedulerModuleBase();
        schedulerWindowsFormsModule1 = new DevExpress.ExpressApp.Scheduler.Win.SchedulerWindowsFormsModule();
        viewVariantsModule1 = new DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule();
        reportsWindowsFormsModule1 = new DevExpress.ExpressApp.Reports.Win.ReportsWindowsFormsModule();
        treeListEditorsModuleBase1 = new DevExpress.ExpressApp.TreeListEditors.TreeListEditorsModuleBase();
        treeListEditorsWindowsFormsModule1 = new DevExpress.ExpressApp.TreeListEditors.Win.TreeListEditorsWindowsFormsModule();
        cloneObjectModule1 = new DevExpress.ExpressApp.CloneObject.CloneObjectModule();
        reportsModule1 = new DevExpress.ExpressApp.Reports.ReportsModule();
        conditionalAppearanceModule1 = new DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule();
        module3 = new ZalnoRo.ExpressApp.Module.ExpressAppModule();
        module4 = new ZalnoRo.ExpressApp.Module.Win.ExpressAppWindowsFormsModule();
        authenticationStandard1 = new DevExpress.ExpressApp.Security.AuthenticationStandard();
        chartModule1 = new DevExpress.ExpressApp.Chart.ChartModule();
        kpiModule1 = new DevExpress.ExpressApp.Kpi.KpiModule();
        chartWindowsFormsModule1 = new DevExpress.ExpressApp.Chart.Win.ChartWindowsFormsModule();
        fileAttachmentsWindowsFormsModule1 = new DevExpress.ExpressApp.FileAttachments.Win.FileAttachmentsWindowsFormsModule();
        auditTrailModule1 = new DevExpress.ExpressApp.AuditTrail.AuditTrailModule();
        pivotGridModule1 = new DevExpress.ExpressApp.PivotGrid.PivotGridModule();
        pivotGridWindowsFormsModule1 = new DevExpress.ExpressApp.PivotGrid.Win.PivotGridWindowsFormsModule();
        pivotChartModuleBase1 = new DevExpress.ExpressApp.PivotChart.PivotChartModuleBase();
        pivotChartWindowsFormsModule1 = new DevExpress.ExpressApp.PivotChart.Win.PivotChartWindowsFormsModule();
        workflowModule1 = new DevExpress.ExpressApp.Workflow.WorkflowModule();
        workflowWindowsFormsModule1 = new DevExpress.ExpressApp.Workflow.Win.WorkflowWindowsFormsModule();
        securityStrategyComplex1 = new DevExpress.ExpressApp.Security.SecurityStrategyComplex();
        reportsModuleV21 = new DevExpress.ExpressApp.ReportsV2.ReportsModuleV2();
        reportsWindowsFormsModuleV21 = new DevExpress.ExpressApp.ReportsV2.Win.ReportsWindowsFormsModuleV2();
        dashboardsModule1 = new DevExpress.ExpressApp.Dashboards.DashboardsModule();
        dashboardsWindowsFormsModule1 = new DevExpress.ExpressApp.Dashboards.Win.DashboardsWindowsFormsModule();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        module5.AllowValidationDetailsAccess = false;
        module5.IgnoreWarningAndInformationRules = false;
        sqlConnection1.FireInfoMessageEventOnUserErrors = false;
        reportsModule1.EnableInplaceReports = true;
        reportsModule1.ReportDataType = typeof(DevExpress.Persistent.BaseImpl.ReportData);
        reportsModule1.ShowAdditionalNavigation = true;
        authenticationStandard1.LogonParametersType = typeof(DevExpress.ExpressApp.Security.AuthenticationStandardLogonParameters);
        auditTrailModule1.AuditDataItemPersistentType = typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent);
        pivotChartModuleBase1.DataAccessMode = DevExpress.ExpressApp.CollectionSourceDataAccessMode.Client;
        pivotChartModuleBase1.ShowAdditionalNavigation = false;
        workflowModule1.RunningWorkflowInstanceInfoType = typeof(DevExpress.ExpressApp.Workflow.Xpo.XpoRunningWorkflowInstanceInfo);
        workflowModule1.StartWorkflowRequestType = typeof(DevExpress.ExpressApp.Workflow.Xpo.XpoStartWorkflowRequest);
        workflowModule1.UserActivityVersionType = typeof(DevExpress.ExpressApp.Workflow.Versioning.XpoUserActivityVersion);
        workflowModule1.WorkflowControlCommandRequestType = typeof(DevExpress.ExpressApp.Workflow.Xpo.XpoWorkflowInstanceControlCommandRequest);
        workflowModule1.WorkflowDefinitionType = typeof(DevExpress.ExpressApp.Workflow.Xpo.XpoWorkflowDefinition);
        workflowModule1.WorkflowInstanceKeyType = typeof(DevExpress.Workflow.Xpo.XpoInstanceKey);
        workflowModule1.WorkflowInstanceType = typeof(DevExpress.Workflow.Xpo.XpoWorkflowInstance);
        securityStrategyComplex1.Authentication = authenticationStandard1;
        securityStrategyComplex1.RoleType = typeof(ZalnoRo.ExpressApp.Module.Entities.ZalnoRoRole);
        securityStrategyComplex1.UserType = typeof(ZalnoRo.ExpressApp.Module.Entities.Employee);
        reportsModuleV21.EnableInplaceReports = true;
        reportsModuleV21.ReportDataType = typeof(DevExpress.Persistent.BaseImpl.ReportDataV2);
        dashboardsModule1.DashboardDataType = typeof(DevExpress.Persistent.BaseImpl.DashboardData);
        dashboardsWindowsFormsModule1.DesignerFormStyle = null;
        // 
        // ExpressAppWindowsFormsApplication
        // 
        ApplicationName = "ZalnoRo.ExpressApp";
        Connection = sqlConnection1;
        this.Modules.Add(module1);
        this.Modules.Add(module2);
        this.Modules.Add(module6);
        this.Modules.Add(cloneObjectModule1);
        this.Modules.Add(module5);
        this.Modules.Add(viewVariantsModule1);
        this.Modules.Add(conditionalAppearanceModule1);
        this.Modules.Add(chartModule1);
        this.Modules.Add(kpiModule1);
        this.Modules.Add(auditTrailModule1);
        this.Modules.Add(reportsModule1);
        this.Modules.Add(securityModule1);
        this.Modules.Add(reportsModuleV21);
        this.Modules.Add(dashboardsModule1);
        this.Modules.Add(module3);
        this.Modules.Add(schedulerModuleBase1);
        this.Modules.Add(schedulerWindowsFormsModule1);
        this.Modules.Add(reportsWindowsFormsModule1);
        this.Modules.Add(treeListEditorsModuleBase1);
        this.Modules.Add(treeListEditorsWindowsFormsModule1);
        this.Modules.Add(chartWindowsFormsModule1);
        this.Modules.Add(fileAttachmentsWindowsFormsModule1);
        this.Modules.Add(pivotGridModule1);
        this.Modules.Add(pivotGridWindowsFormsModule1);
        this.Modules.Add(pivotChartModuleBase1);
        this.Modules.Add(pivotChartWindowsFormsModule1);
        this.Modules.Add(workflowModule1);
        this.Modules.Add(workflowWindowsFormsModule1);
        this.Modules.Add(module7);
        this.Modules.Add(reportsWindowsFormsModuleV21);
        this.Modules.Add(dashboardsWindowsFormsModule1);
        this.Modules.Add(module4);
        Security = securityStrategyComplex1;
        UseOldTemplates = false;
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    }

    #endregion
}
