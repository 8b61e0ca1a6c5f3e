/*
 * Upgrades the data of an existing database schema by schema as part of the XAF module updater.
 * PostprocessVersion runs the revision steps in ascending order, and each step acts only when the
 * database is not new and its stored revision is below the step's own number. Most steps send raw
 * SQL through the ModuleUpdater helpers: they copy data out of old tables or columns into their
 * replacements, then drop the old ones. The v1070 and v1160 steps instead change LocationEmployee
 * role collections through ObjectSpace. Later steps rely on earlier ones in the same pass (v1197
 * drops the link table that v1070 reads, and v1323 drops DepositCredit columns that v792 and v848
 * fill), so the call order must keep matching the revision order.
 */
using System;
using System.Reflection;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module
{
    public partial class Updater : ModuleUpdater
    {
        #region Private Fields

        #region Member Names

        /// <summary>
        /// Each constant joins operation names with semicolons, the form XAF security uses to name
        /// several operations in one string.
        /// </summary>
        private const string CreateReadWriteNavigate = "Create;Read;Write;Navigate";
        private const string CreateReadWrite = "Create;Read;Write";
        private const string CreateWriteNavigate = "Create;Write;Navigate";
        private const string CreateWrite = "Create;Write";
        private const string CreateNavigate = "Create;Navigate";
        private const string CreateReadNavigate = "Create;Read;Navigate";
        private const string ReadWriteNavigate = "Read;Write;Navigate";
        private const string ReadNavigate = "Read;Navigate";
        private const string CreateDelete = "Create;Delete";
        private const string CreateDeleteNavigate = "Create;Delete;Navigate";
        private const string WriteDelete = "Write;Delete";
        private const string CreateWriteDelete = "Create;Write;Delete";
        private const string DeleteNavigate = "Delete;Navigate";


        #endregion Member Names

        #endregion Private Fields

        #region Private Methods

        /// <summary>
        /// Each step checks its own guard, so a single pass applies every outstanding step in turn.
        /// For example, a database stored at revision 1250 passes only the 1252, 1280, 1309 and
        /// 1323 guards among the steps below, while one at 900 also runs everything from 940
        /// upward.
        /// </summary>
        private void PostprocessVersion()
        {
            // MethodBase.GetCurrentMethod().Name supplies the running method's name as the status
            // title, here "PostprocessVersion"; each step uses the same pattern.
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Begin PostProcessVersion...");

            // v5.80
            Postprocessv580();

            // v7.65
            Postprocessv765();

            //v7.87
            Postprocessv787();

            //v7.91
            Postprocessv791();

            // v7.92
            Postprocessv792();

            // v8.35
            Postprocessv835();

            // v8.48
            Postprocessv848();

            // v8.74
            Postprocessv874();

            // v8.78
            Postprocessv878();

            // v8.81
            Postprocessv881();

            // v9.40
            Postprocessv940();

            // v9.47
            Postprocessv947();

            // v10.25
            Postprocessv1025();

            // v10.40
            Postprocessv1040();

            // v10.70
            Postprocessv1070();

            // v11.60
            Postprocessv1160();

            // v11.66
            Postprocessv1166();

            // v11.92
            Postprocessv1192();

            // v11.97
            Postprocessv1197();

            // v12.34
            Postprocessv1234();

            // v12.44
            Postprocessv1244();

            // v12.52
            Postprocessv1252();

            // v12.80
            Postprocessv1280();

            // v13.9
            Postprocessv1309();

            // v13.23
            Postprocessv1323();

            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "End PostProcessVersion.");
        }

        private void Postprocessv1323()
        {
            // Revision is the fourth component of CurrentDBVersion, the version stored for the
            // database before this update. A database at x.y.z.1300 enters this block; one at
            // x.y.z.1323 or higher, or a freshly created one, skips it.
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1323)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1323...");

                string sql;

                // Delete all payouts associated with deposit credit paybacks
                sql = "Delete from Payout where ObjectType = (Select Oid from XPObjectType where TypeName = 'ZalnoRo.ExpressApp.Module.Entities.DepositCreditPayback')";
                // XPObjectType holds one row per persisted class name, and the subquery turns the
                // class name into that row's Oid, so only Payout rows stored as that subclass are
                // deleted. If the type was never registered, the subquery yields null, "= null"
                // matches nothing, and no rows are removed.
                ExecuteNonQueryCommand(sql, true);

                //no longer used
                DropColumn("DepositCredit", "AvailableBalance");
                // These columns are read and written by the v792 and v848 steps. Because the steps
                // run in ascending order, those steps have finished with the columns by the time
                // they are dropped here.
                DropColumn("DepositCredit", "Amount");
            }
        }

        private void Postprocessv1309()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1309)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1309...");

                string sql;

                // Delete all transactions associated with employees
                sql = "Delete from InventoryItemHistory where ObjectType = (Select Oid from XPObjectType where TypeName = 'ZalnoRo.ExpressApp.Module.Entities.EmployeeInventoryItemHistory')";
                // This repeats the second delete of the v1252 step. On a database coming from
                // below 1252, that step has already removed these rows, so this delete finds none;
                // from 1252 up to 1308 it removes any such rows still present.
                ExecuteNonQueryCommand(sql, true);
            }
        }

        public void Postprocessv1280()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1280)
            {
                // In the first statement, status 0 clears the changed-on value and any other
                // status copies UpdatedOn. In the second, the scalar subquery gives every
                // payment-detail row the same HSN; if its source table is empty, the subquery
                // yields null and every HSN becomes null.
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1280...");

                // Set the status changed on date time for existing appintments to the updated on
                ExecuteNonQueryCommand("Update Appointment Set AppointmentServiceStatusChangedOn = Case When (AppointmentServiceStatus = 0) then null else UpdatedOn end", true);

                // Update card connect payment HSN
                ExecuteNonQueryCommand("Update CardConnectPaymentDetail set HSN = (Select top 1 HSN from P2PEDevice)", true);
            }
        }

        private void Postprocessv1252()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1252)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1252...");

                string sql;

                // Delete all transactions associated with employee inventory items
                sql = "Delete from InventoryItemHistory where Oid in (Select Oid from EmployeeInventoryItemHistory)";
                // Two passes catch the rows: the first matches base-table rows by Oid against the
                // subclass table, and the second matches them by their stored class type. The
                // first needs EmployeeInventoryItemHistory to still exist, so both deletes must
                // come before the drops below.
                ExecuteNonQueryCommand(sql, true);
                sql = "Delete from InventoryItemHistory where ObjectType = (Select Oid from XPObjectType where TypeName = 'ZalnoRo.ExpressApp.Module.Entities.EmployeeInventoryItemHistory')";
                ExecuteNonQueryCommand(sql, true);

                // The history table is dropped before the item tables, and EmployeeInventoryItem
                // goes last.
                DropTable("EmployeeInventoryItemHistory", true);
                DropTable("EmployeeServiceTypeInventoryItem", true);
                DropTable("EmployeeInventoryItem", true);
            }
        }

        private void Postprocessv1244()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1244)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1244...");

                string sql;

                // Update location primary vendors and primary vendor price / part number
                sql = "update li set li.VendorPrice = vi.Amount, li.VendorPartNumber = vi.PartNumber from LocationInventoryItem li inner join VendorInventoryItem vi on li.PrimaryVendor = vi.Vendor and li.InventoryItem = vi.InventoryItem";
                // This pass covers locations whose primary vendor already has a
                // VendorInventoryItem for the same inventory item. The inner join skips locations
                // with no such match, which keep their current price and part number.
                ExecuteNonQueryCommand(sql, true);
                sql = "update li set li.PrimaryVendor = vi.Vendor, li.VendorPartNumber = vi.PartNumber, li.VendorPrice = vi.Amount from LocationInventoryItem li join VendorInventoryItem vi on vi.Oid = (Select top 1 Oid from VendorInventoryItem where InventoryItem = li.InventoryItem) where li.PrimaryVendor is null";
                // This pass covers locations with no primary vendor. It picks one
                // VendorInventoryItem row of the same inventory item and copies its vendor, part
                // number and price. With no ORDER BY, the database decides which row that is. An
                // item with no vendor rows drops out of the join, so PrimaryVendor stays null.
                ExecuteNonQueryCommand(sql, true);

                // Remove not used column
                DropColumn("CustomerInvoiceItem", "Source");

                // Remove vendor inventory items
                DropTable("VendorInventoryItemPriceLevel", true);
                // Both updates above read VendorInventoryItem, so they must run before this drop.
                // The price-level table is dropped first.
                DropTable("VendorInventoryItem", true);
            }
        }

        private void Postprocessv1234()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1234)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1234...");

                string sql;

                // Set the CreditCardPaymentStatus and CreditCardName on CreditCardPaymentDetail table
                sql = "update cc set cc.CreditCardPaymentStatus = p.CreditCardPaymentStatus, cc.CreditCardName = p.CreditCardName from CreditCardPaymentDetail cc inner join Payment p on cc.Payment = p.Oid where cc.Payment = p.Oid";
                // The join condition is repeated in the WHERE clause, which has no further effect.
                // Each detail row receives the status and name of the Payment it points to, and a
                // detail row whose Payment is missing is left unchanged.
                ExecuteNonQueryCommand(sql, true);

                // Update payment isvoided flag where the CreditCardPaymentStatus has been voided
                ExecuteNonQueryCommand("update Payment set IsVoided = 1 Where CreditCardPaymentStatus = 4", true);

                // Set built in pay mode status
                ExecuteNonQueryCommand("Update PaymentType set IsBuiltInPaymentType = 0 where [Name] = 'Barter'", true);
                // Both names are matched exactly, and a payment type with any other name keeps its
                // flag.
                ExecuteNonQueryCommand("Update PaymentType set IsBuiltInPaymentType = 0 where [Name] = 'Daily Deal'", true);

                // The copy and the IsVoided update above both read these Payment columns, so the
                // columns are dropped only after those statements have run.
                DropColumn("Payment", "GiftCardPaymentStatus");
                DropColumn("Payment", "CreditCardPaymentStatus");
                DropColumn("Payment", "CreditCardName");
            }
        }

        private void Postprocessv1197()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1197)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1197...");

                // Drops the old role link table and the old security tables. The v1070 and v1160
                // steps have already moved role assignments to ZalnoRoRole. The link table
                // goes first because it refers to SecuritySystemRole.
                DropTable("LocationEmployeeRoles", true);
                // The permission tables and the parent/child role link table go before
                // SecuritySystemRole, which is dropped last of the group.
                DropTable("SecuritySystemMemberPermissionsObject", true);
                DropTable("SecuritySystemObjectPermissionsObject", true);
                DropTable("SecuritySystemTypePermissionsObject", true);
                DropTable("SecuritySystemRoleParentRoles_SecuritySystemRoleChildRoles", true);
                DropTable("SecuritySystemRole", true);
            }
        }
        
        private void Postprocessv1192()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1192)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1192...");

                // Each custom template without a key gets one built from its own Oid (an Oid of 42
                // gives "CUSTOM_42"), so the generated keys differ from each other. Built-in
                // templates and templates that already have a key are left unchanged.
                ExecuteNonQueryCommand("Update Template Set KeyName = Concat('CUSTOM_', Oid) Where KeyName is null and IsBuiltInTemplate = 0", true);
            }
        }

        private void Postprocessv1166()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1166)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1166...");

                // Each statement fills DownsizeTime for one service type by exact name, and only
                // where it is still null. A value entered earlier is kept, a name with no matching
                // row changes nothing, and running the statements again has no further effect.
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '8-16 weeks' where Name = 'Ampallang' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Antihelix' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Antitragus' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Apadravya' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Bridge' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '6-8 weeks' where Name = 'Cheek' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '12-16 weeks' where Name = 'Christina' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-4 weeks' where Name = 'Clitoris' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Conch' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Daith' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '8-12 weeks' where Name = 'Dyode' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Eyebrow' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Foreskin' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Fourchette' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '6-8 weeks' where Name = 'Frenum' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Guiche' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '6-8 weeks' where Name = 'Hafada' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '8-12 weeks' where Name = 'Helix' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-6 weeks' where Name = 'Horizontal Clitoral Hood' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-12 weeks' where Name = 'Industrial' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-6 weeks' where Name = 'Inner Labia' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-8 weeks' where Name = 'Labret' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-8 weeks' where Name = 'Lip' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Lobe' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Lorum' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-8 weeks' where Name = 'Lower Lip Frenulum' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-8 weeks' where Name = 'Monroe' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '12-18 weeks' where Name = 'Navel' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Nipple' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '8-12 weeks' where Name = 'Nostril' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '8-16 weeks' where Name = 'Outer Labia' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-8 weeks' where Name = 'Philtrum' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-4 weeks' where Name = 'Prince Albert' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '12-16 weeks' where Name = 'Reverse Prince Albert' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '8-16 weeks' where Name = 'Rook' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Septum' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-6 weeks' where Name = 'Tongue' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '8-16 weeks' where Name = 'Tragus' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '4-8 weeks' where Name = 'Triangle' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-8 weeks' where Name = 'Upper Lip Frenulum' And DownsizeTime is null", true);
                ExecuteNonQueryCommand("Update ServiceType Set DownsizeTime = '2-4 weeks' where Name = 'Vertical Clitoral Hood' And DownsizeTime is null", true);
            }
        }

        private void Postprocessv1160()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1160)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1160...");

                // For every location where a discount role exists also give them the cashier user role
                ZalnoRoRole cashierRole = ObjectSpace.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Cashier"));
                // Roles[...] inside the criteria is true when any role in the collection matches.
                // The filter therefore selects employees who hold "+ Discounts" but not "Cashier",
                // so no one receives Cashier twice. These role sets come from the v1070 step,
                // which runs earlier in the same pass.
                foreach (LocationEmployee le in ObjectSpace.GetObjects<LocationEmployee>(CriteriaOperator.Parse("Roles[Name= '+ Discounts'] And Not Roles[Name = 'Cashier']")))
                {
                    // The change is made to objects in ObjectSpace, not through SQL. It is stored
                    // only when that object space is committed, and nothing in this method commits
                    // it.
                    le.Roles.Add(cashierRole);
                }
            }
        }

        private void Postprocessv1070()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1070)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1070...");

                // Copies each non-built-in employee's built-in, non-default roles from the old
                // SecuritySystemRole link table to ZalnoRoRole objects, matching by role
                // name. Built-in accounts are left out.
                foreach (LocationEmployee le in ObjectSpace.GetObjects<LocationEmployee>(new BinaryOperator("Employee.IsBuiltInAccount", false)))
                {
                    string sql = "select r.Name from LocationEmployeeRoles ler " +
                        "inner join LocationEmployee le on ler.Employees = le.Oid " +
                        "inner join Employee e on e.Oid = le.Employee " +
                        "inner join SecuritySystemRole r on ler.Roles = r.Oid and r.IsBuiltInRole = 1 and r.IsDefaultRole = 0 " +
                        $"where le.Oid = '{le.Oid}'";
                    // The query returns one row for each matching old role of this employee. The
                    // v1197 step drops LocationEmployeeRoles later, so this read depends on
                    // running first.
                    SelectedData data = ExecuteQuery(sql, true);
                    // These checks make sure a first result set exists and has rows before any of
                    // them are indexed. An employee with no matching old roles adds nothing.
                    if (data != null && data.ResultSet.Length >= 1 && data?.ResultSet[0].Rows.Length > 0)
                    {
                        for (int i = 0; i < data?.ResultSet[0].Rows.Length; i++)
                        {
                            // Each row's Values array holds the selected columns in order, so
                            // element 0 is r.Name.
                            string roleName = ((object[])data.ResultSet[0].Rows[i].Values)[0].ToString();
                            ZalnoRoRole role = ObjectSpace.FindObject<ZalnoRoRole>(new BinaryOperator("Name", roleName));
                            // A role name with no ZalnoRoRole of the same name is skipped
                            // without notice.
                            if (role != null)
                            {
                                le.Roles.Add(role);
                            }
                        }
                    }
                }
            }
        }

        private void Postprocessv1040()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1040)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1040...");

                // update customers with default locations
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("update c");
                sql.AppendLine("set c.DefaultLocation = lc.Oid");
                sql.AppendLine("from customer c");
                sql.AppendLine("inner join LocationCustomer lc on lc.Customer = c.Oid");
                sql.AppendLine("where lc.Customer = c.Oid");
                // This keeps only the link created earliest for each customer. If two links share
                // that earliest CreatedOn, both match the join and the customer gets one of them.
                // MIN ignores null dates, which the v1025 step fills before this one runs.
                sql.AppendLine("and lc.CreatedOn = (select min(CreatedOn) from LocationCustomer where LocationCustomer.Customer = lc.Customer)");
                // The WHERE clause repeats the join condition. Customers with no LocationCustomer
                // row drop out of the inner join and keep their current DefaultLocation.
                ExecuteNonQueryCommand(sql.ToString(), true);
            }
        }

        private void Postprocessv1025()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1025)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v1025...");

                // This applies only to Person rows that are also employees; other people with no
                // last name stay null.
                ExecuteNonQueryCommand("update Person Set LastName = 'N/A' where LastName is null and Oid in (Select Oid from Employee)", true);
                // Missing CreatedOn values are set to the earliest existing date in the same
                // table. If every row is null, MIN yields null and the rows stay unchanged.
                ExecuteNonQueryCommand("update Person set CreatedOn = (select min(CreatedOn) from Person) where CreatedOn is null", true);
                ExecuteNonQueryCommand("update LocationCustomer set CreatedOn = (select min(CreatedOn) from LocationCustomer) where CreatedOn is null", true);
            }
        }

        private void Postprocessv947()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 947)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v947...");

                StringBuilder sql = new StringBuilder();
                // Each party gets its first address flattened into its own columns, with the
                // country name copied as text instead of a key. Each phone type is matched to its
                // own column by the phonetype string.
                sql.AppendLine("update p set");
                sql.AppendLine("p.street = a1.street,");
                sql.AppendLine("p.city = a1.city,");
                sql.AppendLine("p.stateprovince = a1.stateprovince,");
                sql.AppendLine("p.zippostal = a1.zippostal,");
                sql.AppendLine("p.country = c1.name,");
                sql.AppendLine("p.businessphonenumber = bp.number,");
                sql.AppendLine("p.mobilephonenumber = mp.number,");
                sql.AppendLine("p.faxphonenumber = fp.number,");
                sql.AppendLine("p.homephonenumber = hp.number,");
                sql.AppendLine("p.callbackphonenumber = cp.number,");
                sql.AppendLine("p.emergencyphonenumber = ep.number,");
                sql.AppendLine("p.business2phonenumber = bp2.number,");
                sql.AppendLine("p.businessfaxphonenumber = bf.number");
                sql.AppendLine("from party p");
                // The left joins keep parties that have no address or no phone of a given type;
                // the missing fields are set to null rather than the party being skipped.
                sql.AppendLine("left join [address] a1 on p.address1 = a1.oid");
                sql.AppendLine("left join [country] c1 on a1.country = c1.oid");
                sql.AppendLine("left join [phonenumber] bp on bp.party = p.oid and bp.phonetype = 'business'");
                sql.AppendLine("left join [phonenumber] bp2 on bp2.Party = p.oid and bp2.phonetype = 'business 2'");
                sql.AppendLine("left join [phonenumber] bf on bf.Party = p.oid and bf.phonetype = 'business fax'");
                sql.AppendLine("left join [phonenumber] mp on mp.party = p.oid and mp.phonetype = 'mobile'");
                sql.AppendLine("left join [phonenumber] hp on hp.party = p.oid and hp.phonetype = 'home'");
                sql.AppendLine("left join [phonenumber] fp on fp.party = p.oid and fp.phonetype = 'fax'");
                sql.AppendLine("left join [phonenumber] ep on ep.party = p.oid and ep.phonetype = 'emergency'");
                sql.AppendLine("left join [phonenumber] cp on cp.party = p.oid and cp.phonetype = 'callback'");
                ExecuteNonQueryCommand(sql.ToString(), true);

                // The copy above reads PhoneNumber, Address and Country, so it must finish before
                // any of them is dropped.
                DropTable("PhoneNumber", true);

                // For each address column, the index and the foreign key are removed before the
                // column itself.
                DropIndex("Party", "iAddress1_Party");
                DropConstraint("Party", "FK_Party_Address1");
                DropColumn("Party", "Address1");
                DropIndex("Party", "iAddress2_Party");
                DropConstraint("Party", "FK_Party_Address2");
                DropColumn("Party", "Address2");

                // Address is dropped before Country because Address rows refer to a country by
                // Oid, as the join above shows.
                DropTable("Address", true);
                DropTable("Country", true);
            }
        }
        
        private void Postprocessv940()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 940)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v940...");

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("update t");
                sql.AppendLine("set t.Priority = pt.Priority, t.HelpLink = pt.HelpLink, t.ViewID = pt.ViewID, t.TargetObjectTypeName = pt.TargetObjectTypeName, t.TargetObjectHandle = pt.TargetObjectHandle");
                sql.AppendLine("from task t");
                sql.AppendLine("inner join PrioritizedTask pt on t.Oid = pt.Oid");
                sql.AppendLine("where t.oid = pt.Oid");

                // PrioritizedTask rows share their Oid with the matching task row, and the join on
                // that Oid copies the five fields across. Tasks with no PrioritizedTask row are
                // left unchanged.
                ExecuteNonQueryCommand(sql.ToString(), true);

                DropTable("PrioritizedTask", true);
            }
        }

        private void Postprocessv881()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 881)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v881...");

                StringBuilder sql = new StringBuilder();
                sql.AppendLine("update p");
                sql.AppendLine("set p.firstname = pt.firstname, p.lastname = pt.lastname, p.middlename = pt.middlename, p.birthday = pt.birthday, p.email = pt.email");
                sql.AppendLine("from person p");
                sql.AppendLine("inner join persontemp pt on p.oid = pt.oid");
                sql.AppendLine("where p.oid = pt.oid");

                ExecuteNonQueryCommand(sql.ToString(), true);
                // PersonTemp is dropped only after the update has copied its name, birthday and
                // email values into person by matching Oid.
                DropTable("PersonTemp", true);
            }
        }

        private void Postprocessv878()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 878)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v878...");
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("update dhi set dhi.location = i.location");
                sql.AppendLine("from depositcredithistoryitem dhi");
                sql.AppendLine("inner join invoice i on dhi.customerinvoice = i.oid");
                // Only history items of type 2 are updated, and GCRecord is null on rows that XPO
                // has not marked deleted. In the v792 step, type 2 is the history type written
                // with CustomerInvoice set, so each such item takes the location of that invoice.
                sql.AppendLine("where dhi.historyitemtype = 2 and dhi.GCRecord is null");
                ExecuteNonQueryCommand(sql.ToString(), true);

                // Rename Location Payout Mode to DefaultServiceCashPayoutMode
                RenameColumn("Location", "DefaultCashPayoutMode", "DefaultServiceCashPayoutMode");
                // After the rename, the old values belong to the service setting. The deposit
                // setting is set to 0 for every location.
                ExecuteNonQueryCommand("UPDATE Location SET DefaultDepositCashPayoutMode = 0", true);
            }
        }

        private void Postprocessv874()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 874)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v874...");

                StringBuilder sql = new StringBuilder();
                // The payback amount is the negated product of the adjustment and the credit's
                // commission percent. For example, an adjustment of 200 with a percent value of
                // 0.1 gives 20, stored as -20.
                sql.AppendLine("update p set p.amount = (dchi.AdjustmentAmount * dc.DepositCommissionPercent) * -1");
                sql.AppendLine("from payout p");
                sql.AppendLine("inner join DepositCreditHistoryItemPayback pb on p.Oid = pb.Oid");
                sql.AppendLine("inner join Payout po on po.Oid = pb.Oid");
                sql.AppendLine("inner join DepositCreditHistoryItem dchi on dchi.oid = pb.DepositCreditHistoryItem");
                sql.AppendLine("inner join DepositCredit dc on dc.Oid = dchi.DepositCredit");
                sql.AppendLine("where p.oid = pb.Oid");

                ExecuteNonQueryCommand(sql.ToString(), true);
            }
        }

        private void Postprocessv848()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 848)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v848...");
                // Credits with a status other than 0 have no balance left; credits with status 0
                // keep the balance set in the v792 step.
                ExecuteNonQueryCommand("UPDATE DepositCredit SET AvailableBalance = 0 Where DepositCreditStatus <> 0", true);
            }
        }
        
        private void Postprocessv835()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 835)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v835...");

                // Convert old style deposit payments to new style deposit payments.
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Converting Deposit Payments...");
                // This looks up the XPObjectType Oid that the XPO session assigns to
                // DepositPayment. Writing it into Payment.ObjectType makes XPO load those rows as
                // DepositPayment.
                int oidObjectType = ((XPObjectSpace)ObjectSpace).Session.GetObjectType(((XPObjectSpace)ObjectSpace).Session.GetClassInfo<DepositPayment>()).Oid;
                // Each deposit credit with an old payment gets a DepositPayment row keyed by that
                // payment's Oid, so the new subclass row and the existing Payment row share their
                // key. Rows whose DepositCreditType is not 0 are left out.
                ExecuteNonQueryCommand("INSERT INTO DepositPayment (Oid, DepositCredit) SELECT OldPayment, Oid FROM DepositCredit WHERE OldPayment is not null and DepositCreditType = 0", true);
                ExecuteNonQueryCommand("UPDATE DepositCredit SET Payment = OldPayment WHERE OldPayment is not null and DepositCreditType = 0", true);
                // The subquery covers every DepositPayment row, including the rows just inserted,
                // so it must run after the INSERT.
                ExecuteNonQueryCommand($"UPDATE Payment SET ObjectType = {oidObjectType} WHERE Oid in (SELECT Oid FROM DepositPayment)", true);
                // Note the order matters, Old payment must be after the Deposit payment table update is done
                DropColumn("DepositCredit", "OldPayment");
            }
        }
        
        private void Postprocessv792()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 792)
            {
                // Convert old deposit/credit history to new style history
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v792...");

                // Convert old deposit/credit history to new style history
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Converting Deposit/Credit History...");

                // Convert deposits credits and use to new style history
                ExecuteNonQueryCommand("INSERT INTO DepositCreditHistoryItem (Oid, DepositCredit, [DateTime], HistoryItemType, AdjustmentAmount, CustomerInvoice) SELECT newid(), Oid, [DateTime], 0, Amount, null FROM DepositCredit", true);
                // Each credit gets a type 0 row for its original amount, and a used credit also
                // gets a type 2 row dated UsedOn with its invoice. For example, a credit of 50
                // used on an invoice ends with two history rows and a balance of 0, while an
                // unused one ends with one row and a balance of 50.
                ExecuteNonQueryCommand("INSERT INTO DepositCreditHistoryItem (Oid, DepositCredit, [DateTime], HistoryItemType, AdjustmentAmount, CustomerInvoice) SELECT newid(), Oid, [UsedOn], 2, Amount, CustomerInvoice FROM DepositCredit Where UsedOn is not null", true);

                // This must run while UsedOn still exists, because it decides between the full
                // Amount and 0.
                ExecuteNonQueryCommand("UPDATE DepositCredit SET AvailableBalance = case when UsedOn is null then Amount else 0 end", true);

                // Drop CustomerInvoice and UsedOn columns from DepositCredit table
                ExecuteNonQueryCommand("UPDATE DepositCredit SET CustomerInvoice = null", true);
                // Before the CustomerInvoice column is dropped, its values are cleared, then its
                // index and foreign key are removed. UsedOn has neither and is dropped directly.
                DropIndex("DepositCredit", "iCustomerInvoice_DepositCredit");
                DropConstraint("DepositCredit", "FK_DepositCredit_CustomerInvoice");
                DropColumn("DepositCredit", "CustomerInvoice");
                DropColumn("DepositCredit", "UsedOn");
            }
        }
        #endregion Private Methods
    }
}
