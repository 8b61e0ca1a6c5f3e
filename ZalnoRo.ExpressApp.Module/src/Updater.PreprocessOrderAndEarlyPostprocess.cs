/*
 * Runs versioned database conversions for the module updater. PreprocessVersion calls a fixed list
 * of revision-specific pre-processing steps in ascending revision order. Each step here runs only
 * on an existing database whose stored revision is below the step's number. The v765, v787 and
 * v791 post-processing steps move data out of old columns into separate payout and note objects in
 * three stages: they read the raw rows with SQL into an in-memory list, create objects in the
 * shared ObjectSpace from that list, and drop the old columns. The v580 step fills in defaults for
 * roles, employees, the cash payment type, service departments and template locations. Progress
 * and per-row failures are reported through UpdateStatus, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.Data.Helpers;
using DevExpress.Data.Linq.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Chart;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Kpi;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.ViewVariantsModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl.Xpo;
using DevExpress.XtraDashboard;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler;
using ZalnoRo.Cloud.Calendar;
using ZalnoRo.CreditCard;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Wasteland;

namespace ZalnoRo.ExpressApp.Module
{
    // For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.Updating.ModuleUpdater
    public partial class Updater : ModuleUpdater
    {
        /// <summary>
        /// Runs the revision-specific pre-processing steps in ascending revision order and brackets
        /// them with begin and end status messages. Each step checks the database revision itself.
        /// On a database at revision 1300, only the steps numbered above 1300 do any work, and on a
        /// new database none do. Keeping a new step in numeric position preserves the order in
        /// which a database that skips several revisions receives their changes.
        /// </summary>
        void PreprocessVersion()
        {
            // GetCurrentMethod().Name supplies the running method's name, here PreprocessVersion,
            // as the status title. Log lines therefore identify their step without a hardcoded
            // string, and the same pattern is used in every step below.
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Begin PreprocessVersion...");
            Preprocessv50();
            Preprocessv63();
            Preprocessv129();
            Preprocessv207();
            Preprocessv215();
            Preprocessv423();
            Preprocessv427();
            Preprocessv451();
            Preprocessv488();
            Preprocessv499();
            Preprocessv537();
            Preprocessv555();
            Preprocessv580();
            Preprocessv621();
            Preprocessv642();
            Preprocessv745();
            Preprocessv845();
            Preprocessv849();
            Preprocessv856();
            Preprocessv867();
            Preprocessv881();
            Preprocessv899();
            Preprocessv923();
            Preprocessv930();
            Preprocessv937();
            Preprocessv955();
            Preprocessv963();
            Preprocessv985();
            Preprocessv1002();
            Preprocessv1008();
            Preprocessv1025();
            Preprocessv1035();
            Preprocessv1038();
            Preprocessv1054();
            Preprocessv1070();
            Preprocessv1116();
            Preprocessv1125();
            Preprocessv1129();
            Preprocessv1139();
            Preprocessv1142();
            Preprocessv1155();
            Preprocessv1230();
            Preprocessv1257();
            Preprocessv1262();
            Preprocessv1269();
            Preprocessv1273();
            Preprocessv1283();
            Preprocessv1287();
            Preprocessv1291();
            Preprocessv1298();
            Preprocessv1314();
            Preprocessv1317();
            Preprocessv1323();
            Preprocessv1339();
            Preprocessv1347();
            Preprocessv1370();
            Preprocessv1385();
            Preprocessv1388();
            Preprocessv1391();
            Preprocessv1401();
            Preprocessv1403();
            Preprocessv1423();
            Preprocessv1427();
            Preprocessv1442();
            Preprocessv1444();
            Preprocessv1464();
            Preprocessv1482();

            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "End PreprocessVersion.");
        }
        void Preprocessv1482()
        {
            // Clears all stored model differences when an existing database is upgraded from a
            // revision before 1482. IsNewDatabase excludes fresh databases, which have no stored
            // differences to clear.
            if(!IsNewDatabase && CurrentDBVersion.Revision < 1482)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1482...");

                // Aspect rows are deleted before their parent ModelDifference rows because each
                // aspect row refers to a ModelDifference row. Deleting the parents first would
                // conflict with those references.
                ExecuteNonQueryCommand("DELETE FROM ModelDifferenceAspect", true);
                ExecuteNonQueryCommand("DELETE FROM ModelDifference", true);
            }
        }
        // DATABASE CONVERSIONS -----------------------------------------------
        void Postprocessv765()
        {
            // Moves employee payouts out of columns on Service and CustomerInvoiceItem into
            // ServicePayout and CustomerInvoiceItemPayout objects linked to PayoutPayment records,
            // then drops the old columns. The whole step runs only for existing databases below
            // revision 765.
            if(!IsNewDatabase && CurrentDBVersion.Revision < 765)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v765...");

                // Looks up the XPO object type id registered for PayoutPayment. Writing this id
                // into Payment.ObjectType is what lets the GetObjectByKey<PayoutPayment> calls
                // below load those payment rows as PayoutPayment instances.
                int typeid = ((XPObjectSpace)ObjectSpace).Session.GetObjectType(((XPObjectSpace)ObjectSpace).Session.GetClassInfo<PayoutPayment>()).Oid;
                // Retypes every payment that is referenced as a service payout, a service tip
                // payout or an item payout. A payment referenced by more than one of these is just
                // set to the same id again.
                ExecuteNonQueryCommand(string.Format("UPDATE Payment SET ObjectType = {0} WHERE Oid in (Select EmployeePayoutPayment From Service)", typeid), true);
                ExecuteNonQueryCommand(string.Format("UPDATE Payment SET ObjectType = {0} WHERE Oid in (Select EmployeeTipPayoutPayment From Service)", typeid), true);
                ExecuteNonQueryCommand(string.Format("UPDATE Payment SET ObjectType = {0} WHERE Oid in (Select EmployeePayoutPayment From CustomerInvoiceItem)", typeid), true);

                // XPO stores a derived class in its own table keyed by the parent Oid, so each
                // retyped payment also gets a PayoutPayment row here. This insert selects every
                // payment that carries the type id, so it has to follow all three retyping
                // updates.
                ExecuteNonQueryCommand(string.Format("INSERT INTO PayoutPayment SELECT Oid FROM Payment Where ObjectType = {0}", typeid), true);

                StringBuilder query = new StringBuilder();
                // Selects services with a positive payout that are linked to a payout payment or a
                // tip payment and are not marked deleted through GCRecord. For each one it reads
                // the payout and tip amounts together with the Oid and DateTime of each linked
                // payment; the left joins leave a date null when its payment column is null.
                query.AppendLine("select Service.Oid, EmployeePayout, EmployeePayoutPayment, payout.DateTime, Tip, EmployeeTipPayoutPayment, tipPayout.DateTime from [Service]");
                query.AppendLine("left join Payment payout on payout.Oid = Service.EmployeePayoutPayment");
                query.AppendLine("left join Payment tipPayout on tipPayout.Oid = Service.EmployeeTipPayoutPayment");
                query.AppendLine("where (EmployeePayoutPayment is not null or EmployeeTipPayoutPayment is not null) and service.GCRecord is null and EmployeePayout > 0");

                List<object[]> payoutData = new List<object[]>();

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Reading service payout info");

                // Rows are copied into payoutData before any object is created. A row that fails
                // to read is therefore logged and skipped without stopping the others or leaving a
                // half-built payout.
                var rd = ExecuteQuery(query.ToString(), true);
                if(rd != null && rd.ResultSet.Length > 0)
                {
                    for(int i = 0; i < rd.ResultSet[0].Rows.Length; i++)
                    {
                        try
                        {
                            // Column positions follow the select list: 0 service Oid, 1 payout, 2
                            // payout payment, 3 its date, 4 tip, 5 tip payment, 6 its date. Each
                            // as cast gives null when the value is DBNull or of another type.
                            var serviceOid = ((object[])rd.ResultSet[0].Rows[i].Values)[0] as Guid?;
                            var employeePayoutAmount = ((object[])rd.ResultSet[0].Rows[i].Values)[1] as decimal?;
                            var employeePayoutPaymentOid = ((object[])rd.ResultSet[0].Rows[i].Values)[2] as Guid?;
                            var employeePayoutPaymentDate = ((object[])rd.ResultSet[0].Rows[i].Values)[3] as DateTime?;
                            var employeeTipPayoutAmount = ((object[])rd.ResultSet[0].Rows[i].Values)[4] as decimal?;
                            var employeeTipPayoutPaymentOid = ((object[])rd.ResultSet[0].Rows[i].Values)[5] as Guid?;
                            var employeeTipPayoutPaymentDate = ((object[])rd.ResultSet[0].Rows[i].Values)[6] as DateTime?;

                            // A row is kept only if it has a service Oid and at least one payment
                            // Oid. A missing payment Oid or date is stored as Guid.Empty or
                            // DateTime.MinValue so the array holds no nulls, and the write loop
                            // reads Guid.Empty as no payment. The payout and tip are unwrapped
                            // with Value, so both must be non-null; otherwise the exception is
                            // logged by the catch below and the row is skipped.
                            if((employeePayoutPaymentOid.HasValue || employeeTipPayoutPaymentOid.HasValue) && serviceOid.HasValue)
                            {
                                payoutData.Add(new object[]
                                {
                                    serviceOid.Value,
                                    employeePayoutAmount.Value,
                                    employeePayoutPaymentOid.HasValue ? employeePayoutPaymentOid.Value : Guid.Empty,
                                    employeePayoutPaymentDate.HasValue ? employeePayoutPaymentDate.Value : DateTime.MinValue,
                                    employeeTipPayoutAmount.Value,
                                    employeeTipPayoutPaymentOid.HasValue ? employeeTipPayoutPaymentOid.Value : Guid.Empty,
                                    employeeTipPayoutPaymentDate.HasValue ? employeeTipPayoutPaymentDate.Value : DateTime.MinValue,
                                });
                            }
                        }
                        catch(Exception ex)
                        {
                            // Reports the failing row and continues with the next one, so a single
                            // unreadable row does not abort the revision step.
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Failed to read service payout info: " + ex.Message);
                        }
                    }
                }

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Recreating {payoutData.Count} service payout objects");

                // Builds payout objects from the collected rows. With a payout of 100 on payment P
                // and a tip of 20 also on P, one payout of 120 on P is created. If the tip is on a
                // different payment T, a payout of 100 on P and a second payout of 20 on T are
                // created. With no payout payment and a tip of 20 on T, a single payout of 20 on T
                // is created.
                foreach(object[] payout in payoutData)
                {
                    try
                    {
                        if(payout != null)
                        {
                            Guid serviceOid = (Guid)payout[0];
                            decimal amount = (decimal)payout[1];
                            Guid payment = (Guid)payout[2];
                            DateTime date = (DateTime)payout[3];

                            decimal tipAmount = (decimal)payout[4];
                            Guid tipPayment = (Guid)payout[5];
                            DateTime tipDate = (DateTime)payout[6];

                            // The payout is created before the branches. Every row kept by the
                            // read loop has at least one payment Oid, so one of the branches below
                            // normally sets its payment, date and amount. CreatedBy marks each
                            // converted record as written by the updater.
                            ServicePayout servicePayout = ObjectSpace.CreateObject<ServicePayout>();
                            servicePayout.Service = ObjectSpace.GetObjectByKey<Service>(serviceOid);
                            servicePayout.CreatedBy = "DBUpdater";

                            if(payment != Guid.Empty)
                            {
                                servicePayout.Payment = ObjectSpace.GetObjectByKey<PayoutPayment>(payment);
                                servicePayout.DateTime = date;
                                servicePayout.Amount = amount;

                                // When the tip was paid with the same payment as the payout, both
                                // amounts go into one payout. This avoids two records on the same
                                // payment.
                                if(tipPayment == payment)
                                {
                                    servicePayout.Amount += tipAmount;
                                }
                                else if(tipPayment != Guid.Empty && tipPayment != payment)
                                {
                                    // A tip paid through a separate payment becomes its own payout
                                    // on the same service, dated with the tip payment's date from
                                    // the query.
                                    ServicePayout tipPayout = ObjectSpace.CreateObject<ServicePayout>();
                                    tipPayout.DateTime = tipDate;
                                    tipPayout.Service = ObjectSpace.GetObjectByKey<Service>(serviceOid);
                                    tipPayout.Payment = ObjectSpace.GetObjectByKey<PayoutPayment>(tipPayment);
                                    tipPayout.CreatedBy = "DBUpdater";
                                    tipPayout.Amount = tipAmount;
                                }
                            }
                            else if(payment == Guid.Empty && tipPayment != Guid.Empty)
                            {
                                // Only a tip payment exists, so the single payout uses it and
                                // takes its date from the loaded payment object. If no
                                // PayoutPayment loads for that key, DateTime is left unset.
                                servicePayout.Payment = ObjectSpace.GetObjectByKey<PayoutPayment>(tipPayment);

                                if(servicePayout.Payment != null)
                                {
                                    servicePayout.DateTime = servicePayout.Payment.DateTime;
                                }

                                servicePayout.Amount = tipAmount;
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // A failure while building one payout is logged, and the loop moves on to
                        // the next collected row.
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Failed to write service payout info: " + ex.Message);
                    }
                }

                query.Clear();
                // Reads item payouts. The inner joins keep only items that have an InvoiceItem row
                // pointing at an existing Invoice row. The left join supplies the payout payment's
                // date, which is null when that payment row is missing.
                query.AppendLine("select CustomerInvoiceItem.Oid, EmployeePayout, EmployeePayoutPayment, payout.DateTime from [CustomerInvoiceItem]");
                query.AppendLine("inner join InvoiceItem on CustomerInvoiceItem.Oid = InvoiceItem.Oid");
                query.AppendLine("inner join Invoice on InvoiceItem.Invoice = Invoice.Oid");
                query.AppendLine("left join Payment payout on payout.Oid = CustomerInvoiceItem.EmployeePayoutPayment");
                query.AppendLine("where EmployeePayoutPayment is not null and EmployeePayout > 0");

                // A fresh list replaces the service rows, which were already turned into objects
                // above.
                payoutData = new List<object[]>();

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Reading item payout info");

                rd = ExecuteQuery(query.ToString(), true);
                if(rd != null && rd.ResultSet.Length > 0)
                {
                    for(int i = 0; i < rd.ResultSet[0].Rows.Length; i++)
                    {
                        try
                        {
                            // Columns are 0 item Oid, 1 payout amount, 2 payout payment Oid and 3
                            // its date. The payment Oid must be present for the row to be kept,
                            // and the amount is unwrapped with Value, so a null amount is logged
                            // and the row is skipped.
                            var itemOid = ((object[])rd.ResultSet[0].Rows[i].Values)[0] as Guid?;
                            var employeePayoutAmount = ((object[])rd.ResultSet[0].Rows[i].Values)[1] as decimal?;
                            var employeePayoutPaymentOid = ((object[])rd.ResultSet[0].Rows[i].Values)[2] as Guid?;
                            var employeePayoutPaymentDate = ((object[])rd.ResultSet[0].Rows[i].Values)[3] as DateTime?;

                            if(employeePayoutPaymentOid.HasValue && itemOid.HasValue)
                            {
                                payoutData.Add(new object[]
                                {
                                    itemOid.Value,
                                    employeePayoutAmount.Value,
                                    employeePayoutPaymentOid.HasValue ? employeePayoutPaymentOid.Value : Guid.Empty,
                                    employeePayoutPaymentDate.HasValue ? employeePayoutPaymentDate.Value : DateTime.MinValue,
                                });
                            }
                        }
                        catch(Exception ex)
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Failed read item payout info: " + ex.Message);
                        }
                    }
                }

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Recreating {payoutData.Count} item payout objects");

                // Each item row yields exactly one CustomerInvoiceItemPayout. Items have no tip
                // column, so there is no merging or splitting. A missing payment date arrives here
                // as DateTime.MinValue.
                foreach(object[] payout in payoutData)
                {
                    try
                    {
                        if(payout != null)
                        {
                            Guid itemOid = (Guid)payout[0];
                            decimal amount = (decimal)payout[1];
                            Guid payment = (Guid)payout[2];
                            DateTime date = (DateTime)payout[3];

                            CustomerInvoiceItemPayout itemPayout = ObjectSpace.CreateObject<CustomerInvoiceItemPayout>();
                            itemPayout.CustomerInvoiceItem = ObjectSpace.GetObjectByKey<CustomerInvoiceItem>(itemOid);
                            itemPayout.CreatedBy = "DBUpdater";
                            itemPayout.Payment = ObjectSpace.GetObjectByKey<PayoutPayment>(payment);
                            itemPayout.DateTime = date;
                            itemPayout.Amount = amount;
                        }
                    }
                    catch(Exception ex)
                    {
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Failed to write item payout info: " + ex.Message);
                    }
                }


                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Dropping payout columns from database");

                // Indexes and foreign key constraints on the payout columns are dropped before the
                // columns, because SQL Server refuses to drop a column that an index or constraint
                // still references. This comes after both read queries, which need these columns.
                DropIndex("Service", "iEmployeePayoutPayment_Service");
                DropIndex("Service", "iEmployeeTipPayoutPayment_Service");
                DropConstraint("Service", "FK_Service_EmployeePayoutPayment");
                DropConstraint("Service", "FK_Service_EmployeeTipPayoutPayment");
                DropColumn("Service", "EmployeePayoutPayment");
                // The subtotal, balance and paid-flag columns are dropped without being read. The
                // new payout objects carry only the amount, payment, date and service or item.
                DropColumn("Service", "EmployeePayoutSubtotal");
                DropColumn("Service", "EmployeePayoutBalance");
                DropColumn("Service", "PayoutPaidToEmployee");
                DropColumn("Service", "EmployeeTipPayoutPayment");
                DropColumn("Service", "TipPaidToEmployee");

                DropIndex("CustomerInvoiceItem", "iEmployeePayoutPayment_CustomerInvoiceItem");
                DropConstraint("CustomerInvoiceItem", "FK_CustomerInvoiceItem_EmployeePayoutPayment");
                DropColumn("CustomerInvoiceItem", "EmployeePayoutPayment");
                DropColumn("CustomerInvoiceItem", "EmployeePayoutSubtotal");
                DropColumn("CustomerInvoiceItem", "EmployeePayoutBalance");
                DropColumn("CustomerInvoiceItem", "PayoutPaidToEmployee");
            }
        }

        void Postprocessv580()
        {
            // Fills in defaults for existing databases below revision 580: role flags, a role for
            // each employee without one, the cash behavior type, service departments and template
            // locations.
            if(!IsNewDatabase && CurrentDBVersion.Revision < 580)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v580...");
                // IsDefaultRole convert
                foreach(ZalnoRoRole role in ObjectSpace.GetObjects<ZalnoRoRole>(CriteriaOperator.Parse("IsDefaultRole is null and Name <> 'Default'")))
                {
                    // Roles whose IsDefaultRole is still null become false. The criteria leaves
                    // out the role named Default, which this loop does not touch.
                    role.IsDefaultRole = false;
                    role.Save();
                }

                // Assign the default role to employees without roles
                foreach(LocationEmployee le in ObjectSpace.GetObjects<LocationEmployee>(CriteriaOperator.Parse("Roles[].Count() == 0")))
                {
                    // Employees with no roles receive the role named Default. If no such role
                    // exists, they are left without roles.
                    ZalnoRoRole defaultRole = ObjectSpace.FindObject<ZalnoRoRole>(new BinaryOperator("Name", "Default"));
                    if(defaultRole != null)
                    {
                        le.Roles.Add(defaultRole);
                    }
                }

                PaymentType cashPaymentType = ObjectSpace.FindObject<PaymentType>(new BinaryOperator("Name", "Cash"));
                if(cashPaymentType != null)
                {
                    // Only a payment type named exactly Cash gets the Cash behavior. Other payment
                    // types keep their behavior type.
                    cashPaymentType.BehaviorType = PaymentTypeBehaviorType.Cash;
                }

                foreach(ServiceType st in ObjectSpace.GetObjects<ServiceType>())
                {
                    // Contains is case-sensitive, so only names or category paths spelled Tattoo
                    // or Piercing match. A type that matches both gets the Tattoo department
                    // because that check comes first. Types that match neither keep their current
                    // department.
                    if(st.Name.Contains("Tattoo") || (st.Category != null && st.Category.FullPath.Contains("Tattoo")))
                    {
                        st.Department = UpdateServiceDepartmentByName("Tattoo");
                    }
                    else if (st.Name.Contains("Piercing") || (st.Category != null && st.Category.FullPath.Contains("Piercing")))
                    {
                        st.Department = UpdateServiceDepartmentByName("Piercing");
                    }
                }

                foreach (ServiceCategory sc in ObjectSpace.GetObjects<ServiceCategory>())
                {
                    // Categories get their default department by the same Tattoo-first,
                    // case-sensitive rule, applied to their full path.
                    if(sc.FullPath.Contains("Tattoo"))
                    {
                        sc.DefaultServiceDepartment = UpdateServiceDepartmentByName("Tattoo");
                    }
                    else if (sc.FullPath.Contains("Piercing"))
                    {
                        sc.DefaultServiceDepartment = UpdateServiceDepartmentByName("Piercing");
                    }
                }

                foreach(Template template in ObjectSpace.GetObjects<Template>())
                {
                    // Each template receives the locations that the NOT IN criteria on Oid
                    // returns, which are the locations not already in its Locations collection.
                    // After the loop, each template is linked to the locations found, without
                    // adding an existing link a second time.
                    foreach(Location location in ObjectSpace.GetObjects<Location>(new NotOperator(new InOperator("Oid", template.Locations))))
                    {
                        template.Locations.Add(location);
                    }
                }
            }
        }

        void Postprocessv787()
        {
            // Moves free-text notes from Service, Invoice and Person into separate note objects,
            // one per source row, each authored as DBUpdater. Each source column is dropped right
            // after its notes have been created.
            if(!IsNewDatabase && CurrentDBVersion.Revision < 787)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v787...");

                //Notes conversion
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Converting Service Notes...");
                List<object[]> notesList = new List<object[]>();
                // Service notes are dated with the service's StartOn, and a row whose Oid or
                // StartOn is null is not added. Empty strings pass the IS NOT NULL filter and
                // become notes with empty text.
                var rd = ExecuteQuery("SELECT Oid, StartOn, Notes FROM Service WHERE Notes IS NOT NULL", true);
                if(rd != null && rd.ResultSet.Length > 0)
                {
                    for(int i = 0; i < rd.ResultSet[0].Rows.Length; i++)
                    {
                        try
                        {
                            var oid = ((object[])rd.ResultSet[0].Rows[i].Values)[0] as Guid?;
                            var changedOn = ((object[])rd.ResultSet[0].Rows[i].Values)[1] as DateTime?;
                            var notes = ((object[])rd.ResultSet[0].Rows[i].Values)[2] as string;

                            if(oid.HasValue && changedOn.HasValue)
                            {
                                notesList.Add(new object[] { oid.Value, changedOn.Value, notes });
                            }
                        }
                        catch(Exception ex)
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to read service note: " + ex.Message);
                        }
                    }
                }

                // Notes are created from the collected list only after the read loop finishes. A
                // failing row only logs a message. Each note is attached by loading the Service
                // with the stored Oid.
                foreach(object[] note in notesList)
                {
                    try
                    {
                        if(note != null)
                        {
                            Guid oid = (Guid)note[0];
                            DateTime time = (DateTime)note[1];
                            string text = (string)note[2];

                            ServiceNote serviceNote = ObjectSpace.CreateObject<ServiceNote>();
                            serviceNote.Service = ObjectSpace.GetObjectByKey<Service>(oid);
                            serviceNote.DateTime = time;
                            serviceNote.Author = "DBUpdater";
                            serviceNote.Text = text;
                        }
                    }
                    catch(Exception ex)
                    {
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to write service note: " + ex.Message);
                    }
                }

                // The column is dropped after the notes were built from the in-memory list, which
                // no longer depends on it.
                DropColumn("Service", "Notes");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Converting Invoice Notes...");
                notesList = new List<object[]>();
                // Invoice notes take the invoice's DateTime as their date. Each note is linked by
                // loading a CustomerInvoice with the invoice's Oid.
                rd = ExecuteQuery("SELECT Oid, DateTime, Notes FROM Invoice WHERE Notes IS NOT NULL", true);
                if(rd != null && rd.ResultSet.Length > 0)
                {
                    for(int i = 0; i < rd.ResultSet[0].Rows.Length; i++)
                    {
                        try
                        {
                            var oid = ((object[])rd.ResultSet[0].Rows[i].Values)[0] as Guid?;
                            var invoiceDate = ((object[])rd.ResultSet[0].Rows[i].Values)[1] as DateTime?;
                            var notes = ((object[])rd.ResultSet[0].Rows[i].Values)[2] as string;

                            if(oid.HasValue && invoiceDate.HasValue)
                            {
                                notesList.Add(new object[] { oid.Value, invoiceDate.Value, notes });
                            }
                        }
                        catch(Exception ex)
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to read invoice note: " + ex.Message);
                        }
                    }
                }

                foreach(object[] note in notesList)
                {
                    try
                    {
                        if(note != null)
                        {
                            Guid oid = (Guid)note[0];
                            DateTime date = (DateTime)note[1];
                            string text = (string)note[2];

                            CustomerInvoiceNote invoiceNote = ObjectSpace.CreateObject<CustomerInvoiceNote>();
                            invoiceNote.CustomerInvoice = ObjectSpace.GetObjectByKey<CustomerInvoice>(oid);
                            invoiceNote.DateTime = date;
                            invoiceNote.Author = "DBUpdater";
                            invoiceNote.Text = text;
                        }
                    }
                    catch(Exception ex)
                    {
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to write invoice note: " + ex.Message);
                    }
                }

                DropColumn("Invoice", "Notes");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Converting Customer Notes...");
                notesList = new List<object[]>();
                // Customer notes are stored on Person but are copied to each LocationCustomer that
                // references the person, so a person linked at two locations gets two identical
                // notes. The date is the link's CreatedOn, or the server's current time from
                // getdate() when CreatedOn is null. Empty notes are excluded here.
                rd = ExecuteQuery("SELECT lc.Oid, case when lc.createdon is not null then lc.CreatedOn else getdate() end, p.Notes FROM Person p inner join LocationCustomer lc on lc.Customer = p.Oid WHERE Notes IS NOT NULL And Notes <> ''", true);
                if(rd != null && rd.ResultSet.Length > 0)
                {
                    for(int i = 0; i < rd.ResultSet[0].Rows.Length; i++)
                    {
                        try
                        {
                            var oid = ((object[])rd.ResultSet[0].Rows[i].Values)[0] as Guid?;
                            // invoiceDate here holds the value of the CASE expression, which is
                            // the link's creation date or the current server time.
                            var invoiceDate = ((object[])rd.ResultSet[0].Rows[i].Values)[1] as DateTime?;
                            var notes = ((object[])rd.ResultSet[0].Rows[i].Values)[2] as string;

                            if(oid.HasValue && invoiceDate.HasValue)
                            {
                                notesList.Add(new object[] { oid.Value, invoiceDate.Value, notes });
                            }
                        }
                        catch(Exception ex)
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to read customer note: " + ex.Message);
                        }
                    }
                }

                foreach(object[] note in notesList)
                {
                    try
                    {
                        if(note != null)
                        {
                            Guid oid = (Guid)note[0];
                            DateTime date = (DateTime)note[1];
                            string text = (string)note[2];

                            LocationCustomerNote invoiceNote = ObjectSpace.CreateObject<LocationCustomerNote>();
                            invoiceNote.LocationCustomer = ObjectSpace.GetObjectByKey<LocationCustomer>(oid);
                            invoiceNote.DateTime = date;
                            invoiceNote.Author = "DBUpdater";
                            invoiceNote.Text = text;
                        }
                    }
                    catch(Exception ex)
                    {
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to write customer note: " + ex.Message);
                    }
                }

                // Persons with notes but no LocationCustomer row were not read above, so no note
                // object was created for them before this column is dropped.
                DropColumn("Person", "Notes");
            }
        }
        void Postprocessv791()
        {
            // Moves notes from LocationVendor and WaitListItem into LocationVendorNote and
            // WaitListItemNote objects authored as DBUpdater, then drops each source column. It
            // follows the same read, create and drop stages as Postprocessv787.
            if (!IsNewDatabase && CurrentDBVersion.Revision < 791)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Post-processing v791...");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Converting Location Vendor Notes...");
                List<object[]> notesList = new List<object[]>();
                // These tables have no date to copy, so getdate() stamps each note with the
                // database server's current time when the update runs. Null and empty notes are
                // filtered out in SQL.
                var rd = ExecuteQuery("SELECT lv.Oid, getdate(), lv.Notes FROM LocationVendor lv WHERE Notes IS NOT NULL And Notes <> ''", true);
                if (rd != null && rd.ResultSet.Length > 0)
                {
                    for (int i = 0; i < rd.ResultSet[0].Rows.Length; i++)
                    {
                        try
                        {
                            var oid = ((object[])rd.ResultSet[0].Rows[i].Values)[0] as Guid?;
                            var changedOn = ((object[])rd.ResultSet[0].Rows[i].Values)[1] as DateTime?;
                            var notes = ((object[])rd.ResultSet[0].Rows[i].Values)[2] as string;

                            // getdate() does not return null, so this check in effect only
                            // requires a non-null Oid.
                            if (oid.HasValue && changedOn.HasValue)
                            {
                                notesList.Add(new object[] { oid.Value, changedOn.Value, notes });
                            }
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to read location vendor note: " + ex.Message);
                        }
                    }
                }

                foreach (object[] note in notesList)
                {
                    try
                    {
                        if (note != null)
                        {
                            Guid oid = (Guid)note[0];
                            DateTime time = (DateTime)note[1];
                            string text = (string)note[2];

                            // Each note is linked by loading the LocationVendor with the stored
                            // Oid. A failure while creating one note is logged, and the loop
                            // continues.
                            LocationVendorNote locationVendorNote = ObjectSpace.CreateObject<LocationVendorNote>();
                            locationVendorNote.LocationVendor = ObjectSpace.GetObjectByKey<LocationVendor>(oid);
                            locationVendorNote.DateTime = time;
                            locationVendorNote.Author = "DBUpdater";
                            locationVendorNote.Text = text;
                        }
                    }
                    catch (Exception ex)
                    {
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to write location vendor note: " + ex.Message);
                    }
                }

                // Dropped only after the vendor notes were created from the in-memory list.
                DropColumn("LocationVendor", "Notes");

                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Converting Wait List Item Notes...");
                notesList = new List<object[]>();
                // Wait list notes follow the same rule: the current server time is the date, and
                // empty and null notes are skipped.
                rd = ExecuteQuery("SELECT wli.Oid, getdate(), wli.Notes FROM WaitListItem wli WHERE Notes IS NOT NULL And Notes <> ''", true);
                if (rd != null && rd.ResultSet.Length > 0)
                {
                    for (int i = 0; i < rd.ResultSet[0].Rows.Length; i++)
                    {
                        try
                        {
                            var oid = ((object[])rd.ResultSet[0].Rows[i].Values)[0] as Guid?;
                            var changedOn = ((object[])rd.ResultSet[0].Rows[i].Values)[1] as DateTime?;
                            var notes = ((object[])rd.ResultSet[0].Rows[i].Values)[2] as string;

                            if (oid.HasValue && changedOn.HasValue)
                            {
                                notesList.Add(new object[] { oid.Value, changedOn.Value, notes });
                            }
                        }
                        catch (Exception ex)
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to read wait list item note: " + ex.Message);
                        }
                    }
                }

                foreach (object[] note in notesList)
                {
                    try
                    {
                        if (note != null)
                        {
                            Guid oid = (Guid)note[0];
                            DateTime time = (DateTime)note[1];
                            string text = (string)note[2];

                            WaitListItemNote waitListItemNote = ObjectSpace.CreateObject<WaitListItemNote>();
                            // Links the note by loading the WaitListItem with the stored Oid. The
                            // text is copied as read, with no trimming.
                            waitListItemNote.WaitListItem = ObjectSpace.GetObjectByKey<WaitListItem>(oid);
                            waitListItemNote.DateTime = time;
                            waitListItemNote.Author = "DBUpdater";
                            waitListItemNote.Text = text;
                        }
                    }
                    catch (Exception ex)
                    {
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "::Failed to write wait list item note: " + ex.Message);
                    }
                }

                // Dropped after the wait list notes were created from the in-memory list, which is
                // the last use of this column in the step.
                DropColumn("WaitListItem", "Notes");
            }
        }
    }
}
