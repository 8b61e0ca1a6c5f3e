/*
 * Upgrades the stored data of an existing database, one step per schema revision. Each method is
 * gated on the database not being new and on its stored revision being below the number in the
 * method's name, so a database runs only the steps it has not yet passed. Most steps send raw SQL
 * through ExecuteNonQueryCommand. Some also edit persistent objects through the shared
 * ObjectSpace, or rename and delete reports, drop columns or rewrite stored type names. Apart from
 * the one commit loop in Preprocessv427, none of these methods commits the ObjectSpace edits it
 * makes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using DevExpress.Xpo;
using DevExpress.Xpo.DB;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Layout;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.Xpo;

using DevExpress.XtraScheduler.iCalendar.Components;

using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Entities;


namespace ZalnoRo.ExpressApp.Module
{
    public partial class Updater : ModuleUpdater
    {
        void Preprocessv1035()
        {
            // A brand-new database skips this, as does one whose revision is already 1035 or
            // higher. Every step below uses the same guard with its own threshold.
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1035)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1035...");

                // These statements have no WHERE clause, so each one overwrites every row of its
                // table. Only deposit credits in status 2 move to status 3; all other statuses are
                // left alone.
                ExecuteNonQueryCommand("Update ServiceReturnRefundHistoryItem Set TipOnly = 0", true);
                ExecuteNonQueryCommand("Update DepositCredit Set DepositCreditStatus = 3 where DepositCreditStatus = 2", true);
                ExecuteNonQueryCommand("Update ReturnRefundHistoryItem set ReturnRefundHistoryItemType = 0", true);
                // Every history item is first reset to type 0. Then only the rows whose Oid also
                // appears in DepositCreditReturnRefundHistoryItem become type 1 and get
                // RefundAmount copied from RefundSubtotal. The reset must run first, or the
                // subtype rows would be set to 1 and then overwritten back to 0.
                ExecuteNonQueryCommand("Update ReturnRefundHistoryItem set ReturnRefundHistoryItemType = 1, RefundAmount = RefundSubtotal where Oid in (Select Oid from DepositCreditReturnRefundHistoryItem)", true);
            }
        }

        void Preprocessv1025()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1025)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1025...");

                // These flags are switched on for every location, and Imported is cleared for
                // every customer, whatever their earlier values.
                ExecuteNonQueryCommand("Update Location Set EnableSignatureCaptureAutoClose = 1", true);
                ExecuteNonQueryCommand("Update Location Set EnableTippingGuidelinesOnCreditCardReceipt = 1", true);

                ExecuteNonQueryCommand("Update Customer Set Imported = 0", true);
            }
        }

        void Preprocessv1008()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1008)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1008...");

                // BehaviorType is reset to 0 and then set from the three flags in turn. A row with
                // more than one flag set ends with the value of the last matching statement: gift
                // card (3) beats credit card (2), which beats cash (1).
                ExecuteNonQueryCommand("Update PaymentType Set BehaviorType = 0", true);
                ExecuteNonQueryCommand("Update PaymentType Set BehaviorType = 1 Where IsCash = 1", true);
                ExecuteNonQueryCommand("Update PaymentType Set BehaviorType = 2 Where IsCreditCard = 1", true);
                ExecuteNonQueryCommand("Update PaymentType Set BehaviorType = 3 Where IsGiftCard = 1", true);

                // The flag columns are dropped only after BehaviorType has been derived from them.
                // Moving these drops above the updates would make those statements fail, because
                // the columns would no longer exist.
                DropColumn("PaymentType", "IsCash");
                DropColumn("PaymentType", "IsCreditCard");
                DropColumn("PaymentType", "IsGiftCard");
            }
        }

        void Preprocessv1002()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 1002)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v1002...");

                // Clears Persistent on every wait-list item.
                ExecuteNonQueryCommand("UPDATE WaitListItem SET Persistent = 0", true);
            }
        }

        void Preprocessv985()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 985)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v985...");

                // Label and Status are reset to 0 on every appointment.
                ExecuteNonQueryCommand("UPDATE Appointment SET Label = 0", true);
                ExecuteNonQueryCommand("UPDATE Appointment SET Status = 0", true);
            }
        }

        void Preprocessv963()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 963)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v963...");

                // Link rows in LocationTemplate are deleted before the templates they point to.
                // The subqueries find those templates by Name, so if the templates went first the
                // subqueries would match nothing and the links would remain. The LIKE patterns
                // match the phrase anywhere in the name.
                ExecuteNonQueryCommand("Delete from LocationTemplate where Templates in (Select Oid from Template where Name like '%Signature Pad Display Text%')", true);
                ExecuteNonQueryCommand("Delete from LocationTemplate where Templates in (Select Oid from Template where Name like '%Signature Capture Affirmation Form%')", true);

                ExecuteNonQueryCommand("Delete from Template where Name like '%Signature Capture Affirmation Form%'", true);
                ExecuteNonQueryCommand("Delete from Template where Name like '%Signature Pad Display Text%'", true);
            }
        }

        void Preprocessv955()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 955)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v955...");

                // Clears photo only on party rows whose Oid also exists in the Location table.
                // Other parties keep their photos.
                ExecuteNonQueryCommand("update p set photo = null from party p inner join [location] l on l.oid = p.oid", true);
            }
        }

        void Preprocessv937()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 937)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v937...");

                // Marks every location active.
                ExecuteNonQueryCommand("Update [Location] Set IsActive = 1", true);
            }
        }

        void Preprocessv930()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 930)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v930...");

                // Copies each row's UseCalendar into UseCloudCalendar and turns customer info off
                // for every row.
                ExecuteNonQueryCommand("Update LocationEmployee Set UseCloudCalendar = UseCalendar", true);
                ExecuteNonQueryCommand("Update LocationEmployee Set CloudCalendarIncludeCustomerInfo = 0", true);
            }
        }

        void Preprocessv923()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 923)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v923...");

                // Removes system messages whose Category begins with "Google".
                ExecuteNonQueryCommand("Delete From SystemMessage where Category like 'Google%'", true);
            }
        }

        void Preprocessv899()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 899)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v899...");

                // Turns on drag-and-drop confirmation for every location.
                ExecuteNonQueryCommand("Update Location Set ConfirmDragDropAppointment = 1", true);
            }
        }

        void Preprocessv881()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 881)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v881...");

                // Each call passes the old full type name, the new full type name and the module
                // assembly name, for the two entity classes listed.
                UpdateXPObjectType("ZalnoRo.ExpressApp.Module.Entities.PrioritizedTask", "ZalnoRo.ExpressApp.Module.Entities.ZalnoRoTask", "ZalnoRo.ExpressApp.Module");
                UpdateXPObjectType("ZalnoRo.ExpressApp.Module.Entities.PersonDetail", "ZalnoRo.ExpressApp.Module.Entities.ZalnoRoPerson", "ZalnoRo.ExpressApp.Module");
            }
        }

        void Preprocessv867()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 867)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v867...");

                // Each call passes the old report name first and the new one second. Both the 57
                // mm and the 80 mm names lose the space before "mm", and the 57 mm reports become
                // 58mm.
                RenameReport("Deposit Credit Receipt for Epson TM-T88V 57 mm", "Deposit Credit Receipt for Epson TM-T88V 58mm");
                RenameReport("Deposit Credit Receipt for Epson TM-T88V 80 mm", "Deposit Credit Receipt for Epson TM-T88V 80mm");

                RenameReport("Location Header Subreport for Epson TM-T88V 57 mm", "Location Header Subreport for Epson TM-T88V 58mm");
                RenameReport("Location Header Subreport for Epson TM-T88V 80 mm", "Location Header Subreport for Epson TM-T88V 80mm");

                RenameReport("Invoice Receipt for Epson TM-T88V 57 mm", "Invoice Receipt for Epson TM-T88V 58mm");
                RenameReport("Invoice Receipt for Epson TM-T88V 80 mm", "Invoice Receipt for Epson TM-T88V 80mm");

                // Resets the credit-card authorization prompt mode for every location.
                ExecuteNonQueryCommand("Update Location Set CreditCardAuthorizationPrinterPromptMode = 0", true);
            }
        }

        void Preprocessv856()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 856)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v856...");

                // Update AdjustmentAmount for Credit
                ExecuteNonQueryCommand("UPDATE DepositCreditHistoryItem SET AdjustmentAmount = ABS(AdjustmentAmount)", true);

                // Builds one batch that recomputes each deposit credit's AvailableBalance from its
                // history. It relies on the preceding ABS update: once every AdjustmentAmount is
                // positive, the sign comes only from HistoryItemType. After the batch, a separate
                // statement zeroes the balance of every credit whose status is not 0.
                StringBuilder sb = new StringBuilder();

                sb.AppendLine(";with cte as (");
                // A history item of type 0 adds its amount and any other type subtracts it. For
                // example, a type 0 item of 100 and a type 1 item of 30 give a balance of 70.
                sb.AppendLine("select DepositCredit oid, sum(case when HistoryItemType = 0 then AdjustmentAmount else AdjustmentAmount * -1 end) calculatedBalance");
                sb.AppendLine("from DepositCreditHistoryItem");
                // Rows with a GCRecord value are left out of the sum. GCRecord is the XPO
                // deferred-deletion marker, so only rows that have not been deleted are counted.
                sb.AppendLine("where GCRecord is null");
                sb.AppendLine("group by DepositCredit)");
                // Because of the inner join, a deposit credit with no history rows is not in the
                // cte and keeps its current AvailableBalance.
                sb.AppendLine("update d set d.AvailableBalance = cte.CalculatedBalance");
                sb.AppendLine("from DepositCredit d inner join cte on d.Oid = cte.oid");
                sb.AppendLine("where d.Oid = cte.Oid");

                ExecuteNonQueryCommand(sb.ToString(), true);

                // Finalize all processed items
                ExecuteNonQueryCommand("update DepositCredit set AvailableBalance = 0 where DepositCreditStatus <> 0", true);
            }
        }

        void Preprocessv849()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 849)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v849...");

                // Deletes every stored user setting. The aspect rows are removed before the
                // settings rows.
                ExecuteNonQueryCommand("DELETE FROM XPUserSettingsAspect", true);
                ExecuteNonQueryCommand("DELETE FROM XPUserSettings", true);
            }
        }

        void Preprocessv845()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 845)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v845...");

                // Automatic ordering is turned off only for items that have no primary vendor.
                // Items that have one keep their current setting.
                ExecuteNonQueryCommand("Update LocationInventoryItem Set UseAutomaticOrdering = 0 Where PrimaryVendor is null", true);
                ExecuteNonQueryCommand("Update EmployeeInventoryItem Set UseAutomaticOrdering = 0 Where PrimaryVendor is null", true);
            }
        }

        void Preprocessv745()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 745)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v745...");

                // Deletes audit entries for any property whose name begins with CreditCardTrack.
                ExecuteNonQueryCommand("DELETE FROM AuditDataItemPersistent where PropertyName like 'CreditCardTrack%'", true);

                // These statements replace NULLs in boolean columns with a default and reset
                // several amounts and modes. Rows that already hold a non-NULL value are kept,
                // except where a statement has no WHERE clause.
                ExecuteNonQueryCommand("UPDATE Customer SET IsDefaultCustomer = 0 WHERE IsDefaultCustomer is null", true);
                ExecuteNonQueryCommand("UPDATE CustomerInvoiceItem SET OnHandChanged = 1 WHERE OnHandChanged is null", true);
                ExecuteNonQueryCommand("UPDATE InvoicePayment SET RefundedAmount = 0", true);
                ExecuteNonQueryCommand("UPDATE Invoice SET RefundedAmount = 0", true);
                ExecuteNonQueryCommand("UPDATE PaymentType SET PaymentTypeRefundType = 0", true);
                ExecuteNonQueryCommand("UPDATE PaymentType SET IsCash = 0 WHERE IsCash is null", true);
                ExecuteNonQueryCommand("UPDATE PaymentType SET IsCreditCard = 0 WHERE IsCreditCard is null", true);
                ExecuteNonQueryCommand("UPDATE PaymentType SET IsGiftCard = 0 WHERE IsGiftCard is null", true);
                ExecuteNonQueryCommand("UPDATE PaymentType SET OpenCashDrawer = 0 WHERE OpenCashDrawer is null", true);
                // A follow-up period that is missing or 0 becomes 14 days. Any other value stays.
                ExecuteNonQueryCommand("UPDATE LocationServiceType SET FollowUpDays = 14 WHERE FollowUpDays is null or FollowUpDays = 0", true);
                // Each code is lowered by one, running in ascending order (1→0, then 2→1, then
                // 3→2). In this order a row that has just moved is never matched again. For
                // example, a row at 2 becomes 1 in the second statement and is not touched by the
                // third.
                ExecuteNonQueryCommand("UPDATE Service SET CustomerDiscountPayoutAdjustmentType = 0 WHERE CustomerDiscountPayoutAdjustmentType = 1", true);
                ExecuteNonQueryCommand("UPDATE Service SET CustomerDiscountPayoutAdjustmentType = 1 WHERE CustomerDiscountPayoutAdjustmentType = 2", true);
                ExecuteNonQueryCommand("UPDATE Service SET CustomerDiscountPayoutAdjustmentType = 2 WHERE CustomerDiscountPayoutAdjustmentType = 3", true);
                ExecuteNonQueryCommand("UPDATE CustomerInvoiceItem SET CustomerDiscountPayoutAdjustmentType = 0 WHERE CustomerDiscountPayoutAdjustmentType = 1", true);
                ExecuteNonQueryCommand("UPDATE CustomerInvoiceItem SET CustomerDiscountPayoutAdjustmentType = 1 WHERE CustomerDiscountPayoutAdjustmentType = 2", true);
                ExecuteNonQueryCommand("UPDATE CustomerInvoiceItem SET CustomerDiscountPayoutAdjustmentType = 2 WHERE CustomerDiscountPayoutAdjustmentType = 3", true);
                // A discount tier that starts at quantity 1 is moved to start at 2. Tiers starting
                // elsewhere keep their start.
                ExecuteNonQueryCommand("UPDATE BulkDiscountTier SET StartQuantity = 2 WHERE StartQuantity = 1", true);
                ExecuteNonQueryCommand("UPDATE ServiceTypeBulkDiscountTier SET StartQuantity = 2 WHERE StartQuantity = 1", true);
                ExecuteNonQueryCommand("UPDATE GiftCard SET IsErased = 0", true);
                ExecuteNonQueryCommand("UPDATE Location SET DefaultServiceCashPayoutMode = 0", true);
                // First day of week 7 is mapped to 0. The scheduler value is then copied from the
                // already-corrected FirstDayOfWeek, so these two lines must stay in this order.
                ExecuteNonQueryCommand("UPDATE Location Set FirstDayOfWeek = 0 WHERE FirstDayOfWeek = 7", true);
                ExecuteNonQueryCommand("UPDATE Location Set SchedulerFirstDayOfWeek = FirstDayOfWeek", true);
                ExecuteNonQueryCommand("UPDATE Location Set ServiceNumberDateTimeFormat = 'yyyyMMdd'", true);
                // Codes are raised from the top down: 3→5 runs before 2→3. If the order were
                // reversed, a row moved from 2 to 3 would then be moved on to 5.
                ExecuteNonQueryCommand("UPDATE Appointment SET AppointmentServiceStatus = 5 WHERE AppointmentServiceStatus = 3", true);
                ExecuteNonQueryCommand("UPDATE Appointment SET AppointmentServiceStatus = 3 WHERE AppointmentServiceStatus = 2", true);
                // Code 2 serves as a parking value. The 0 rows are moved to 2 so that the 1→0 step
                // does not catch them, and then 2 becomes 1. The net effect is that 0 becomes 1
                // and 1 becomes 0, and a row that already held 2 also ends at 1.
                ExecuteNonQueryCommand("UPDATE PiercingInventoryItem SET PiercingInventoryItemType = 2 WHERE PiercingInventoryItemType = 0", true);
                ExecuteNonQueryCommand("UPDATE PiercingInventoryItem SET PiercingInventoryItemType = 0 WHERE PiercingInventoryItemType = 1", true);
                ExecuteNonQueryCommand("UPDATE PiercingInventoryItem SET PiercingInventoryItemType = 1 WHERE PiercingInventoryItemType = 2", true);
                // Statuses 1 and 2 both collapse to 0, then 4 becomes 1 and 5 becomes 2. The
                // 0-targets run first, so the rows renumbered to 1 and 2 are not folded into 0.
                // Status 3 is not changed here.
                ExecuteNonQueryCommand("UPDATE DepositCredit SET DepositCreditStatus = 0 WHERE DepositCreditStatus = 1", true);
                ExecuteNonQueryCommand("UPDATE DepositCredit SET DepositCreditStatus = 0 WHERE DepositCreditStatus = 2", true);
                ExecuteNonQueryCommand("UPDATE DepositCredit SET DepositCreditStatus = 1 WHERE DepositCreditStatus = 4", true);
                ExecuteNonQueryCommand("UPDATE DepositCredit SET DepositCreditStatus = 2 WHERE DepositCreditStatus = 5", true);
                ExecuteNonQueryCommand("UPDATE LocationEmployee SET IsGuest = 0", true);
                ExecuteNonQueryCommand("UPDATE GiftCard SET IsPromotional = 0", true);
                // Corrects only the misspelled department name and leaves other departments alone.
                ExecuteNonQueryCommand("UPDATE ServiceDepartment Set Name = 'Permanent Cosmetics' where Name = 'Permenent Cosmetics'", true);

                // Any service type whose name, category full path or department name contains
                // "Piercing" is assigned the Piercing family. The match is case-sensitive, and a
                // null Category or Department is skipped instead of dereferenced.
                foreach (ServiceType serviceType in ObjectSpace.GetObjects<ServiceType>())
                {
                    if (serviceType.Name.Contains("Piercing") || (serviceType.Category != null && serviceType.Category.FullPath.Contains("Piercing")) || (serviceType.Department != null && serviceType.Department.Name.Contains("Piercing")))
                    {
                        serviceType.ServiceTypeFamily = ServiceTypeFamily.Piercing;
                    }
                }

                foreach (Location location in ObjectSpace.GetObjects<Location>())
                {
                    // The service count is read once when the loop starts. For example, a location
                    // with 12 services causes 12 calls, and one with none causes no call.
                    for (int i = 0, serviceCount = ObjectSpace.GetObjectsCount(typeof(Service), new BinaryOperator("Location.Oid", location.Oid)); i < serviceCount; i++)
                    {
                        // GetNextSiteValue runs against the session's data layer under the
                        // "serviceNumber" key for this location, and its return value is
                        // discarded.
                        Location.GetNextSiteValue(((XPObjectSpace)ObjectSpace).Session.DataLayer, "serviceNumber", location);
                    }

                    // These object edits stay pending in ObjectSpace and are not committed in this
                    // method.
                    location.IsActive = true;
                    location.ShowDisplayPicturesOnScheduler = true;
                }

                foreach (LocationEmployee locationEmployee in ObjectSpace.GetObjects<LocationEmployee>())
                {
                    // A location employee with no linked Employee keeps its current IsActive.
                    // Otherwise IsActive is copied from the employee.
                    if (locationEmployee.Employee != null)
                    {
                        locationEmployee.IsActive = locationEmployee.Employee.IsActive;
                    }
                }

                // Each call passes a report name to DeleteReport, removing this fixed list of
                // built-in reports.
                DeleteReport("Daily Income Detail");
                DeleteReport("Daily Income Summary");
                DeleteReport("Revenue by Source");
                DeleteReport("Location Vendor Purchase Order");
                DeleteReport("Customer Mailing Labels - Avery 5160");
                DeleteReport("Customer Mailing Labels - Avery 8160");
                DeleteReport("Barcodes - Avery 5160");
                DeleteReport("Barcodes - Avery 5167");
                DeleteReport("Barcodes - Avery 8160");
                DeleteReport("Barcodes - Avery 8167");
                DeleteReport("Daily Register Report");
                DeleteReport("Daily Service Payout");
                DeleteReport("Employee Inventory Items to Reorder");
                DeleteReport("Invoice Receipt for 2 inch or 50 mm");
                DeleteReport("Invoice Receipt for 3 inch or 76 mm");
                DeleteReport("Invoice Receipt for 3.5 inch or 90 mm");
                DeleteReport("Invoice Receipt for 4 inch or 102 mm");
                DeleteReport("Location Header Subreport for 2 inch or 50 mm");
                DeleteReport("Location Header Subreport for 3 inch or 76 mm");
                DeleteReport("Location Header Subreport for 3.5 inch or 90 mm");
                DeleteReport("Location Header Subreport for 4 inch or 102 mm");
                DeleteReport("Location Inventory Items to Reorder");
            }
        }

        void Preprocessv642()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 642)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v642...");

                // Only NULL flags become 0. Rows that are already flagged keep their values.
                ExecuteNonQueryCommand("UPDATE Employee SET IsBuiltInAccount = 0 WHERE IsBuiltInAccount is null", true);
                ExecuteNonQueryCommand("UPDATE PaymentType SET IsBuiltInPaymentType = 0 WHERE IsBuiltInPaymentType is null", true);
                ExecuteNonQueryCommand("UPDATE Template SET IsBuiltInTemplate = 0 WHERE IsBuiltInTemplate is null", true);
            }
        }

        void Preprocessv621()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 621)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v621...");

                // Codes are raised in descending order (2→3, 1→2, 0→1), so each row moves exactly
                // once. For example, a row at 1 becomes 2 after the 2→3 step has already run, so
                // it is not raised again.
                ExecuteNonQueryCommand("UPDATE Appointment SET AppointmentServiceProgress = 3 WHERE AppointmentServiceProgress = 2", true);
                ExecuteNonQueryCommand("UPDATE Appointment SET AppointmentServiceProgress = 2 WHERE AppointmentServiceProgress = 1", true);
                ExecuteNonQueryCommand("UPDATE Appointment SET AppointmentServiceProgress = 1 WHERE AppointmentServiceProgress = 0", true);
            }
        }

        void Preprocessv580()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 580)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v580...");

                foreach (Location location in ObjectSpace.GetObjects<Location>())
                {
                    // Both first-day values come from the culture of the process running the
                    // update, not from any stored setting. The fixed defaults below are applied to
                    // every location.
                    location.FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    location.SchedulerFirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

                    location.ActivateGiftCardOnInvoicePaid = true;
                    location.AutoRedeemPointsThreshold = 5;
                    location.PointConversionRate = 5;
                    location.DefaultPointsType = PointsType.Subtotal;
                    location.DefaultGiftCardPointApplicationType = GiftCardPointApplicationType.Purchaser;
                    location.AftercarePrinterPromptMode = PrinterPromptMode.Prompt;
                    location.DepositCreditPrinterPromptMode = PrinterPromptMode.Prompt;
                    location.CustomerInvoiceReceiptPrinterPromptMode = PrinterPromptMode.Prompt;
                    location.IsActive = true;
                    location.EnableScheduler = true;
                    location.EnableServiceQueue = true;
                }

                // Looks up the payment type by exact Name. If no type is named "Gift Card",
                // nothing is changed.
                PaymentType giftCardPaymentType = ObjectSpace.FindObject<PaymentType>(new BinaryOperator("Name", "Gift Card"));

                if (giftCardPaymentType != null)
                {
                    giftCardPaymentType.BehaviorType = PaymentTypeBehaviorType.GiftCard;
                    giftCardPaymentType.AcceptedAsPayment = true;
                }

                // Sets the password policy columns for every employee, and PasswordLastChangedOn
                // is set to the database server's current time.
                ExecuteNonQueryCommand("UPDATE Employee set RequireScheduledPasswordChange = 0, PasswordExpirationDays = 30, PasswordLastChangedOn = CURRENT_TIMESTAMP", true);
                ExecuteNonQueryCommand("UPDATE LocationInventoryItem SET PointsType = 1", true);
                ExecuteNonQueryCommand("UPDATE LocationServiceType SET PointsType = 1", true);
                // Clears Parent on any category that lists itself as its own parent.
                ExecuteNonQueryCommand("UPDATE HCategory SET [Parent] = Null where [Parent] = [Oid]", true);
            }
        }

        void Preprocessv555()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 555)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v555...");

                // Sets the consent-form file-name mode and both date formats for every location.
                ExecuteNonQueryCommand("Update Location Set ConsentFormFileNameGenerationMode = 0, ConsentFormFileNameDateTimeFormat = 'yyyyMMdd', ConsentFormAutoExportPathDateTimeFormat = 'yyyyMMdd'", true);
            }
        }

        void Preprocessv537()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 537)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v537...");

                // Sets DiscountType to 1 on every service-type bulk discount tier.
                ExecuteNonQueryCommand("Update ServiceTypeBulkDiscountTier Set DiscountType = 1", true);
            }
        }

        void Preprocessv499()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 499)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v499...");

                ExecuteNonQueryCommand("Update Location Set DisplayWarningWhenCompletingUnpaidService = 1", true);
            }
        }

        void Preprocessv488()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 488)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v488...");

                // Sets QuantityPerUnit to 1 on every inventory item.
                ExecuteNonQueryCommand("UPDATE InventoryItem SET QuantityPerUnit = 1", true);
            }
        }

        void Preprocessv451()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 451)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v451...");

                // Only a payment type named exactly "Cash" gets OpenCashDrawer set; other types
                // keep their current value.
                ExecuteNonQueryCommand("Update PaymentType Set OpenCashDrawer = 1 Where Name = 'Cash'", true);
            }
        }

        void Preprocessv427()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 427)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v427...");

                // Each item's employee payout is recomputed and committed one at a time. If a
                // later item fails, the items before it stay saved. Each commit also saves any
                // other pending changes in ObjectSpace.
                foreach (CustomerInvoiceItem customerInvoiceItem in ObjectSpace.GetObjects<CustomerInvoiceItem>())
                {
                    customerInvoiceItem.UpdateEmployeePayout();
                    ObjectSpace.CommitChanges();
                }
            }
        }

        void Preprocessv423()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 423)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v423...");

                DeleteReport("Customers by City and State");
                // Renames the template whose name has the hyphenated "E-mail" spelling to the
                // "Email" spelling.
                ExecuteNonQueryCommand("Update Template Set Name = 'Email Appointment Reminder by RENSATIX Development' Where Name = 'E-mail Appointment Reminder by RENSATIX Development'", true);
            }
        }

        void Preprocessv215()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 215)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v215...");

                // Only a style with the exact misspelled name is renamed. If none exists, nothing
                // happens.
                Style style = ObjectSpace.FindObject<Style>(new BinaryOperator("Name", "Miscelaneous"));

                if (style != null)
                {
                    style.Name = "Miscellaneous";
                }
            }
        }

        void Preprocessv207()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 207)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v207...");

                // Sets Quantity to 1 on every service.
                ExecuteNonQueryCommand("UPDATE Service SET Quantity = 1", true);

                IList<Location> locations = ObjectSpace.GetObjects<Location>();

                // Barcode prefixes are numbered "1", "2", "3" and so on, in the order in which
                // GetObjects returns the locations.
                int locationCount = 1;

                foreach (Location location in locations)
                {
                    location.BarcodePrefix = locationCount.ToString();
                    locationCount++;

                    location.UseDepositSuggestions = true;
                    location.RequireEmployeeSignatureCaptureOnConsentForms = true;
                    location.ShowAdditionalOffHoursElements = true;
                    location.ReuseBarcodes = true;

                    // Calls GetNextSiteValue under the "locationInventoryItemBarcodeNumber" key
                    // once per inventory item of the location, discarding the result.
                    // Location.InventoryItems.Count is re-read on each pass.
                    for (int i = 0; i < location.InventoryItems.Count; i++)
                    {
                        Location.GetNextSiteValue(((XPObjectSpace)ObjectSpace).Session.DataLayer, "locationInventoryItemBarcodeNumber", location);
                    }
                }

                int i2 = 1;

                // Only inventory items linked to at least one location are numbered, so the codes
                // stay consecutive across those items.
                foreach (InventoryItem inventoryItem in ObjectSpace.GetObjects<InventoryItem>(CriteriaOperator.Parse("Locations[].Count() > 0")))
                {
                    // The counter is left-padded to six digits and prefixed with "1". For example,
                    // 1 gives "1000001" and 23 gives "1000023". PadLeft does not truncate, so
                    // 1000000 would give "11000000".
                    string inventoryItemCode = i2.ToString();
                    inventoryItemCode = inventoryItemCode.PadLeft(6, '0');
                    inventoryItemCode = "1" + inventoryItemCode;

                    // Every location record of the same inventory item receives the same code.
                    foreach (LocationInventoryItem locationInventoryItem in inventoryItem.Locations)
                    {
                        locationInventoryItem.Barcode = inventoryItemCode;
                    }

                    i2++;
                }
            }
        }

        void Preprocessv129()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 129)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v129...");

                // Any exception in this block is swallowed. The update continues, and any rows not
                // yet rewritten keep their old SequenceId.
                try
                {
                    // Selects the sequencer rows whose SequenceId begins with '@'. The first
                    // result set holds the Oid and SequenceId columns in that order.
                    SelectedData selectedData = ((XPObjectSpace)ObjectSpace).Session.ExecuteQuery("SELECT Oid, SequenceId FROM XpoSequencer where SequenceId LIKE '@%'");

                    if (selectedData != null && selectedData.ResultSet.Length >= 1 && selectedData != null && selectedData.ResultSet[0].Rows.Length != 0)
                    {
                        for (int i = 0; i < selectedData.ResultSet[0].Rows.Length; i++)
                        {
                            // Values is cast to an object array; index 0 is Oid and index 1 is
                            // SequenceId. A row where either value renders as an empty string is
                            // skipped.
                            string oid = ((object[])selectedData.ResultSet[0].Rows[i].Values)[0].ToString();
                            string sequenceId = ((object[])selectedData.ResultSet[0].Rows[i].Values)[1].ToString();

                            if (!string.IsNullOrEmpty(oid) && !string.IsNullOrEmpty(sequenceId))
                            {
                                // The old id is kept and prefixed, so a SequenceId of "@X" becomes
                                // "customerInvoiceNumber@X".
                                string oldId = "customerInvoiceNumber" + sequenceId;
                                // Single quotes are doubled in both values so that they stay
                                // inside the SQL string literals.
                                string updateQuery = string.Format("UPDATE XpoSequencer SET SequenceId = '{0}' WHERE Oid = '{1}'", oldId.Replace("'", "''"), oid.Replace("'", "''"));

                                ExecuteNonQueryCommand(updateQuery, true);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        void Preprocessv63()
        {
            if (!IsNewDatabase && CurrentDBVersion.Revision < 63)
            {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v63...");

                // Walks every CreditCardPaymentDetail through the object space's session. The
                // collection is disposed when the loop ends.
                using (XPCollection<CreditCardPaymentDetail> creditCardPaymentDetails = new XPCollection<CreditCardPaymentDetail>(((XPObjectSpace)ObjectSpace).Session))
                {
                    foreach (CreditCardPaymentDetail creditCardPaymentDetail in creditCardPaymentDetails)
                    {
                        // Looks up the detail's Payment in ObjectSpace. When that lookup gives
                        // null, the detail is skipped.
                        Payment payment = ObjectSpace.GetObject<Payment>(creditCardPaymentDetail.Payment);

                        if (payment != null)
                        {
                            // Points the payment back at its detail, so each payment references
                            // the credit-card detail that references it. This edit is not
                            // committed here.
                            payment.CreditCardPaymentDetail = creditCardPaymentDetail;
                        }
                    }
                }
            }
        }
    }
}
