/*
 * Applies one-time data migrations to an existing database, with one method for each target
 * revision. Each method first checks that the database is not new and that
 * CurrentDBVersion.Revision is below the number in its name. It then reports progress through
 * UpdateStatus and rewrites rows, mostly with raw SQL passed to ExecuteNonQueryCommand. A few
 * steps instead go through the inherited ObjectSpace or through helpers such as DeleteReport,
 * UpdateMedicalConditions, DropColumn, DropIndex, DropConstraint and DropTable. The revision test
 * is the only guard, so a database whose stored revision already meets or passes a method's number
 * skips that method entirely. The methods share no state of their own beyond the inherited
 * ObjectSpace and version information.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using SendGrid.Helpers.Mail;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Data.Utils;
using DevExpress.ExpressApp.Security;
using System.Security.Policy;
using DevExpress.Xpo.Exceptions;
using DevExpress.Persistent.AuditTrail;

namespace ZalnoRo.ExpressApp.Module {
    // For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/DevExpressExpressAppUpdatingModuleUpdatertopic.aspx
    public partial class Updater : ModuleUpdater {

        #region Preprocessors

        /// <summary>
        /// Renames a service type by exact name match. If no row carries the old name, nothing
        /// changes, and rows that already hold the new name are left as they are.
        /// </summary>
        private void Preprocessv1464() {
            // IsNewDatabase excludes freshly created databases. The revision test skips the step
            // once the stored revision is 1464 or higher. Every method below uses the same pattern
            // with its own number.
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1464) {
                // MethodBase.GetCurrentMethod().Name passes the method's own name as the status
                // title, so each progress message is labeled with the step that produced it.
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1464...");

                //Rename Dyode to Dydoe
                ExecuteNonQueryCommand("UPDATE ServiceType SET Name = 'Dydoe' where Name = 'Dyode'", true);
            }
        }

        /// <summary>
        /// Removes one custom text row by key and one persisted required-field rule by its Id. Both
        /// deletes are exact matches, so a repeated run affects zero rows.
        /// </summary>
        private void Preprocessv1444() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1444) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1444...");

                //Remove old SMS texts
                ExecuteNonQueryCommand("DELETE FROM CustomText WHERE KeyName = 'SERVICEQUEUE_PAGE_SMS_SUBJECT'", true);

                //Remove old required field rules
                ExecuteNonQueryCommand("DELETE FROM RuleRequiredFieldPersistent WHERE Id = 'BuiltIn_Customer.SmsGateway'", true);
            }
        }

        private void Preprocessv1442() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1442) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1442...");

                // Has no WHERE clause, so every Location gets DepositCreditCardTipPromptMode 0,
                // whatever value it held before.
                ExecuteNonQueryCommand("Update Location Set DepositCreditCardTipPromptMode = 0", true);
            }
        }

        /// <summary>
        /// Calls DeleteReport once for each of four report names. The calls are independent of one
        /// another, so their order does not matter.
        /// </summary>
        private void Preprocessv1427() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1427) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1427...");

                //Delete old/duplicate/non-imported builtin reports
                DeleteReport("Service Payout Detail");
                DeleteReport("Hypothetical Hourly Rate Comparison");
                DeleteReport("Payment Summary by Data Type");
                DeleteReport("Sales Returns Report");
            }
        }

        private void Preprocessv1423() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1423) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1423...");

                // The LIKE pattern has wildcards on both sides, so any report whose name contains
                // 'Employee Payout' anywhere is prefixed. A prefixed name still matches the
                // pattern, so only the revision gate keeps a second run from adding the prefix
                // again.
                ExecuteNonQueryCommand("UPDATE ReportData SET Name = '[DO NOT USE - See Commissions Report] ' + [Name] WHERE [Name] like '%Employee Payout%'", true);
            }
        }

        private void Preprocessv1403() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1403) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1403...");

                // Runs with no WHERE clause before the renames and the two helper calls, so those
                // steps see every existing condition already at type 1.
                ExecuteNonQueryCommand("Update MedicalCondition Set MedicalConditionType = 1", true);

                //Rename
                ExecuteNonQueryCommand("Update MedicalCondition Set Name = 'HIV/AIDS' Where Name = 'HIV'", true);
                // Both renames are exact matches. They finish before UpdateMedicalConditions is
                // called, so the helper sees the renamed rows.
                ExecuteNonQueryCommand("Update MedicalCondition Set Name = 'Prone to Scarring/Keloid' Where Name = 'Keloid'", true);

                //Update Med Condition records
                UpdateMedicalConditions(true);

                //Create/Update Gem Config records
                UpdateGemConfigurations(true);

            }
        }

        private void Preprocessv1401() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1401) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1401...");

                // Sets MidpointRoundingType to 0 on every Tax row, overwriting any existing value.
                ExecuteNonQueryCommand("Update Tax Set MidpointRoundingType = 0", true);
            }
        }

        private void Preprocessv1391() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1391) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1391...");

                // Translations are deleted first because they find their parent through the
                // CustomText Oid. Deleting the parent first would leave this subquery with nothing
                // to match and the translations orphaned. Because the subquery is compared with
                // '=', SQL Server raises an error if more than one CustomText row shares the key.
                ExecuteNonQueryCommand("Delete from CustomTextTranslation where CustomText = (Select Oid from CustomText where KeyName = 'SIGNATURE_PAD_MAILING_LIST_PROMPT')", true);
                ExecuteNonQueryCommand("Delete from CustomText where KeyName = 'SIGNATURE_PAD_MAILING_LIST_PROMPT'", true);
            }
        }

        private void Preprocessv1388() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1388) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1388...");

                // An exact match on Author, so templates with any other author value are
                // untouched.
                ExecuteNonQueryCommand("Update Template Set Author = 'RENSATIX' where Author = 'RENSATIX Development, Inc.'", true);
            }
        }

        private void Preprocessv1385() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1385) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1385...");

                // Sets CalculationType to 0 on every Tax row.
                ExecuteNonQueryCommand("Update Tax Set CalculationType = 0", true);
            }
        }

        private void Preprocessv1370() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1370) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1370...");

                // Sets CustomerInvoiceRefundOrder to 1 on every Location with no filter.
                ExecuteNonQueryCommand("Update Location Set CustomerInvoiceRefundOrder = 1", true);

            }
        }

        private void Preprocessv1347() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1347) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1347...");

                // Sets the mode on every DynamicCommission row. The two Location updates that
                // follow likewise switch the scheduler and service queue on for all locations.
                ExecuteNonQueryCommand("Update DynamicCommission Set DynamicCommissionMode = 1", true);

                ExecuteNonQueryCommand("Update Location Set EnableScheduler = 1", true);
                ExecuteNonQueryCommand("Update Location Set EnableServiceQueue = 1", true);

            }
        }

        private void Preprocessv1339() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1339) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1339...");

                // Aspect rows are deleted before the ModelDifference rows they belong to. Together
                // the two deletes clear every stored application-model difference.
                ExecuteNonQueryCommand("DELETE FROM ModelDifferenceAspect", true);
                ExecuteNonQueryCommand("DELETE FROM ModelDifference", true);

                // The pattern has only a trailing wildcard, so it removes reports whose names
                // start with 'Employee Payout'. This differs from the v1423 step, which matches
                // the phrase anywhere in the name.
                ExecuteNonQueryCommand("Delete from ReportData where Name like 'Employee Payout%'", true);
            }
        }

        /// <summary>
        /// Reshapes deposit-credit history and payouts in a fixed sequence. It fills Employee on
        /// history items, adds one summary history row per deactivated credit with a positive
        /// balance, and moves matching DepositCreditPayout rows onto new Payout rows linked through
        /// DepositCreditHistoryItemPayout. It then deletes the old rows, drops the scratch columns,
        /// and finally copies refund history. Each SQL step reads what the previous one wrote, so
        /// the order must not change.
        /// </summary>
        private void Preprocessv1323() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1323) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1323...");

                // Sets UpdateWeekToDate to 1 on every DynamicCommission row.
                ExecuteNonQueryCommand("Update DynamicCommission set UpdateWeekToDate = 1", true);

                ((XPObjectSpace)ObjectSpace).Session.CreateObjectTypeRecords(new[] { typeof(DepositCreditHistoryItemPayout) });

                //Legacy History Entries
                string sql = "update h set h.Employee = dc.Employee from depositcredithistoryitem h inner join depositcredit dc on h.depositcredit = dc.oid";

                // Copies each credit's Employee onto all of its history items, overwriting
                // whatever employee they carried before.
                ExecuteNonQueryCommand(sql, true);

                //Create forfeiture history entries for existing forfeited DCs (that have remaining balances/haven't been refunded already)
                string createForfeitHistoryEntries = "insert into DepositCreditHistoryItem (Oid, DepositCredit, Location, Employee, [DateTime], HistoryItemType, AdjustmentAmount, CommissionPercent, EmployeePayout) select newid(), dc.oid, dc.Location, dc.Employee, dc.DeactivatedOn, 3, sum(Iif(HistoryItemType = 2, Abs(AdjustmentAmount) * -1, Abs(AdjustmentAmount) * 1)), dc.ForfeitDepositCommissionPercent, sum(Iif(HistoryItemType = 2, Abs(AdjustmentAmount) * -1, Abs(AdjustmentAmount) * 1)) * dc.ForfeitDepositCommissionPercent from DepositCredit dc left join DepositCreditHistoryItem h on h.DepositCredit = dc.oid where dc.DepositCreditStatus = 1 and dc.DeactivatedOn is not null group by dc.oid, dc.Location, dc.DeactivatedOn, dc.Employee, dc.ForfeitDepositCommissionPercent having sum(Iif(HistoryItemType = 2, Abs(AdjustmentAmount) * -1, Abs(AdjustmentAmount) * 1)) > 0";

                // The balance sums each credit's history amounts, counting HistoryItemType 2 as
                // negative and every other type as positive, whatever sign was stored. Example:
                // amounts 50 and a type-2 entry of 20 give 50 - 20 = 30. That inserts one row with
                // type 3, AdjustmentAmount 30, and EmployeePayout equal to 30 times
                // ForfeitDepositCommissionPercent, dated at DeactivatedOn. A credit with no
                // history sums to NULL, and it fails the HAVING test just as a balance of 0 or
                // less does.
                ExecuteNonQueryCommand(createForfeitHistoryEntries, true);

                //Legacy payout Entries
                //Create a links to any Forfeited commission adjustments
                string alterTbl = "ALTER TABLE DepositCreditPayout ADD NewPayoutId uniqueidentifier ALTER TABLE DepositCreditPayout ADD ForfeitItem uniqueidentifier";

                // The two uniqueidentifier columns are scratch space. They pair each old payout
                // with its new Payout Oid and with the forfeiture entry it will link to, and they
                // are dropped again at the end.
                ExecuteNonQueryCommand(alterTbl, true);

                // Gives every deposit-credit payout with a positive amount, whose forfeiture entry
                // is not in DepositCreditHistoryItemPayback, a fresh Guid and the
                // Oid of its credit's forfeiture entry (type 3). The later steps find these rows
                // by NewPayoutId being not null.
                string linkForfeitedPayouts = "update dp set dp.NewPayoutId = newid(), ForfeitItem = fi.Oid from depositcreditpayout dp inner join payout p on dp.oid = p.oid inner join DepositCredit dc on dp.DepositCredit = dc.Oid inner join DepositCreditHistoryItem fi on fi.DepositCredit = dc.Oid and fi.HistoryItemType = 3 and p.Amount > 0 where fi.Oid not in (select DepositCreditHistoryItem from DepositCreditHistoryItemPayback)";

                // The Guid is generated once here, so the Payout insert and the link insert that
                // follow both read the same NewPayoutId and agree on the new key.
                ExecuteNonQueryCommand(linkForfeitedPayouts, true);

                //Create "forfeited" Payouts
                string createForfeitedPayouts = "insert into Payout (Oid, Location, Employee, DateTime, Payment, Amount, CreatedBy, ObjectType) select dp.NewPayoutId, p.[Location], p.Employee, p.DateTime, p.Payment, p.Amount, p.CreatedBy, ot.OID from DepositCreditHistoryItem fi inner join DepositCredit dc on fi.DepositCredit = dc.Oid inner join DepositCreditPayout dp on dp.DepositCredit = dc.Oid inner join Payout p on p.Oid = dp.Oid left join XPObjectType ot on ot.TypeName = 'ZalnoRo.ExpressApp.Module.Entities.DepositCreditHistoryItemPayout' where fi.HistoryItemType = 3 and fi.Oid not in (select DepositCreditHistoryItem from DepositCreditHistoryItemPayback) group by dp.newpayoutid,fi.Oid,  dc.oid, p.Amount, p.Employee, p.[Location],  ot.Oid, p.DateTime, p.Payment, p.CreatedBy having p.Amount > 0";
                
                // The left join on XPObjectType finds the type record that CreateObjectTypeRecords
                // registered above for DepositCreditHistoryItemPayout; without that record,
                // ObjectType would be inserted as NULL. The new Payout copies the location,
                // employee, time, payment, amount and creator of the old one, and the GROUP BY
                // folds identical join rows together.
                ExecuteNonQueryCommand(createForfeitedPayouts, true);

                //Create links between new payouts and forfeited DC Hist Items
                string linkPayouts = "insert into DepositCreditHistoryItemPayout (Oid, DepositCreditHistoryItem) select dp.NewPayoutId, dp.ForfeitItem from DepositCreditPayout dp inner join payout p on dp.oid = p.oid and p.Amount > 0 where dp.ForfeitItem is not null and dp.NewPayoutId is not null order by dp.ForfeitItem";
                
                // The link row takes NewPayoutId as its Oid, so it shares its key with the new
                // Payout row. This mirrors how DepositCreditPayout rows share their Oid with
                // Payout rows in the joins above.
                ExecuteNonQueryCommand(linkPayouts, true);

                //Delete the old "temp" DCPayouts
                string removeTempPayouts = "update Payout set GCRecord = 99999 where Oid in (Select Oid from DepositCreditPayout where NewPayoutId is not null) delete from DepositCreditPayout where NewPayoutId is not null delete from Payout where GCRecord = 99999";
                // Three statements run in one batch. First, the Payout rows behind the flagged
                // DepositCreditPayout rows are marked with GCRecord 99999. Next, the
                // DepositCreditPayout rows are deleted. Finally, every Payout with that mark is
                // deleted. Marking comes first because once the DepositCreditPayout rows are gone,
                // nothing identifies their Payout rows. Any Payout that already carried GCRecord
                // 99999 is removed as well.
                ExecuteNonQueryCommand(removeTempPayouts, true);

                //Remove the added columns
                string removeAdded = "ALTER TABLE DepositCreditPayout DROP COLUMN NewPayoutId ALTER TABLE DepositCreditPayout DROP COLUMN ForfeitItem";
                // The columns are dropped only after the deletes above, because those deletes
                // still filter on NewPayoutId.
                ExecuteNonQueryCommand(removeAdded, true);

                //Create refund history
                string createRefundHistory = "insert into DepositCreditHistoryItem (Oid, DepositCredit, Employee, [DateTime], HistoryItemType, AdjustmentAmount) select newid(), dr.DepositCredit, dc.Employee, r.DateTime, 5, r.RefundAmount from DepositCreditReturnRefundHistoryItem dr inner join ReturnRefundHistoryItem r on dr.Oid = r.Oid inner join DepositCredit dc on dr.DepositCredit = dc.Oid";
                // Inserts one HistoryItemType 5 row for each refund record linked to a deposit
                // credit. It takes the employee from the credit and the date and amount from
                // ReturnRefundHistoryItem, and it leaves Location unset, unlike the forfeiture
                // rows.
                ExecuteNonQueryCommand(createRefundHistory, true);
            }
        }

        private void Preprocessv1317() {
            // Deletes one report by exact name; nothing else is touched.
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1317) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1317...");

                //Delete report
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Sales Tax Collected'", true);
            }
        }

        private void Preprocessv1314() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1314) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1314...");

                //Delete report
                ExecuteNonQueryCommand("Delete from ReportData where Name like 'Sales Report%'", true);
                // The preceding statement removes every report whose name starts with 'Sales
                // Report'. This statement and the four after it match exact names only.
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Deposits and Credits by Employee'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Deposits and Credits Used'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Employee Schedule'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Gift Cards Purchased'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Gift Card Promotions Detail'", true);
            }
        }

        /// <summary>
        /// Public, unlike most steps, but gated the same way. It deletes five reports by exact
        /// name.
        /// </summary>
        public void Preprocessv1298() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1298) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1298...");

                //Delete report
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Barcodes for Avery 5160, 8160'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Barcodes for Avery 5167, 8167'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Customer Mailing Labels for Avery 5160, 8160'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Inventory Item Sales History'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Customer Email List'", true);
            }
        }

        public void Preprocessv1291() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1291) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1291...");

                //Update tip presets for existing records
                ExecuteNonQueryCommand("Update Location Set CreditCardTipPreset1 = 0.18, CreditCardTipPreset2 = 0.20, CreditCardTipPreset3 = 0.25", true);
            }
        }

        private void Preprocessv1287() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1287) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1287...");

                //Fill Tip Data
                string fillTipAmounts = "update p set p.tip = pd.gratuity from payment p inner join creditcardpaymentdetail pd on pd.payment = p.oid where p.oid = pd.payment";

                // Only payments that have a creditcardpaymentdetail row are joined, so other
                // payments keep their Tip. The tip must be filled before the next statement
                // subtracts it.
                ExecuteNonQueryCommand(fillTipAmounts, true);

                //Remove tip amounts from payment amounts
                string removeTipFromPaymentAmounts = "update p set p.Amount = (p.Amount - p.Tip) from payment p inner join creditcardpaymentdetail pd on pd.payment = p.oid where p.oid = pd.payment";

                // Uses the Tip just copied. Example: Amount 118 with gratuity 18 becomes Tip 18
                // and Amount 100, and the next statement then sets TotalAmount to 100 + 18 +
                // Surcharge. If Tip or Surcharge is NULL, that SQL sum is NULL as well.
                ExecuteNonQueryCommand(removeTipFromPaymentAmounts, true);

                //Populate TotalAmounts
                ExecuteNonQueryCommand("update payment set totalamount = (amount + tip + surcharge)", true);

                // Changes only NULL flags; payments already marked voided or not voided keep their
                // value.
                ExecuteNonQueryCommand("update payment set isvoided = 0 where isvoided is null", true);

                //Delete incorrect LocationInventoryItemHistory records
                ExecuteNonQueryCommand("delete from InventoryItemHistory where ObjectType in (Select Oid From XPObjectType where TypeName = 'ZalnoRo.ExpressApp.Module.Entities.EmployeeInventoryItemHistory')", true);

                //Delete existing reports so they can be replaced
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Payment Detail'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Payment Summary'", true);
                // Exact-name report deletions. Like the two before and two after, each removes
                // only a report with that precise name.
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Purchase Order'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Purchase Order by Vendor'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name = 'Time Clock Detail'", true);
            }
        }

        public void Preprocessv1283() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1283) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1283...");

                // Copies each payment's TotalAmount into Amount on every cardconnectpaymentdetail
                // row joined to it, overwriting the detail's own value.
                ExecuteNonQueryCommand("update ccpd set ccpd.Amount = p.TotalAmount from cardconnectpaymentdetail ccpd inner join payment p on ccpd.Payment = p.oid", true);
            }
        }

        private void Preprocessv1273() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1273) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1273...");

                //Remove unused
                var role = base.ObjectSpace.FindObject<ZalnoRoRole>(new BinaryOperator(nameof(ZalnoRoRole.Name), "Credit Card Manager"));

                // FindObject returns null when no role has that name, and the step then only
                // updates Location. IsBuiltInRole is cleared before Delete is called on the role.
                if (role != null) {
                    role.IsBuiltInRole = false;
                    role.Delete();
                }

                // Sets CreditCardShowTipGuidelines to 1 on every Location.
                ExecuteNonQueryCommand("Update Location Set CreditCardShowTipGuidelines = 1", true);
            }
        }

        /// <summary>
        /// Removes four reports through DeleteReport, one call per name.
        /// </summary>
        private void Preprocessv1269() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1269) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1269...");

                //Delete old non-functional, non-translated reports
                DeleteReport("Customer Source Summary");
                DeleteReport("Top Service Types");
                DeleteReport("Customers by Region");
                DeleteReport("Services by Day Of Week");
            }
        }

        private void Preprocessv1262() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1262) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1262...");

                //Remove legacy credit card reports
                ExecuteNonQueryCommand("Delete from ReportData where Name like 'Credit Card Signature Authorization%'", true);
                // Like the statements around it, this uses a trailing wildcard, so any report
                // whose name begins with the given text is deleted.
                ExecuteNonQueryCommand("Delete from ReportData where Name like 'Batch Report%'", true);
                ExecuteNonQueryCommand("Delete from ReportData where Name like 'Batch Settlement%'", true);
            }
        }

        private void Preprocessv1257() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1257) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1257...");

                // Only the payment type named exactly 'Check' gets BehaviorType 4.
                ExecuteNonQueryCommand("Update PaymentType Set BehaviorType = 4 Where Name = 'Check'", true);
            }
        }

        /// <summary>
        /// The first update has no WHERE clause, so afterward Tip and Surcharge are 0 and
        /// TotalAmount equals Amount on every payment row. Every Location is then set to
        /// CreditCardTipPromptMode 1.
        /// </summary>
        private void Preprocessv1230() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1230) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1230...");

                //Remove tip/surcharge from any unpaid invoices & compose total amounts (need to run this before updating tip/surcharge field type)
                ExecuteNonQueryCommand("update payment set tip = 0, surcharge = 0, totalamount = amount", true);

                //Update Tip prompt mode to not create conflicts with previously configured locations
                ExecuteNonQueryCommand("Update Location Set CreditCardTipPromptMode = 1", true);
            }
        }

        private void Preprocessv1155() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1155) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1155...");

                // Renames a security role by exact name; roles with any other name are untouched.
                ExecuteNonQueryCommand("Update PermissionPolicyRole set Name = '+ Discounts' where Name = 'Cashier Manager'", true);
            }
        }

        private void Preprocessv1142() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1142) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1142...");

                // Fills a form only where it is still null and the aftercare form is the named
                // aftercare template, so services with a form already chosen keep it. The names
                // are the ones Preprocessv1125 renames templates to. If no template matches, the
                // subquery yields NULL and the column stays NULL.
                ExecuteNonQueryCommand("update LocationServiceType set ConsentForm = (select Oid from template where[name] = 'Consent Form for Piercing (RENSATIX)') where ConsentForm is null and AftercareForm = (Select Oid from Template where[Name] = 'Aftercare Instructions for Piercing (RENSATIX)')", true);
                ExecuteNonQueryCommand("update LocationServiceType set GuardianConsentForm = (select Oid from template where[name] = 'Consent Form for Piercing Minors (RENSATIX)') where GuardianConsentForm is null and AftercareForm = (Select Oid from Template where[Name] = 'Aftercare Instructions for Piercing (RENSATIX)')", true);
            }
        }

        /// <summary>
        /// Marks every Location active, with no filter.
        /// </summary>
        private void Preprocessv1139() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1139) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1139...");

                //Update locations with is active status.
                ExecuteNonQueryCommand("Update Location Set IsActive = 1", true);
            }
        }

        private void Preprocessv1129() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1129) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1129...");

                //Remove history items that are not related to any cashier.
                string sql = "delete from inventoryitemhistory where oid in (select ih.Oid from inventoryitemhistory ih left join LocationInventoryItemHistory lh on ih.Oid = lh.oid left join EmployeeInventoryItemHistory eh on ih.Oid = eh.Oid where eh.oid is null and lh.oid is null)";

                // The two left joins find InventoryItemHistory rows with no matching row in either
                // subtype table. Example: an Oid present only in InventoryItemHistory leaves both
                // eh.oid and lh.oid NULL, so that row is deleted.
                ExecuteNonQueryCommand(sql, true);
            }
        }

        /// <summary>
        /// Renames eleven templates by exact old name. A template already carrying its new name is
        /// not matched, and a repeated run changes nothing.
        /// </summary>
        private void Preprocessv1125() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1125) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1125...");

                //Update template names
                ExecuteNonQueryCommand("Update Template Set Name = 'Appointment Confirmation Email (RENSATIX)' Where Name = 'Email Appointment Confirmation (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Appointment Confirmation Text Message (RENSATIX)' Where Name = 'Text Message Appointment Confirmation (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Aftercare Instructions for Piercing (RENSATIX)' Where Name = 'Body Piercing Aftercare Instructions (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Consent Form for Piercing Minors (RENSATIX)' Where Name = 'Body Piercing Consent Form for Minors (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Consent Form for Piercing (RENSATIX)' Where Name = 'Body Piercing Consent Form (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Appointment Reminder Email (RENSATIX)' Where Name = 'Email Appointment Reminder (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Aftercare Instructions for Tattoo (RENSATIX)' Where Name = 'Tattoo Aftercare Instructions (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Consent Form for Tattoo (RENSATIX)' Where Name = 'Tattoo Consent Form (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Appointment Reminder Text Message (RENSATIX)' Where Name = 'Text Message Appointment Reminder (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Aftercare Instructions Email Body (RENSATIX)' Where Name = 'Aftercare Instructions Email (RENSATIX)'", true);
                ExecuteNonQueryCommand("Update Template Set Name = 'Consent Form Customer Copy Email Body (RENSATIX)' Where Name = 'Consent Form Customer Copy Email (RENSATIX)'", true);
            }
        }

        private void Preprocessv1116() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1116) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1116...");

                // Sets SendSmsEmailFollowUp to 1 on every LocationServiceType.
                ExecuteNonQueryCommand("Update LocationServiceType Set SendSmsEmailFollowUp = 1", true);
            }
        }

        private void Preprocessv1070() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1070) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1070...");

                //Service Type Families
                ExecuteNonQueryCommand("Update ServiceType Set ServiceTypeFamily = 0", true);
                // All services first get family 0, then those flagged IsPiercing get family 1,
                // before the object loop refines them. IsPiercing is read here because the column
                // is dropped later in this method.
                ExecuteNonQueryCommand("Update ServiceType Set ServiceTypeFamily = 1 where IsPiercing = 1", true);

                //Try to detect piercing types, piercing category and update those to piercing family
                foreach (ServiceType service in base.ObjectSpace.GetObjects<ServiceType>()) {
                    //Update:
                    //Details: Name contains Piercing, Category contains Piercing, Department contains Piercing (name: Edit)
                    //Details: Is Piercing marked (or old categories)
                    if (service.Name.Contains("Piercing") ||
                        service.Category?.FullPath.Contains("Piercing") == true ||
                        service.Department?.Name.Contains("Piercing") == true) {
                        // Category and Department may be null; the '?.' operator with '== true'
                        // treats a missing one as no match. Name is read directly.
                        service.ServiceTypeFamily = ServiceTypeFamily.Piercing;
                    }

                    //if Name Contains Tattoo, go back to tattoo
                    if (service.Name.Contains("Tattoo") ||
                        service.Category?.FullPath.Contains("Tattoo") == true ||
                        service.Department?.Name.Contains("Tattoo") == true) {
                        // The Tattoo test runs after the Piercing test, so a service matching both
                        // ends up Tattoo. A service matching neither keeps the family it was
                        // loaded with.
                        service.ServiceTypeFamily = ServiceTypeFamily.Tattoo;
                    }

                    // Save is called on every service, whether or not its family changed.
                    service.Save();
                }

                //Drop old field
                DropColumn("ServiceType", "IsPiercing");

                //Set invoice paid datetime = invoice datetime if PaymentStatus = Paid (2) or Refunded (3)
                ExecuteNonQueryCommand("Update Invoice Set PaidDateTime = [DateTime] Where PaymentStatus >= 2", true);

                //Remove built in template confusion and remove duplicate signature capture built in templates so that deletion works correctly.
                ExecuteNonQueryCommand("Update Template Set Name = REPLACE([Name], 'by RENSATIX Development', '(RENSATIX)') where IsBuiltInTemplate = 1", true);


                // Points consent forms that use a 'Signature Capture' template at the matching
                // plain template. The names rely on the suffix produced by the REPLACE above, so
                // that statement must run first. This must also finish before the capture
                // templates are deleted below, so no service is left referencing a removed
                // template.
                ExecuteNonQueryCommand("Update LocationServiceType Set ConsentForm = (Select Oid From Template where Name = 'Tattoo Consent Form (RENSATIX)' And IsBuiltInTemplate = 1) where ConsentForm = (Select Oid from Template Where Name = 'Tattoo Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);
                ExecuteNonQueryCommand("Update LocationServiceType Set GuardianConsentForm = (Select Oid From Template where Name = 'Tattoo Consent Form (RENSATIX)' And IsBuiltInTemplate = 1) where GuardianConsentForm = (Select Oid from Template Where Name = 'Tattoo Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);

                ExecuteNonQueryCommand("Update LocationServiceType Set ConsentForm = (Select Oid From Template where Name = 'Body Piercing Consent Form (RENSATIX)' And IsBuiltInTemplate = 1) where ConsentForm = (Select Oid from Template Where Name = 'Body Piercing Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);
                ExecuteNonQueryCommand("Update LocationServiceType Set GuardianConsentForm = (Select Oid From Template where Name = 'Body Piercing Consent Form (RENSATIX)' And IsBuiltInTemplate = 1) where GuardianConsentForm = (Select Oid from Template Where Name = 'Body Piercing Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);

                // The same repointing for the minors piercing pair, covering both ConsentForm and
                // GuardianConsentForm.
                ExecuteNonQueryCommand("Update LocationServiceType Set ConsentForm = (Select Oid From Template where Name = 'Body Piercing Consent Form for Minors (RENSATIX)' And IsBuiltInTemplate = 1) where ConsentForm = (Select Oid from Template Where Name = 'Body Piercing Consent Form for Minors Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);
                ExecuteNonQueryCommand("Update LocationServiceType Set GuardianConsentForm = (Select Oid From Template where Name = 'Body Piercing Consent Form for Minors (RENSATIX)' And IsBuiltInTemplate = 1) where GuardianConsentForm = (Select Oid from Template Where Name = 'Body Piercing Consent Form for Minors Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);

                //Delete unused
                ExecuteNonQueryCommand("Delete from LocationTemplate where Templates = (Select Oid from Template Where Name = 'Signature Pad Display Text (RENSATIX)' And IsBuiltInTemplate = 1)", true);
                // LocationTemplate links are removed before the Template rows they name, so no
                // location is left pointing at a deleted template.
                ExecuteNonQueryCommand("Delete from LocationTemplate where Templates = (Select Oid from Template Where Name = 'Tattoo Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);
                ExecuteNonQueryCommand("Delete from LocationTemplate where Templates = (Select Oid from Template Where Name = 'Body Piercing Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);
                ExecuteNonQueryCommand("Delete from LocationTemplate where Templates = (Select Oid from Template Where Name = 'Body Piercing Consent Form for Minors Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1)", true);

                // The IsBuiltInTemplate filter limits the deletes to built-in templates; user
                // templates with the same names remain.
                ExecuteNonQueryCommand("Delete from Template where Name = 'Signature Pad Display Text (RENSATIX)' And IsBuiltInTemplate = 1", true);
                ExecuteNonQueryCommand("Delete from Template where Name = 'Tattoo Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1", true);
                ExecuteNonQueryCommand("Delete from Template where Name = 'Body Piercing Consent Form Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1", true);
                ExecuteNonQueryCommand("Delete from Template where Name = 'Body Piercing Consent Form for Minors Signature Capture (RENSATIX)' And IsBuiltInTemplate = 1", true);

                //Update Emailer settings and connection info
                string moveEmailerSettings = "update w set w.DisplayName = s.DisplayName, w.Host = s.Host, w.Port = s.Port, w.UseAuthentication = s.UseAuthentication, w.UserName = s.UserName, w.StoredPassword = s.StoredPassword, w.EnableSsl = s.EnableSsl, w.Email = s.Email from WorkflowOptions w inner join SmtpServer s on w.SmtpServer = s.Oid";

                // The inner join updates only WorkflowOptions rows whose SmtpServer matches a
                // server, copying its connection fields and stored password across.
                ExecuteNonQueryCommand(moveEmailerSettings, true);

                //Remove all legacy connection settings
                DropIndex("WorkflowOptions", "iSmtpServer_WorkflowOptions");
                DropConstraint("WorkflowOptions", "FK_WorkflowOptions_SmtpServer");
                // The index and foreign key on SmtpServer are dropped first, then the column, and
                // last the SmtpServer table, because each earlier object depends on the next.
                DropColumn("WorkflowOptions", "SmtpServer");
                DropTable("SmtpServer", true);

                //Startup SMS for updated records only
                ExecuteNonQueryCommand("Update SmsGateway set IsVisible = 1", true);
            }
        }

        private void Preprocessv1054() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1054) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1054...");
                // Rows that reference EmployeeInventoryItem are deleted before the items
                // themselves, so no history or service link is left pointing at a removed item.
                // Only items of employees with IsBuiltInAccount = 1 are affected.
                ExecuteNonQueryCommand("Delete from EmployeeInventoryItemHistory where EmployeeInventoryItem in (Select Oid from EmployeeInventoryItem where Employee in (Select Oid from Employee where IsBuiltInAccount = 1))", true);
                ExecuteNonQueryCommand("Delete from EmployeeServiceTypeInventoryItem where EmployeeInventoryItem in (Select Oid from EmployeeInventoryItem where Employee in (Select Oid from Employee where IsBuiltInAccount = 1))", true);
                ExecuteNonQueryCommand("Delete from EmployeeInventoryItem where Employee in (Select Oid from Employee where IsBuiltInAccount = 1)", true);
            }
        }

        private void Preprocessv1038() {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1038) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1038...");

                //Set Customer Invoice Item Remove On Hand setting to preserve old behavior.
                ExecuteNonQueryCommand("Update Location Set CustomerInvoiceItemRemoveOnHandMode = 0", true);
            }
        }

        #endregion

    }
}
