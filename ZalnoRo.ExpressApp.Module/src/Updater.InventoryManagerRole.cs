/*
 * Creates or refreshes the built-in "Inventory Manager" role as part of the Updater class. The
 * role is looked up by name and created only if missing. Its flags are then reset, its existing
 * navigation and type permissions are deleted, and a fixed set of per-type grants is rebuilt
 * through PermissionSettingHelper. The method leaves all changes pending in ObjectSpace and does
 * not commit them, so saving is up to whoever calls it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Security;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module
{
    public partial class Updater : ModuleUpdater
    {
        /// <summary>
        /// Returns the same role on every run rather than a new one, so the method can run on each
        /// database update without creating duplicate roles.
        /// </summary>
        private ZalnoRoRole CreateInventoryManagerRole()
        {
            // BinaryOperator with two arguments is an equality test, so only a role whose Name is
            // exactly "Inventory Manager" is found. Renaming the role in the database would cause
            // a second one to be created on the next run.
            ZalnoRoRole inventoryManagerRole = ObjectSpace.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Inventory Manager"));
            // The name is set only for a new role, because a role found by the lookup already
            // carries it.
            if (inventoryManagerRole == null)
            {
                inventoryManagerRole = ObjectSpace.CreateObject<ZalnoRoRole>();
                inventoryManagerRole.Name = "Inventory Manager";
            }
            // These flags are assigned on every run, found or new. Any edit an administrator makes
            // to them is overwritten at the next update.
            inventoryManagerRole.Description = "Allows access to all inventory related operations.";
            // The role grants only what is listed below and no administrator-wide access. It may
            // see all users' objects but not their calendars.
            inventoryManagerRole.IsAdministrative = false;
            inventoryManagerRole.IsBuiltInRole = true;
            inventoryManagerRole.CanSeeAllUserObjects = true;
            inventoryManagerRole.CanSeeAllUserCalendars = false;
            inventoryManagerRole.IsServiceRole = false;
            inventoryManagerRole.CanBackdate = false;
            inventoryManagerRole.CanPrint = true;
            inventoryManagerRole.CanExport = true;
            inventoryManagerRole.IsDefaultRole = false;

            // Both permission collections are cleared before the grants are added, so after each
            // run they match this method exactly. Without this step, a grant removed from this
            // code would stay in the database from earlier runs.
            ObjectSpace.Delete(inventoryManagerRole.NavigationPermissions);
            ObjectSpace.Delete(inventoryManagerRole.TypePermissions);

            // Allow administration of categories
            PermissionSettingHelper.SetTypePermission<HCategory>(
                inventoryManagerRole, "Create;Read;Write;Delete",
                SecurityPermissionState.Allow);

            // Allow creating notes for Activity tracking
            PermissionSettingHelper.AddTypePermissionsRecursively<ZalnoRoNote>(
               inventoryManagerRole, CreateReadWrite, SecurityPermissionState.Allow);

            // Allow Read/Write to the organization
            PermissionSettingHelper.SetTypePermission<ZalnoRoOrganization>(
               inventoryManagerRole, "Read;Write", SecurityPermissionState.Allow);

            // Allow administration of parties phone numbers and addresses.
            PermissionSettingHelper.SetTypePermission<ZalnoRoParty>(
                inventoryManagerRole, "Create;Read;Write;Delete",
                SecurityPermissionState.Allow);

            // Allow access to customer activity - navigate to contact for details and communications methods
            PermissionSettingHelper.AddTypePermissionsRecursively<ZalnoRoTask>(
                inventoryManagerRole, "Read;Write;Delete;Navigate;Create",
                SecurityPermissionState.Allow);

            // Permission strings are semicolon-separated operation names. Some lists also include
            // Navigate, and others give only data operations.
            PermissionSettingHelper.SetTypePermission<BulkDiscountCode>(
                inventoryManagerRole, "Read;Write;Delete;Navigate;Create",
                SecurityPermissionState.Allow);

            // Unlike the entries around it, this list leaves out Navigate.
            PermissionSettingHelper.SetTypePermission<BulkDiscountTier>(
                inventoryManagerRole, "Create;Read;Write;Delete", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<Color>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<EmployeeServiceType>(
               inventoryManagerRole, "Read", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<Gauge>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<InventoryCategory>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<InventoryDepartment>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<InventoryItem>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            // Allow access to Inventory History
            PermissionSettingHelper.AddTypePermissionsRecursively<InventoryItemHistory>(
               inventoryManagerRole, "Create;Read;Write;Delete", SecurityPermissionState.Allow);

            // Read Only Access for Invoices
            PermissionSettingHelper.AddTypePermissionsRecursively<Invoice>(
               inventoryManagerRole, "Read", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<JewelryGemConfiguration>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<JewelryType>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<LengthDiameter>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            // Location gets Read;Write only, so existing locations can be edited but none can be
            // added or removed.
            PermissionSettingHelper.SetTypePermission<Location>(
               inventoryManagerRole, "Read;Write", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<LocationInventoryItem>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            // Like Location, LocationServiceType can be edited but not created or deleted. Its
            // link type to inventory items below gets full operations.
            PermissionSettingHelper.SetTypePermission<LocationServiceType>(
               inventoryManagerRole, "Read;Write", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<LocationServiceTypeInventoryItem>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<LocationVendor>(
               inventoryManagerRole, "Create;Read;Write;Delete", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<Manufacturer>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<Material>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<PiercingInventoryItem>(
                inventoryManagerRole, "Create;Read;Write;Delete",
                SecurityPermissionState.Allow);

            // Read Only Access for ServiceCategories
            PermissionSettingHelper.SetTypePermission<ServiceCategory>(
                inventoryManagerRole, "Read", SecurityPermissionState.Allow);

            // Service departments, service types and taxes are read-only for this role.
            PermissionSettingHelper.SetTypePermission<ServiceDepartment>(
               inventoryManagerRole, "Read", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<ServiceType>(
               inventoryManagerRole, "Read", SecurityPermissionState.Allow);

            PermissionSettingHelper.SetTypePermission<Tax>(
               inventoryManagerRole, "Read", SecurityPermissionState.Allow);

            // Vendors get full operations, including Navigate.
            PermissionSettingHelper.SetTypePermission<Vendor>(
               inventoryManagerRole, "Read;Write;Delete;Navigate;Create", SecurityPermissionState.Allow);


            // The returned role and its new permissions stay uncommitted in ObjectSpace until the
            // caller saves them.
            return inventoryManagerRole;
        }
    }
}
