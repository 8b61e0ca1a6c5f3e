/*
 * Brings an existing database's schema into line before the rest of the update runs, using a
 * series of steps, each keyed to a schema revision. PreprocessSchema calls the steps in ascending
 * revision order. Each step checks CurrentDBVersion and IsNewDatabase itself and does nothing on a
 * new database or on one already at or past its revision. A step logs through UpdateStatus, then
 * issues drops, renames and raw SQL through the updater's helpers, often removing an index and
 * foreign key before the column they cover. Because the steps share one database and run in order,
 * later steps see the names that earlier ones created, such as the Person table that v881
 * produces. Preprocessv50 stands apart: it drives Location.GetNextSiteValue by row counts rather
 * than changing the schema.
 */
using System;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module
{
  public partial class Updater : ModuleUpdater
  {
    #region PreprocessV##
    /// <summary>
    /// Runs only for an existing database below revision 50. It loads the first Location, then
    /// calls Location.GetNextSiteValue once for each LocationCustomer, LocationEmployee,
    /// LocationVendor and CustomerInvoice row, passing the matching field name and the session's
    /// data layer. SelectDeleted makes the counts include rows marked deleted, so a database with 3
    /// live and 2 deleted customers gets 5 calls for customerNumber. The returned values are not
    /// kept; only the number of calls per field depends on the data.
    /// </summary>
    private void Preprocessv50()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 50))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing v50...");

        // TopReturnedObjects = 1 limits the load to at most one Location, and that one is passed
        // to every call below.
        using (var locations = new XPCollection<Location>(((XPObjectSpace)ObjectSpace).Session) { TopReturnedObjects = 1 })
        {
          // With no Location there is nothing to pass to GetNextSiteValue, so the method returns
          // before loading the other four collections.
          if (locations.Count == 0)
          {
            return;
          }
          var location = locations[0];

          var pendingSaveObjects = new XPCollection<LocationCustomer>(((XPObjectSpace)ObjectSpace).Session) { SelectDeleted = true };

          var pendingSaveObjects1 = new XPCollection<LocationEmployee>(((XPObjectSpace)ObjectSpace).Session) { SelectDeleted = true };

          var pendingSaveObjects2 = new XPCollection<LocationVendor>(((XPObjectSpace)ObjectSpace).Session) { SelectDeleted = true };

          var pendingSaveObjects3 = new XPCollection<CustomerInvoice>(((XPObjectSpace)ObjectSpace).Session) { SelectDeleted = true };

          // Each loop is bounded by its own collection's count, so the four fields advance
          // independently; for example, 0 vendors means no vendorNumber call at all.
          for (var j = 0; j < pendingSaveObjects.Count; j++)
          {
            Location.GetNextSiteValue(((XPObjectSpace)ObjectSpace).Session.DataLayer, "customerNumber", location);
          }

          for (var j = 0; j < pendingSaveObjects1.Count; j++)
          {
            Location.GetNextSiteValue(((XPObjectSpace)ObjectSpace).Session.DataLayer, "employeeNumber", location);
          }

          for (var j = 0; j < pendingSaveObjects2.Count; j++)
          {
            Location.GetNextSiteValue(((XPObjectSpace)ObjectSpace).Session.DataLayer, "vendorNumber", location);
          }

          for (var j = 0; j < pendingSaveObjects3.Count; j++)
          {
            Location.GetNextSiteValue(((XPObjectSpace)ObjectSpace).Session.DataLayer, "customerInvoiceNumber", location);
          }
        }
      }
    }

    #endregion

    private bool IsNewDatabase
    {
      get { return CurrentDBVersion.ToString() == "0.0.0.0"; }
    }

    /// <summary>
    /// Runs every schema step, oldest revision first, between a begin and an end status line. Each
    /// step checks its own threshold, so a database at revision 1300 runs only v1323, v1341, v1344,
    /// v1391, v1437, v1440 and v1468. Order matters where a later step uses names an earlier one
    /// created: v947 drops columns from Person after v881 has renamed PersonDetail to Person. A new
    /// step must be placed here by its revision.
    /// </summary>
    private void PreprocessSchema()
    {
      UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Begin PreprocessSchema...");

      PreprocessSchemav238();
      PreprocessSchemav259();
      PreprocessSchemav312();
      PreprocessSchemav400();
      PreprocessSchemav445();
      PreprocessSchemav460();
      PreprocessSchemav493();
      PreprocessSchemav497();
      PreprocessSchemav527();
      PreprocessSchemav555();
      PreprocessSchemav571();
      PreprocessSchemav580();
      PreprocessSchemav625();
      PreprocessSchemav745();
      PreprocessSchemav835();
      PreprocessSchemav849();
      PreprocessSchemav872();
      PreprocessSchemav881();
      PreprocessSchemav883();
      PreprocessSchemav923();
      PreprocessSchemav947();
      PreprocessSchemav958();
      PreprocessSchemav1008();
      PreprocessSchemav1070();
      PreprocessSchemav1093();
      PreprocessSchemav1180();
      PreprocessSchemav1230();
      PreprocessSchemav1262();
      PreprocessSchemav1323();
      PreprocessSchemav1341();
      PreprocessSchemav1344();
      PreprocessSchemav1391();
      PreprocessSchemav1437();
      PreprocessSchemav1440();
      PreprocessSchemav1468();

      UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "End PreprocessSchema.");
    }

    #region PreprocessSchemaV##
    private void PreprocessSchemav1468()
    {
      // At revision 1468 or later this condition is false and the Service column of
      // ServiceQueueItem is left alone.
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1468))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1469...");

        DropColumn("ServiceQueueItem", "Service");
      }
    }

    private void PreprocessSchemav1440()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1440))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1440...");

        // Rewrites DynamicCommissionMode codes 1 to 20 and 2 to 30. The new codes are neither 1
        // nor 2, so the second statement cannot catch rows the first one changed; a row holding 2
        // ends as 30, not 20.
        ExecuteNonQueryCommand("UPDATE DynamicCommission SET DynamicCommissionMode = 20 WHERE DynamicCommissionMode = 1", suppressErrors: true);
        ExecuteNonQueryCommand("UPDATE DynamicCommission SET DynamicCommissionMode = 30 WHERE DynamicCommissionMode = 2", suppressErrors: true);
      }
    }

    private void PreprocessSchemav1437()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1437))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1437...");

        // Uses T-SQL ALTER COLUMN to set the NewsFeed Id type to nvarchar(2048) and, on the next
        // line, Title to nvarchar(256).
        ExecuteNonQueryCommand("ALTER TABLE [NewsFeed] ALTER COLUMN [Id] nvarchar(2048)", suppressErrors: true);
        ExecuteNonQueryCommand("ALTER TABLE [NewsFeed] ALTER COLUMN [Title] nvarchar(256)", suppressErrors: true);
      }
    }

    private void PreprocessSchemav1391()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1391))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1391...");

        // Removes two mailing-list settings from Location and the SMS and email communication
        // flags from LocationCustomer.
        DropColumn("Location", "AutomaticallySubscribeToMailingList");
        DropColumn("Location", "ShowMailingListOptInOnSignaturePad");
        DropColumn("LocationCustomer", "ReceiveSmsCommunications");
        DropColumn("LocationCustomer", "ReceiveEmailCommunications");
      }
    }

    private void PreprocessSchemav1344()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1344))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1344...");

        // Removes the week-to-date setting from DynamicCommission.
        DropColumn("DynamicCommission", "UpdateWeekToDate");
      }
    }

    private void PreprocessSchemav1341()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1341))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1341...");

        // Removes the credit card signature requirement setting from Location.
        DropColumn("Location", "RequireCreditCardSignature");
      }
    }

    private void PreprocessSchemav1323()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1323))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1323...");

        // These columns are renamed, not dropped, so the stored percentages in both DepositCredit
        // and LocationEmployee stay under the ForfeitDepositCommissionPercent name.
        RenameColumn("DepositCredit", "CanceledDepositCommissionPercent", "ForfeitDepositCommissionPercent");
        RenameColumn("LocationEmployee", "CanceledDepositCommissionPercent", "ForfeitDepositCommissionPercent");
      }
    }

    private void PreprocessSchemav1262()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1262))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1262...");

        DropColumn("Location", "CreditCardAuthorizationPrinterPromptMode");

        // For each report reference, the index goes first, then the foreign key, then the column.
        // SQL Server will not drop a column that an index or foreign key still uses.
        DropIndex("Location", "iCreditCardAuthorizationSignatureReport_Location");
        DropConstraint("Location", "FK_Location_CreditCardAuthorizationSignatureReport");
        DropColumn("Location", "CreditCardAuthorizationSignatureReport");

        DropIndex("Location", "iCreditCardBatchReport_Location");
        DropConstraint("Location", "FK_Location_CreditCardBatchReport");
        DropColumn("Location", "CreditCardBatchReport");
      }
    }

    private void PreprocessSchemav1230()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1230))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1230...");

        // Removes the payment-platform, manual-entry, tipping and suspicious-gratuity settings
        // from Location.
        DropColumn("Location", "CreditCardPaymentPlatform");
        DropColumn("Location", "ProcessCreditCardTransactionsAsManuallyEntered");
        DropColumn("Location", "EnableTippingGuidelinesOnCreditCardReceipt");
        DropColumn("Location", "PrintCreditCardAuthorizationSignatureReportCustomerCopy");
        DropColumn("Location", "EnableSuspiciousGratuityWarning");
        DropColumn("Location", "SuspiciousGratuityWarningType");
        DropColumn("Location", "SuspiciousGratuityWarningPercent");
        DropColumn("Location", "SuspiciousGratuityWarningAmount");

        // Platform columns are removed from both BatchSettlement and CreditCardPaymentDetail,
        // along with the stored aggregate.
        DropColumn("BatchSettlement", "Platform");

        DropColumn("CreditCardPaymentDetail", "Platform");
        DropColumn("CreditCardPaymentDetail", "StoredDetailAggregate");

        // Removes the stored card numbers and the gift card payment status from Payment.
        DropColumn("Payment", "StoredGiftCardNumber");
        DropColumn("Payment", "StoredCreditCardNumber");
        DropColumn("Payment", "GiftCardPaymentStatus");
      }
    }

    private void PreprocessSchemav1180()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1180))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1180...");

        // Removes the magstripe data column from GiftCard.
        DropColumn("GiftCard", "GiftCardMagstripeData");
      }
    }

    private void PreprocessSchemav1093()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1093))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1093...");

        // The index and foreign key over DymamicCommission are dropped before the rename, so no
        // index or key under the old column name remains on LocationServiceType.
        DropIndex("LocationServiceType", "iDymamicCommission_LocationServiceType");
        DropConstraint("LocationServiceType", "FK_LocationServiceType_DymamicCommission");
        RenameColumn("LocationServiceType", "DymamicCommission", "DynamicCommission");
      }
    }

    private void PreprocessSchemav1070()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1070))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1070...");

        // The foreign key from InventoryItem to TattooInventoryItem goes first, with its index and
        // column, and only then is TattooInventoryItem dropped. SQL Server refuses to drop a table
        // that another table's foreign key still references.
        DropIndex("InventoryItem", "iTattooInventoryItem_InventoryItem");
        DropConstraint("InventoryItem", "FK_InventoryItem_TattooInventoryItem");
        DropColumn("InventoryItem", "TattooInventoryItem");
        DropTable("TattooInventoryItem", true);
        DropTable("TattooNeedleType", true);

        DropColumn("Appointment", "DeletedByEmployeeIntegrationSystem");

        // Drops the integration tables. On databases that started below 923, v923 has already
        // deleted one IntegrationSystem row earlier in the same run.
        DropTable("LocationIntegratedCustomer", true);
        DropTable("LocationIntegrationSystem", true);
        DropTable("IntegrationSystem", true);

        // Removes the eight subject columns from WorkflowOptions.
        DropColumn("WorkflowOptions", "AppointmentReminderEmailSubject");
        DropColumn("WorkflowOptions", "AppointmentReminderSmsSubject");
        DropColumn("WorkflowOptions", "AftercareInstructionsEmailSubject");
        DropColumn("WorkflowOptions", "AppointmentCancellationSmsSubject");
        DropColumn("WorkflowOptions", "ConsentFormCustomerCopyEmailSubject");
        DropColumn("WorkflowOptions", "ServiceFollowUpEmailSubject");
        DropColumn("WorkflowOptions", "ServiceFollowUpSmsSubject");
        DropColumn("WorkflowOptions", "NewCustomerEmailSubject");
      }
    }

    private void PreprocessSchemav1008()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 1008))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v1008...");

        // Removes the dashboard access column from SecuritySystemRole.
        DropColumn("SecuritySystemRole", "UserDashboardAccess");
      }
    }

    private void PreprocessSchemav958()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 958))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v958...");

        // Same order as elsewhere: index, then foreign key, then the SignaturePadAffirmationForm
        // column.
        DropIndex("LocationServiceType", "iSignaturePadAffirmationForm_LocationServiceType");
        DropConstraint("LocationServiceType", "FK_LocationServiceType_SignaturePadAffirmationForm");
        DropColumn("LocationServiceType", "SignaturePadAffirmationForm");

        // The four signature columns of Service keep their data under names with the ePad prefix.
        RenameColumn("Service", "CustomerSignatureData", "ePadCustomerSignatureData");
        RenameColumn("Service", "EmployeeSignatureData", "ePadEmployeeSignatureData");
        RenameColumn("Service", "CustomerSignatureImageData", "ePadCustomerSignatureImageData");
        RenameColumn("Service", "EmployeeSignatureImageData", "ePadEmployeeSignatureImageData");
      }
    }

    private void PreprocessSchemav947()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 947))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v947...");

        // Only the AssignedTo foreign key and its index are removed here; the AssignedTo column
        // itself stays on Task.
        DropConstraint("Task", "FK_Task_AssignedTo");
        DropIndex("Task", "iAssignedTo_Task");

        DropTable("XPUserSettingsAspect", true);
        DropTable("XPUserSettings", true);

        // On databases that started below 881, Person here is the table that v881 renamed from
        // PersonDetail, since v881 runs earlier in PreprocessSchema.
        DropColumn("Person", "Height");
        DropColumn("Person", "Weight");
        DropColumn("Person", "HairColor");
        DropColumn("Person", "EyeColor");
        DropColumn("Person", "WebSite");
      }
    }

    private void PreprocessSchemav923()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 923))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v923...");

        // Drops the two employee integration tables and deletes the single IntegrationSystem row
        // with this Guid. The rest of IntegrationSystem stays until v1070 drops the whole table.
        DropTable("EmployeeIntegratedAppointment", true);
        DropTable("EmployeeIntegrationSystem", true);
        ExecuteNonQueryCommand("DELETE FROM IntegrationSystem WHERE Guid = '9A96D9FA-8D42-43D5-B37E-FD5D89425297'", suppressErrors: true);
      }
    }

    private void PreprocessSchemav883()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 883))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v883...");

        // Renames the sequencer table, keeping its rows.
        RenameTable("XpoSequencer", "EntityNumberSequencer");
      }
    }

    private void PreprocessSchemav881()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 881))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v881...");

        // These five foreign keys on other tables are removed before the Person tables are
        // reshaped below.
        DropConstraint("Service", "FK_Service_FollowUpTask");
        DropConstraint("LocationInventoryItem", "FK_LocationInventoryItem_ReorderTask");
        DropConstraint("EmployeeInventoryItem", "FK_EmployeeInventoryItem_ReorderTask");
        DropConstraint("EmployeeTask", "FK_EmployeeTask_Tasks");
        DropConstraint("PersonMedicalCondition", "FK_PersonMedicalCondition_Persons");

        // The foreign keys are dropped ahead of the primary keys PK_PersonDetail and PK_Person,
        // because SQL Server refuses to drop a primary key that a foreign key still references.
        DropConstraint("Customer", "FK_Customer_Oid");
        DropConstraint("Employee", "FK_Employee_Oid");
        DropConstraint("PersonDetail", "FK_PersonDetail_Oid");
        DropConstraint("PersonDetail", "FK_PersonDetail_SmsGateway");
        DropConstraint("PersonDetail", "PK_PersonDetail");
        DropIndex("PersonDetail", "iSmsGateway_PersonDetail");
        DropConstraint("Person", "FK_Person_Oid");
        DropConstraint("Person", "PK_Person");
        // Person must first become PersonTemp to free its name, and only then can PersonDetail
        // take the name Person. With the two lines swapped, the second rename would try to create
        // a second table called Person.
        RenameTable("Person", "PersonTemp");
        RenameTable("PersonDetail", "Person");

        DropTable("PhoneType", true);

        // Also drops the PhoneType table and the OldDeposit column of Appointment.
        DropColumn("Appointment", "OldDeposit");
      }
    }

    private void PreprocessSchemav872()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 872))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v872...");

        // Makes ResponseText nvarchar(MAX), so stored responses have no fixed length limit.
        ExecuteNonQueryCommand("ALTER TABLE [BatchSettlement] ALTER COLUMN [ResponseText] nvarchar(MAX)", suppressErrors: true);
      }
    }

    private void PreprocessSchemav849()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 849))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v849...");

        // Drops the DepositCreditPayback table with its data.
        DropTable("DepositCreditPayback", true);
      }
    }

    private void PreprocessSchemav835()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 835))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v835...");

        // The index and foreign key go first, and then the Payment column is kept under the name
        // OldPayment instead of being dropped.
        DropIndex("DepositCredit", "iPayment_DepositCredit");
        DropConstraint("DepositCredit", "FK_DepositCredit_Payment");
        RenameColumn("DepositCredit", "Payment", "OldPayment");
      }
    }

    private void PreprocessSchemav745()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 745))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v745...");

        // Removes printed flags and settings, and Payment.Employee in index, key, column order.
        DropColumn("LocationEmployee", "AssignLocationInventoryItemReorderTasks");
        DropColumn("Service", "ConsentFormPrinted");
        DropColumn("Service", "AftercareInstructionsPrinted");
        DropIndex("Payment", "iEmployee_Payment");
        DropConstraint("Payment", "FK_Payment_Employee");
        DropColumn("Payment", "Employee");
        DropColumn("Location", "SetPaymentEmployeeToCurrentUser");

        // The old column name contains a space and is passed exactly as "Area Size"; the new name
        // has none.
        RenameColumn("Service", "Area Size", "AreaSize");

        // Makes Description nvarchar(MAX) in both Appointment and Service.
        ExecuteNonQueryCommand("ALTER TABLE [Appointment] ALTER COLUMN [Description] nvarchar(MAX)", suppressErrors: true);
        ExecuteNonQueryCommand("ALTER TABLE [Service] ALTER COLUMN [Description] nvarchar(MAX)", suppressErrors: true);
      }
    }

    private void PreprocessSchemav625()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 625))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v625...");

        // Removes the three license columns from Employee.
        DropColumn("Employee", "LicenseNumber");
        DropColumn("Employee", "LicenseImage");
        DropColumn("Employee", "LicenseExpirationDate");
      }
    }

    private void PreprocessSchemav580()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 580))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v580...");

        //Removed...
        DropColumn("Location", "GiftCertificateNumberGenerationType");
        DropColumn("Location", "GiftCertificateNumberDateTimeFormat");
        DropColumn("Location", "PromptPrintAfterCareWhenInvoiceIsPaid");

        // Status lines prefixed with ":::" mark sub-steps inside this step's log output.
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Dropping legacy Security");
        // Legacy security and model-difference tables are dropped outright, along with their data.
        DropTable("Permission", true);
        DropTable("LocationEmployeeGroup", true);
        DropTable("Group", true);
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Dropping legacy model storage");
        DropTable("ModelUserDiffs", true);
        DropTable("ModelDiffs", true);
        DropTable("ModelAspect", true);
        DropTable("ModelDiffsBase", true);

        //Renamed...
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, ":::Renaming Letter to Template");
        DropTable("LocationLetter", true);
        // Before Letter becomes Template, its GCRecord index, its OnlineLetterOid column, every
        // listed foreign key from LocationServiceType and WorkflowOptions, and its primary key
        // PK_Letter are removed, so no key named for Letter moves with the table.
        DropIndex("Letter", "iGCRecord_Letter");
        DropColumn("Letter", "OnlineLetterOid");
        DropConstraint("LocationServiceType", "FK_LocationServiceType_ConsentForm");
        DropConstraint("LocationServiceType", "FK_LocationServiceType_AftercareForm");
        DropConstraint("LocationServiceType", "FK_LocationServiceType_GuardianConsentForm");
        DropConstraint("WorkflowOptions", "FK_WorkflowOptions_AftercareInstructionsEmailTemplate");
        DropConstraint("WorkflowOptions", "FK_WorkflowOptions_AppointmentCancellationSmsTemplate");
        DropConstraint("WorkflowOptions", "FK_WorkflowOptions_AppointmentReminderEmailTemplate");
        DropConstraint("WorkflowOptions", "FK_WorkflowOptions_AppointmentReminderSmsTemplate");
        DropConstraint("WorkflowOptions", "FK_WorkflowOptions_ConsentFormCustomerCopyEmailTemplate");
        DropConstraint("Letter", "PK_Letter");
        RenameTable("Letter", "Template");
        // After the table rename, UpdateXPObjectType is given the old and new full class names
        // plus the module assembly name, since XPO records a class name for each persistent type.
        UpdateXPObjectType("ZalnoRo.ExpressApp.Module.Entities.Letter", "ZalnoRo.ExpressApp.Module.Entities.Template", "ZalnoRo.ExpressApp.Module");
      }
    }

    private void PreprocessSchemav571()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision < 571))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v571...");

        // Drops one Appointment index, then on LocationAppointment the GCRecord index before the
        // GCRecord column it covers.
        DropIndex("Appointment", "iEndOn_Appointment");

        DropIndex("LocationAppointment", "iGCRecord_LocationAppointment");
        DropColumn("LocationAppointment", "GCRecord");
        DropIndex("LocationAppointment", "iAppointmentsLocations_LocationAppointment");
      }
    }

    private void PreprocessSchemav555()
    {
      // This step, v527 and v497 test with <=, so a database exactly at revision 555 still runs
      // this step. The steps above use < and skip at their own revision.
      if (!IsNewDatabase && (CurrentDBVersion.Revision <= 555))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v555...");

        //Renamed...
        RenameColumn("Location", "InvoiceNumberDateFormat", "InvoiceNumberDateTimeFormat");
        RenameColumn("Location", "GiftCertificateNumberDateFormat", "GiftCertificateNumberDateTimeFormat");
      }
    }

    private void PreprocessSchemav527()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision <= 527))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v527...");

        // Three indexes, then the three foreign keys, then the three columns, so each column is
        // free of both when it is dropped.
        DropIndex("Location", "iAppointmentReminderEmailTemplate_Location");
        DropIndex("Location", "iAppointmentReminderSmsTemplate_Location");
        DropIndex("Location", "iSmtpServer_Location");
        DropConstraint("Location", "FK_Location_AppointmentReminderEmailTemplate");
        DropConstraint("Location", "FK_Location_AppointmentReminderSmsTemplate");
        DropConstraint("Location", "FK_Location_SmtpServer");

        DropColumn("Location", "AppointmentReminderEmailTemplate");
        DropColumn("Location", "AppointmentReminderSmsTemplate");
        DropColumn("Location", "SmtpServer");

        // Drops the AppointmentNotification table with its data.
        DropTable("AppointmentNotification", true);
      }
    }

    private void PreprocessSchemav497()
    {
      if (!IsNewDatabase && (CurrentDBVersion.Revision <= 497))
      {
        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Pre-processing Schema v497...");

        // Drops indexes only. The columns they covered, such as DateTime on BatchSettlement, stay
        // in place.
        DropIndex("BatchSettlement", "iDateTime_BatchSettlement");
        DropIndex("CreditCardPaymentDetail", "iPayment_CreditCardPaymentDetail");
        DropIndex("CreditCardPaymentDetail", "iBatch_CreditCardPaymentDetail");
        DropIndex("DepositCredit", "iLocation_DepositCredit");
        DropIndex("DepositCredit", "iDateTime_DepositCredit");
        DropIndex("Invoice", "iDateTime_Invoice");
        DropIndex("Invoice", "iLocation_Invoice");
        DropIndex("Invoice", "iInvoiceNumberLocationGCRecord_Invoice");
        DropIndex("Payment", "iLocation_Payment");
        DropIndex("Payment", "iDateTime_Payment");
        DropIndex("Service", "iEmployee_Service");
        DropIndex("Service", "iCustomer_Service");
        DropIndex("Service", "iStartOn_Service");
        DropIndex("Service", "iEndOn_Service");
        DropIndex("Service", "iLocation_Service");
        DropIndex("WaitListItem", "iLocation_WaitListItem");
        DropIndex("EmployeeInventoryItem", "iEmployeeInventoryItemGCRecord_EmployeeInventoryItem");
        DropIndex("EmployeeServiceType", "iEmployeeServiceTypeGCRecord_EmployeeServiceType");
        DropIndex("EmployeeServiceTypeInventoryItem", "iEmployeeServiceTypeEmployeeInventoryItemGCRecord_EmployeeServiceTypeInventoryItem");
        DropIndex("LocationCustomer", "iCustomerLocationGCRecord_LocationCustomer");
        DropIndex("LocationEmployee", "iEmployeeLocationGCRecord_LocationEmployee");
        DropIndex("LocationEmployeeServiceType", "iEmployeeServiceTypeLocationGCRecord_LocationEmployeeServiceType");
        DropIndex("LocationInventoryItem", "iLocationInventoryItemGCRecord_LocationInventoryItem");
        DropIndex("LocationServiceType", "iLocationServiceTypeGCRecord_LocationServiceType");
        DropIndex("LocationServiceTypeInventoryItem", "iLocationServiceTypeLocationInventoryItemGCRecord_LocationServiceTypeInventoryItem");
        DropIndex("LocationVendor", "iVendorLocationGCRecord_LocationVendor");
        DropIndex("VendorInventoryItem", "iVendorInventoryItemGCRecord_VendorInventoryItem");
      }
    }
    #endregion
  }
}
