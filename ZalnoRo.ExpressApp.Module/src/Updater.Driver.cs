using System;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module
{
    public partial class Updater : ModuleUpdater
    {
        private const string DefaultLocationName = "My Studio";

        public Updater(IObjectSpace objectSpace, Version currentDBVersion)
            : base(objectSpace, currentDBVersion)
        {
        }

        /// <summary>
        /// Renames and drops in the old schema before the tables are brought up to date. Each step
        /// skips itself on a new database.
        /// </summary>
        public override void UpdateDatabaseBeforeUpdateSchema()
        {
            base.UpdateDatabaseBeforeUpdateSchema();
            PreprocessSchema();
        }

        /// <summary>
        /// The order matters: data steps of older versions first, then the built-in roles and
        /// users, a first studio when there is none (the service types seed a row for each
        /// studio), the built-in reports and templates, the seeds, and last the post-processing
        /// steps.
        /// </summary>
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Begin UpdateDatabaseAfterUpdateSchema...");
            base.UpdateDatabaseAfterUpdateSchema();

            PreprocessVersion();

            var administratorRole = CreateAdministratorRole();
            CreateDefaultRole();
            CreateInventoryManagerRole();
            // A new studio link looks the default role up in the database.
            ObjectSpace.CommitChanges();

            UpdateBuiltInUser(Properties.Resources.AdministratorUserName, "Administrator", false);
            UpdateBuiltInUser("SupportUser", "Support", true);
            UpdateBuiltInUser("WorkflowService", "Workflow Service", true);
            UpdateDefaultLocation(administratorRole);
            // The built-in reports and templates are linked to the studios, and the service types
            // and studio options name them.
            UpdateReports();
            UpdateTemplates();

            UpdateServiceDepartments();
            UpdateServiceTypes();
            UpdateCustomText();
            UpdateStyles();
            UpdatePaymentTypes();
            UpdateSmsGateways();
            UpdateSources();
            UpdateReturnRefundReasons();
            UpdateWalkoutReasons();
            UpdateMedicalConditions();
            UpdateRuleRequiredFields();
            UpdateAppointmentLabels();
            UpdateLanguages();
            UpdateGemConfigurations();
            UpdateMaterials();
            UpdateGauges();
            UpdateInventoryDepartments();
            UpdateJewelryTypes();
            UpdateInventoryCategories();
            UpdateDashboards();
            UpdateKpi();
            UpdateDefaultReportsAndTemplates();
            UpdateDefaultWorkflowOptions();

            PostprocessVersion();

            ObjectSpace.CommitChanges();
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "End UpdateDatabaseAfterUpdateSchema.");
        }

        /// <summary>
        /// Finds the built-in account by user name or creates it with an empty password. A service
        /// account is not offered at logon.
        /// </summary>
        private Employee UpdateBuiltInUser(string userName, string firstName, bool isServiceAccount)
        {
            var user = ObjectSpace.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), userName), true);
            if (user == null)
            {
                user = ObjectSpace.CreateObject<Employee>();
                user.UserName = userName;
                user.FirstName = firstName;
                user.IsActive = true;
                user.SetPassword(string.Empty);
            }
            user.IsBuiltInAccount = true;
            user.IsServiceAccount = isServiceAccount;
            return user;
        }

        /// <summary>
        /// Creates the first studio on a database that has none, and links every built-in account
        /// to every studio with the Administrator role, as a studio created at runtime does.
        /// </summary>
        private void UpdateDefaultLocation(ZalnoRoRole administratorRole)
        {
            if (ObjectSpace.GetObjectsCount(typeof(Location), null) == 0 && ObjectSpace.FindObject<Location>(null, true) == null)
            {
                var location = ObjectSpace.CreateObject<Location>();
                location.Name = DefaultLocationName;
                location.IsActive = true;
            }

            foreach (var location in ObjectSpace.GetObjects<Location>(null, true))
            {
                foreach (var user in ObjectSpace.GetObjects<Employee>(new BinaryOperator(nameof(Employee.IsBuiltInAccount), true), true))
                {
                    var link = ObjectSpace.FindObject<LocationEmployee>(CriteriaOperator.Parse("Location = ? And Employee = ?", location, user), true);
                    if (link == null)
                    {
                        link = ObjectSpace.CreateObject<LocationEmployee>();
                        link.Employee = user;
                        link.Location = location;
                        link.Roles.Add(administratorRole);
                    }
                }
            }
        }
    }
}
