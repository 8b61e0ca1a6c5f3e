/*
 * Part of the module updater: it moves an existing database's schema forward before the ORM
 * updates it, and it builds the two built-in security roles. Each PreprocessSchemavNNN method runs
 * its body only when the database is not new and the Revision part of its stored version is at or
 * below the number in the method's name. For example, a database at revision 300 gets the 493,
 * 460, 445, 400 and 312 steps, but not 259 or 238. CreateAdministratorRole and CreateDefaultRole
 * find a role by name or create it, reset its flags and permissions, and return it without
 * committing the object space.
 */
using System;
using System.Transactions;
using System.Reflection;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;


using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;

using DevExpress.Xpo;
using DevExpress.Xpo.DB;

using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security;

using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp.Security.Strategy;
using ZalnoRo.ExpressApp.Module.Services;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.Dashboard.Native;

namespace ZalnoRo.ExpressApp.Module
{
    // For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.Updating.ModuleUpdater
    public partial class Updater : ModuleUpdater
    {
        /// <summary>
        /// The largest preprocessing step. It removes inventory unit, case and bulk discount
        /// structures, deposit and fee columns, home-location links and a set of Oid indexes, and
        /// it renames several columns to match current member names. Within each group, the indexes
        /// and foreign keys on a column are dropped before the column itself, because SQL Server
        /// refuses to drop a column that an index or constraint still references.
        /// </summary>
        void PreprocessSchemav493()
        {
            // Revision is the fourth part of the stored version: a stored Revision of 493 still
            // runs this block, while 494 skips it.
            if (!IsNewDatabase && CurrentDBVersion.Revision <= 493)
            {
                // MethodBase.GetCurrentMethod().Name passes this method's name as the status
                // title, so each progress message is labelled with the step that produced it.
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v493...");
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning InventoryItem");
                // Index names follow the pattern i<Column>_<Table>, so this resolves to
                // iDispensingUnit_InventoryItem. Because nameof ties the table name to the entity
                // class, renaming the class would change which table is targeted.
                DropIndex(nameof(InventoryItem), $"iDispensingUnit_{nameof(InventoryItem)}");
                DropIndex(nameof(InventoryItem), $"iPackagingUnit_{nameof(InventoryItem)}");

                // Foreign key names follow FK_<Table>_<Column>. Both the index and the key must be
                // gone before the DispensingUnit and PackagingUnit columns below can be dropped.
                DropConstraint(nameof(InventoryItem), $"FK_{nameof(InventoryItem)}_DispensingUnit");
                DropConstraint(nameof(InventoryItem), $"FK_{nameof(InventoryItem)}_PackagingUnit");

                DropColumn(nameof(InventoryItem), "DispensingUnit");
                DropColumn(nameof(InventoryItem), "PackagingUnit");
                DropColumn(nameof(InventoryItem), "PackagingQuantity");
                DropColumn(nameof(InventoryItem), "TrackingType");
                // The old quantity column is renamed rather than dropped, so its existing values
                // survive under the current member name QuantityPerUnit.
                RenameColumn(nameof(InventoryItem), "DispensingQuantity", nameof(InventoryItem.QuantityPerUnit));

                // Gauge goes through the same sequence as above: index, then foreign key, then
                // column.
                DropIndex(nameof(InventoryItem), $"iGauge_{nameof(InventoryItem)}");
                DropConstraint(nameof(InventoryItem), $"FK_{nameof(InventoryItem)}_Gauge");
                DropColumn(nameof(InventoryItem), "Gauge");

                DropColumn(nameof(InventoryItem), $"CatalogInventoryItemOid");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Renaming Floor/Ceiling");

                // The ServiceTypeBulkDiscountTier and BulkDiscountTier tables both get the same
                // three renames, and all new names come from BulkDiscountTier members.
                RenameColumn($"ServiceTypeBulkDiscountTier", "Floor", nameof(BulkDiscountTier.StartQuantity));
                RenameColumn($"ServiceTypeBulkDiscountTier", "Ceiling", nameof(BulkDiscountTier.EndQuantity));
                RenameColumn($"ServiceTypeBulkDiscountTier", "Infinite", nameof(BulkDiscountTier.EndQuantityInfinite));

                RenameColumn($"BulkDiscountTier", "Floor", nameof(BulkDiscountTier.StartQuantity));
                RenameColumn($"BulkDiscountTier", "Ceiling", nameof(BulkDiscountTier.EndQuantity));
                RenameColumn($"BulkDiscountTier", "Infinite", nameof(BulkDiscountTier.EndQuantityInfinite));

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Renaming ReorderLevel to ReorderPoint");

                // After these renames, the index and foreign key still carry the old
                // PreferredVendor name, so the next lines drop them by that old name.
                RenameColumn(nameof(LocationInventoryItem), "ReorderLevel", nameof(LocationInventoryItem.ReorderPoint));
                RenameColumn(nameof(LocationInventoryItem), "PreferredVendor", nameof(LocationInventoryItem.PrimaryVendor));
                DropIndex(nameof(LocationInventoryItem), $"iPreferredVendor_{nameof(LocationInventoryItem)}");
                DropConstraint(nameof(LocationInventoryItem), $"FK_{nameof(LocationInventoryItem)}_PreferredVendor");

                // EmployeeInventoryItem is addressed by literal strings rather than nameof, so its
                // table and column names are not checked against any class.
                RenameColumn("EmployeeInventoryItem", "ReorderLevel", "ReorderPoint");
                RenameColumn("EmployeeInventoryItem", "PreferredVendor", "PrimaryVendor");
                DropIndex("EmployeeInventoryItem", $"iPreferredVendor_EmployeeInventoryItem");
                DropConstraint("EmployeeInventoryItem", $"FK_EmployeeInventoryItem_PreferredVendor");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Dropping DispensingUnit and Packaging Unit Tables");

                // These tables are dropped only after the InventoryItem columns that pointed at
                // them have been removed above.
                DropTable("DispensingUnit", true);
                DropTable("PackagingUnit", true);

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning VendorInventoryItem");
                // Catalog-linked columns are removed from vendor items here, and further down from
                // Vendor as well.
                DropColumn("VendorInventoryItem", "CatalogActive");
                DropColumn("VendorInventoryItem", "CatalogVendorInventoryItemOid");
                DropColumn("VendorInventoryItem", "Description");
                DropColumn("VendorInventoryItem", "Url");
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning VendorInventoryItemBulkDiscount");
                DropColumn("VendorInventoryItemBulkDiscount", $"CatalogVendorInventoryItemBulkDiscountOid");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Dropping VendorInventoryItemCase and VendorInventoryItemCaseBulkDiscount");
                // Here the foreign key goes before the index; either order works, as long as both
                // come before the column is dropped.
                DropConstraint(nameof(LocationInventoryItem), $"FK_{nameof(LocationInventoryItem)}_VendorInventoryItemCase");
                DropIndex(nameof(LocationInventoryItem), $"iVendorInventoryItemCase_{nameof(LocationInventoryItem)}");
                DropColumn(nameof(LocationInventoryItem), "VendorInventoryItemCase");
                DropColumn(nameof(LocationInventoryItem), $"ReorderCountMode");

                DropConstraint("EmployeeInventoryItem", $"FK_EmployeeInventoryItem_VendorInventoryItemCase");
                DropIndex("EmployeeInventoryItem", $"iVendorInventoryItemCase_EmployeeInventoryItem");
                DropColumn("EmployeeInventoryItem", "VendorInventoryItemCase");
                DropColumn("EmployeeInventoryItem", $"ReorderCountMode");

                // The case bulk discount table is dropped before the case table. The case columns
                // on LocationInventoryItem and EmployeeInventoryItem are already gone by this
                // point, so nothing still references VendorInventoryItemCase.
                DropTable("VendorInventoryItemCaseBulkDiscount", true);
                DropTable("VendorInventoryItemCase", true);
                DropTable("VendorInventoryItemBulkDiscount", true);

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Appointment");
                DropColumn(nameof(Appointment), $"SentSmsReminder");
                DropColumn(nameof(Appointment), $"SentEmailReminder");
                // The OldDeposit column name comes from the Deposit rename done in the v312 step.
                DropIndex(nameof(Appointment), $"iOldDeposit_{nameof(Appointment)}");
                DropConstraint(nameof(Appointment), $"FK_{nameof(Appointment)}_Deposit");
                DropColumn(nameof(Appointment), $"OldDeposit");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Service");
                // For Service the index is still named iDeposit, because the v312 step renamed the
                // column but dropped only the Appointment index.
                DropIndex(nameof(Service), $"iDeposit_{nameof(Service)}");
                DropConstraint(nameof(Service), $"FK_{nameof(Service)}_Deposit");
                DropColumn(nameof(Service), $"OldDeposit");
                DropColumn(nameof(Service), $"DepositType");
                DropColumn(nameof(Service), $"DepositPaidToEmployee");

                DropIndex(nameof(Service), $"iEmployeeDepositPayoutPayment_{nameof(Service)}");
                DropConstraint(nameof(Service), $"FK_{nameof(Service)}_EmployeeDepositPayoutPayment");
                DropColumn(nameof(Service), $"EmployeeDepositPayoutPayment");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning PaymentType");
                DropColumn(nameof(PaymentType), "AdditionalFeePercent");
                DropColumn(nameof(PaymentType), "AdditionalFeeDollar");
                DropColumn(nameof(PaymentType), "AdditionalFeeType");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Payment");
                DropColumn(nameof(Payment), "AdditionalFee");
                DropColumn(nameof(Payment), "PaymentTypeAdditionalFeeType");
                DropColumn(nameof(Payment), "PaymentTypeAdditionalFeeDollar");
                DropColumn(nameof(Payment), "PaymentTypeAdditionalFeePercent");
                DropColumn(nameof(Payment), nameof(Payment.TotalAmount));
                DropColumn(nameof(Payment), "CreditCardNumber");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Customer");
                // Customer, Employee and Vendor each lose HomeLocation through the same index,
                // key, column sequence.
                DropIndex(nameof(Customer), $"iHomeLocation_{nameof(Customer)}");
                DropConstraint(nameof(Customer), $"FK_{nameof(Customer)}_HomeLocation");
                DropColumn(nameof(Customer), "HomeLocation");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Employee");
                DropIndex(nameof(Employee), $"iHomeLocation_{nameof(Employee)}");
                DropConstraint(nameof(Employee), $"FK_{nameof(Employee)}_HomeLocation");
                DropColumn(nameof(Employee), "HomeLocation");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Vendor");
                DropIndex(nameof(Vendor), $"iHomeLocation_{nameof(Vendor)}");
                DropConstraint(nameof(Vendor), $"FK_{nameof(Vendor)}_HomeLocation");
                DropColumn(nameof(Vendor), "HomeLocation");
                DropColumn(nameof(Vendor), $"CatalogVendorOid");
                DropColumn(nameof(Vendor), $"CatalogRevisionDate");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Location Vendor");
                DropColumn(nameof(LocationVendor), $"UserName");
                DropColumn(nameof(LocationVendor), $"Password");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning Location");
                DropColumn(nameof(Location), "PrintLogoOnReports");
                DropColumn(nameof(Location), "PrintLogoOnLetters");
                DropColumn(nameof(Location), "DefaultDepositType");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Cleaning ZalnoRoPerson");
                DropColumn(nameof(ZalnoRoPerson), "IdentificationMagstripeData");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Dropping LocationServiceTypeBulkDiscount");
                DropTable("LocationServiceTypeBulkDiscount", true);

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Dropping XmlEmployee/XmlStore");
                DropTable("XmlStore", true);
                DropTable("XmlEmployee", true);

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Altering column sizes");

                // These are raw T-SQL statements sent straight to the server, so bracketed
                // identifiers and nvarchar sizes must follow SQL Server syntax. nvarchar(MAX)
                // removes the length limit on KpiDefinition.Expression.
                ExecuteNonQueryCommand("ALTER TABLE [ServiceType] ALTER COLUMN [Description] nvarchar(256)", true);
                ExecuteNonQueryCommand("ALTER TABLE [ZalnoRoPerson] ALTER COLUMN [IdentificationState] nvarchar(100)", true);
                ExecuteNonQueryCommand("ALTER TABLE [InventoryItem] ALTER COLUMN [Description] nvarchar(1024)", true);
                ExecuteNonQueryCommand("ALTER TABLE [Appointment] ALTER COLUMN [Location] nvarchar(128)", true);
                ExecuteNonQueryCommand("ALTER TABLE [KpiDefinition] ALTER COLUMN [Expression] nvarchar(MAX)", true);

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Dropping indexes");

                // This drops the Invoice date and invoice-number indexes, plus the iOid index of
                // each listed table. Table names come from nameof, so each one must match the
                // class's mapped table.
                DropIndex(nameof(Invoice), $"iDate_{nameof(Invoice)}");
                DropIndex(nameof(Invoice), $"iInvoiceNumberLocationGCRecord_{nameof(Invoice)}");
                DropIndex(nameof(Vendor), $"iOid_{nameof(Vendor)}");
                DropIndex(nameof(ServiceCategory), $"iOid_{nameof(ServiceCategory)}");
                DropIndex(nameof(ZalnoRoTask), $"iOid_{nameof(ZalnoRoTask)}");
                DropIndex(nameof(ZalnoRoPerson), $"iOid_{nameof(ZalnoRoPerson)}");
                DropIndex(nameof(Person), $"iOid_{nameof(Person)}");
                DropIndex(nameof(Organization), $"iOid_{nameof(Organization)}");
                DropIndex(nameof(Location), $"iOid_{nameof(Location)}");
                DropIndex(nameof(InvoicePayment), $"iOid_{nameof(InvoicePayment)}");
                DropIndex(nameof(InventoryCategory), $"iOid_{nameof(InventoryCategory)}");
                DropIndex(nameof(Employee), $"iOid_{nameof(Employee)}");
                DropIndex(nameof(CustomerInvoiceItem), $"iOid_{nameof(CustomerInvoiceItem)}");
                DropIndex(nameof(CustomerInvoice), $"iOid_{nameof(CustomerInvoice)}");
                DropIndex(nameof(Customer), $"iOid_{nameof(Customer)}");
            }
        }

        /// <summary>
        /// Drops Location.TimeZoneId for databases at revision 460 or below.
        /// </summary>
        void PreprocessSchemav460()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision <= 460)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v460...");
                DropColumn(nameof(Location), "TimeZoneId");
            }
        }

        void PreprocessSchemav445()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision <= 445)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v445...");
                // Widens InvoiceItem.Description to 256 characters for databases at revision 445
                // or below.
                ExecuteNonQueryCommand("ALTER TABLE [InvoiceItem] ALTER COLUMN Description nvarchar(256)", true);
            }
        }

        void PreprocessSchemav400()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision <= 400)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v400...");
                // The same kind of widening, here for InventoryItem.Name up to 256 characters.
                ExecuteNonQueryCommand("ALTER TABLE [InventoryItem] ALTER COLUMN Name nvarchar(256)", true);
            }
        }

        void PreprocessSchemav312()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision <= 312)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v312...");
                // Moves the Deposit columns aside under the name OldDeposit, which is the name the
                // v493 step later looks for when it drops them. Only the Appointment index on the
                // old name is dropped here; the Service index is left for v493.
                RenameColumn(nameof(Appointment), $"Deposit", "OldDeposit");
                RenameColumn(nameof(Service), $"Deposit", "OldDeposit");
                DropIndex(nameof(Appointment), $"iDeposit_{nameof(Appointment)}");
            }
        }

        void PreprocessSchemav259()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision <= 259)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v259...");
                // The rename keeps existing invoice dates in the column mapped to Invoice.DateTime
                // instead of losing them.
                RenameColumn(nameof(Invoice), $"Date", nameof(Invoice.DateTime));
            }
        }

        void PreprocessSchemav238()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision <= 238)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v238...");
                // Removes three model tables outright; no data is carried over.
                DropTable("ModelAspect", true);
                DropTable("ModelUserDiffs", true);
                DropTable("ModelDiffs", true);
            }
        }

        /// <summary>
        /// Returns the single role named Administrator, creating it if none exists. Because the
        /// lookup is by name, running the updater again reuses the same row instead of adding a
        /// duplicate. Every flag below is reassigned on each run, so changes made to this role in
        /// the application are overwritten. Nothing here commits the object space; the caller must
        /// do that.
        /// </summary>
        ZalnoRoRole CreateAdministratorRole()
        {
            // A two-argument BinaryOperator builds an equality criterion, here Name =
            // 'Administrator'.
            ZalnoRoRole newRole = ObjectSpace.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Administrator"));
            if (newRole == null)
            {
                newRole = ObjectSpace.CreateObject<ZalnoRoRole>();
                newRole.Name = "Administrator";
            }

            // The description is rewritten on each run, just like the flags.
            newRole.Description = "The highest level role. Allows full access to all objects. It is not recommended that you assign the Administrator role to any user other than the Administrator user.";
            // IsAdministrative gives the role full access in the XAF security system, which is why
            // the role needs no type permissions.
            newRole.IsAdministrative = true;
            newRole.IsServiceRole = true;

            newRole.IsBuiltInRole = true;

            newRole.CanExport = true;
            newRole.CanBackdate = true;
            newRole.CanPrint = true;
            newRole.CanSeeAllUserObjects = true;
            newRole.CanSeeAllUserCalendars = true;

            // All type permissions are deleted, leaving none; the role's access rests on
            // IsAdministrative alone.
            ObjectSpace.Delete(newRole.TypePermissions);

            return newRole;
        }

        /// <summary>
        /// Returns the role named Default, creating it if missing. It is marked as the built-in
        /// default role, and every capability flag is turned off. Its type and navigation
        /// permissions are deleted and then rebuilt from the grants below on each run, so the final
        /// permission set is exactly those grants, with nothing left over from earlier runs. As
        /// with the administrator role, the caller must commit.
        /// </summary>
        ZalnoRoRole CreateDefaultRole()
        {
            ZalnoRoRole defaultRole = ObjectSpace.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Default"));
            if(defaultRole == null)
            {
                defaultRole = ObjectSpace.CreateObject<ZalnoRoRole>();
                defaultRole.Name = "Default";
            }

            defaultRole.Description = "The lowest role available. Only allows access to log on to RENSATIX Desktop and update limited account information.";
            defaultRole.IsBuiltInRole = true;
            defaultRole.IsDefaultRole = true;
            defaultRole.IsAdministrative = false;
            defaultRole.IsServiceRole = false;

            defaultRole.CanExport = false;
            defaultRole.CanBackdate = false;
            defaultRole.CanPrint = false;
            defaultRole.CanSeeAllUserCalendars = false;
            defaultRole.CanSeeAllUserObjects = false;

            // Both collections are cleared before the grants below. Without this, each update
            // would add another copy of every permission.
            ObjectSpace.Delete(defaultRole.TypePermissions);
            ObjectSpace.Delete(defaultRole.NavigationPermissions);

#pragma warning disable 0618
            // AuditTrail
            defaultRole.SetTypePermission<AuditDataItemPersistent>("Create;Read;Write;Delete", SecurityPermissionState.Allow);

            // Category visibility
            defaultRole.AddTypePermissionsRecursively<HCategory>("Read", SecurityPermissionState.Allow);

            // Core Types
            defaultRole.SetTypePermission<ZalnoRoOrganization>("Read", SecurityPermissionState.Allow);
            // Read access on ZalnoRoParty is granted in addition to the organization and
            // person types listed around it.
            defaultRole.SetTypePermission<ZalnoRoParty>("Read", SecurityPermissionState.Allow);
            // Read on persons and tasks applies to the whole type. The ZalnoRoTask object
            // permission further down adds write access only for tasks linked to the current user.
            defaultRole.SetTypePermission<ZalnoRoPerson>("Read", SecurityPermissionState.Allow);
            defaultRole.SetTypePermission<ZalnoRoTask>("Read", SecurityPermissionState.Allow);

            // ModelDifference
            defaultRole.AddTypePermissionsRecursively<ModelDifference>("Create;Read;Write;Delete", SecurityPermissionState.Allow);
            // Users get full create, read, write and delete rights on both model difference types.
            defaultRole.AddTypePermissionsRecursively<ModelDifferenceAspect>("Create;Read;Write;Delete", SecurityPermissionState.Allow);

            // ZalnoRo Employee
            defaultRole.AddObjectPermission<Employee>(ReadNavigate, "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
            // The object permission just above limits navigation to the employee whose Oid equals
            // CurrentUserId(), while this line grants Read across the Employee type.
            defaultRole.AddTypePermissionsRecursively<Employee>("Read", SecurityPermissionState.Allow);
            // These three member permissions pass null criteria. They allow writing only the
            // first-logon flag, the stored password and UpdatedOn, which is what a user needs to
            // change their own password.
            defaultRole.AddMemberPermission<Employee>("Write", nameof(Employee.ChangePasswordOnFirstLogon), null, SecurityPermissionState.Allow);
            defaultRole.AddMemberPermission<Employee>("Write", "StoredPassword", null, SecurityPermissionState.Allow);
            defaultRole.AddMemberPermission<Employee>("Write", nameof(Employee.UpdatedOn), null, SecurityPermissionState.Allow);

            // ZalnoRo LocationEmployee
            defaultRole.AddObjectPermission<LocationEmployee>("Read", "[Employee.Oid] = CurrentUserId()", SecurityPermissionState.Allow);
            // A user may read only the location assignments whose Employee is the current user,
            // and may write only the UpdatedOn member.
            defaultRole.AddMemberPermission<LocationEmployee>("Write", "UpdatedOn", null, SecurityPermissionState.Allow);

            // ZalnoRo EmployeeTimeEntry
            defaultRole.SetTypePermission<EmployeeTimeEntry>(CreateReadWrite, SecurityPermissionState.Allow);

            // ZalnoRo ZalnoRoTask
            defaultRole.AddTypePermission<ZalnoRoTask>(CreateNavigate, SecurityPermissionState.Allow);
            // A task is readable and writable when the current user is its AssignedTo value or
            // appears among its Employees. The bracketed collection criterion matches when any
            // element satisfies Oid = CurrentUserId(). Creation and navigation are granted across
            // the whole type just above.
            defaultRole.AddObjectPermission<ZalnoRoTask>("Read;Write", $"{nameof(ZalnoRoTask.AssignedTo)} = CurrentUserId() Or [{nameof(ZalnoRoTask.Employees)}][Oid = CurrentUserId()]", SecurityPermissionState.Allow);

            // ZalnoRo Employee
            defaultRole.SetTypePermission<Employee>("Read", SecurityPermissionState.Allow);

            // ZalnoRo Location
            defaultRole.SetTypePermission<Location>("Read", SecurityPermissionState.Allow);

            // ZalnoRo Role
            defaultRole.SetTypePermission<ZalnoRoRole>("Read", SecurityPermissionState.Allow);

            // ZalnoRo NewsFeed
            defaultRole.SetTypePermission<NewsFeed>(ReadNavigate, SecurityPermissionState.Allow);

            // ZalnoRo Walkout
            defaultRole.SetTypePermission<Walkout>(CreateReadWrite, SecurityPermissionState.Allow);

            // ZalnoRo WalkoutReason
            defaultRole.SetTypePermission<WalkoutReason>("Read", SecurityPermissionState.Allow);
#pragma warning restore 0618

            // The role is returned with its changes still pending in the object space.
            return defaultRole;
        }
    }
}
