/*
 * Seeds default reference data through the shared XAF ObjectSpace while the module updates the
 * database: service types, service departments, built-in custom texts, tattoo styles and payment
 * types. Each kind has a driver method that calls a find-by-name-or-create helper once per default
 * entry. Service types and styles are seeded only while their table is completely empty.
 * Departments, custom texts and payment types are matched on every run, so existing rows are
 * reused instead of duplicated. None of these methods commits; every change stays pending in the
 * ObjectSpace that all of them share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Updating;
using ZalnoRo.ExpressApp.Module.Business;
using ZalnoRo.ExpressApp.Module.Entities;
using Microsoft.Win32;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Validation;
using System.Data.Common;

namespace ZalnoRo.ExpressApp.Module {
    public partial class Updater : ModuleUpdater {
        /// <summary>
        /// Writes the default service catalogue: one tattoo entry followed by the piercing entries,
        /// grouped by the backslash-separated path in the second argument.
        /// </summary>
        private void UpdateServiceTypes() {
            // A null criteria counts every ServiceType row. If even one exists, nothing is seeded,
            // so entries a user deleted are not re-created and new defaults added here never reach
            // a database that already has service types.
            if (ObjectSpace.GetObjectsCount(typeof(ServiceType), null) == 0) {
                // MethodBase.GetCurrentMethod().Name resolves to "UpdateServiceTypes", so the
                // status line names the method that produced it.
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Updating default service types...");
                // The tattoo entry differs from every piercing entry. It uses Custom pricing
                // instead of Location, a plain "Tattoo" path, the Tattoo family, null for the
                // minors' consent template and "N/A" as its last value.
                UpdateServiceTypeByName("Tattoo", "Tattoo", "10-14 days", 18, "Tattoo", GetTemplateByName("Aftercare Instructions for Tattoo (RENSATIX)"), GetTemplateByName("Consent Form for Tattoo (RENSATIX)"), null, ServicePricingSourceType.Custom, CommissionType.Remainder, "Tattoo", ServiceTypeFamily.Tattoo, "N/A");
                // The three piercing templates are looked up once, here, and the same three
                // Template instances are then passed to every piercing entry below. One lookup
                // serves the whole group instead of one per call.
                Template piercingConsentFormTemplate = GetTemplateByName("Consent Form for Piercing (RENSATIX)");
                Template piercingAfterCareTemplate = GetTemplateByName("Aftercare Instructions for Piercing (RENSATIX)");
                Template piercingConsentFormForMinorsTemplate = GetTemplateByName("Consent Form for Piercing Minors (RENSATIX)");
                // "Piercing\\Ear" is a regular C# literal, so the stored path holds a single
                // backslash between "Piercing" and "Ear". The other groups below follow the same
                // pattern.
                UpdateServiceTypeByName("Tragus", "Piercing\\Ear", "16-36 weeks", 18, "Tragus", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Antitragus", "Piercing\\Ear", "16-36 weeks", 18, "Antitragus", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Helix", "Piercing\\Ear", "16-36 weeks", 18, "Helix", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Antihelix", "Piercing\\Ear", "16-36 weeks", 18, "Antihelix", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Daith", "Piercing\\Ear", "16-36 months", 18, "Daith", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Conch", "Piercing\\Ear", "16-36 weeks", 18, "Conch", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Rook", "Piercing\\Ear", "16-36 weeks", 18, "Rook", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Industrial", "Piercing\\Ear", "16-36 weeks", 18, "Industrial", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-16 weeks");
                UpdateServiceTypeByName("Lobe", "Piercing\\Ear", "4-12 weeks", 18, "Lobe", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "3-8 weeks");

                // From here on, some entries pass null in the fifth position where most others
                // repeat the service name. Every entry in the genital group below passes null
                // there.
                UpdateServiceTypeByName("Upper Lip Frenulum", "Piercing\\Lip", "6-8 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-8 weeks");
                UpdateServiceTypeByName("Lower Lip Frenulum", "Piercing\\Lip", "4-8 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-8 weeks");
                UpdateServiceTypeByName("Lip", "Piercing\\Lip", "6-8 weeks", 18, "Lip", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-8 weeks");
                UpdateServiceTypeByName("Labret", "Piercing\\Lip", "6-8 weeks", 18, "Labret", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-8 weeks");
                UpdateServiceTypeByName("Monroe", "Piercing\\Lip", "8-12 weeks", 18, "Monroe", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-8 weeks");
                UpdateServiceTypeByName("Philtrum", "Piercing\\Lip", "8-12 weeks", 18, "Philtrum", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-8 weeks");

                UpdateServiceTypeByName("Cheek", "Piercing\\Facial & Oral", "4-6 weeks", 18, "Cheek", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "6-8 weeks");
                UpdateServiceTypeByName("Eyebrow", "Piercing\\Facial & Oral", "2-4 weeks", 18, "Eyebrow", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                // A null last argument is passed for a few entries (Anti-eyebrow, Uvula, Pubic,
                // Anchor, Surface) instead of a range string.
                UpdateServiceTypeByName("Anti-eyebrow", "Piercing\\Facial & Oral", "2-4 weeks", 18, "Anti-eyebrow", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, null);
                UpdateServiceTypeByName("Tongue", "Piercing\\Facial & Oral", "6-8 weeks", 18, "Tongue", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "3-6 weeks");
                UpdateServiceTypeByName("Uvula", "Piercing\\Facial & Oral", "4-6 weeks", 18, "Uvula", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, null);

                UpdateServiceTypeByName("Bridge", "Piercing\\Nose", "6-8 weeks", 18, "Bridge", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Nostril", "Piercing\\Nose", "4-6 weeks", 18, "Nostril", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-12 weeks");
                UpdateServiceTypeByName("Septum", "Piercing\\Nose", "6-8 weeks", 18, "Septum", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");

                UpdateServiceTypeByName("Pubic", "Piercing\\Genital", "8-12 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, null);
                UpdateServiceTypeByName("Guiche", "Piercing\\Genital", "8-12 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Horizontal Clitoral Hood", "Piercing\\Genital", "6-8 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "3-6 weeks");
                UpdateServiceTypeByName("Vertical Clitoral Hood", "Piercing\\Genital", "4-8 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-4 weeks");
                UpdateServiceTypeByName("Inner Labia", "Piercing\\Genital", "4-8 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-6 weeks");
                UpdateServiceTypeByName("Outer Labia", "Piercing\\Genital", "12-24 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Clitoris", "Piercing\\Genital", "4-6 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-4 weeks");
                UpdateServiceTypeByName("Christina", "Piercing\\Genital", "6-9 months", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "3-4 months");
                UpdateServiceTypeByName("Fourchette", "Piercing\\Genital", "6-8 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Triangle", "Piercing\\Genital", "8-12 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Prince Albert", "Piercing\\Genital", "6-8 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "2-4 weeks");
                UpdateServiceTypeByName("Reverse Prince Albert", "Piercing\\Genital", "16-24 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "12-16 weeks");
                UpdateServiceTypeByName("Apadravya", "Piercing\\Genital", "16-32 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Ampallang", "Piercing\\Genital", "16-32 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-16 weeks");
                UpdateServiceTypeByName("Foreskin", "Piercing\\Genital", "8-12 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Lorum", "Piercing\\Genital", "12-16 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Frenum", "Piercing\\Genital", "12-16 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "6-8 weeks");
                UpdateServiceTypeByName("Dydoe", "Piercing\\Genital", "16-36 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "8-12 weeks");
                UpdateServiceTypeByName("Hafada", "Piercing\\Genital", "12-16 weeks", 18, null, piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "6-8 weeks");

                // These last four entries use "Piercing" alone as their path, so they are not
                // placed under any of the sub-paths used above.
                UpdateServiceTypeByName("Anchor", "Piercing", "4-24 weeks", 18, "Anchor", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, null);
                UpdateServiceTypeByName("Navel", "Piercing", "16-36 weeks", 18, "Navel", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "12-18 weeks");
                UpdateServiceTypeByName("Nipple", "Piercing", "12-36 weeks", 18, "Nipple", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, "4-8 weeks");
                UpdateServiceTypeByName("Surface", "Piercing", "24-48 weeks", 18, "Surface", piercingAfterCareTemplate, piercingConsentFormTemplate, piercingConsentFormForMinorsTemplate, ServicePricingSourceType.Location, CommissionType.Remainder, "Piercing", ServiceTypeFamily.Piercing, null);
            }
        }
        /// <summary>
        /// Find-or-create for a department keyed by exact Name. It returns the existing row, or a
        /// new unsaved one carrying only the name.
        /// </summary>
        private ServiceDepartment UpdateServiceDepartmentByName(string name) {
            // A null or empty name returns null and creates nothing, so callers must handle a null
            // department.
            if (string.IsNullOrEmpty(name)) {
                return null;
            }
            // This overload is called without the in-transaction flag, unlike the payment-type
            // lookup further down. Names are distinct across the three calls below, so each call
            // resolves a different row.
            var serviceDepartment = ObjectSpace.FindObject<ServiceDepartment>(new BinaryOperator(nameof(ServiceDepartment.Name), name));
            // Only the name is set on a new department. An existing department is returned
            // untouched.
            if (serviceDepartment == null) {
                serviceDepartment = ObjectSpace.CreateObject<ServiceDepartment>();
                serviceDepartment.Name = name;
            }
            return serviceDepartment;
        }
        /// <summary>
        /// Unlike service types and styles, this runs on every update without an emptiness check.
        /// The name lookup keeps reruns from adding a second Piercing, Tattoo or Permanent Makeup
        /// department.
        /// </summary>
        private void UpdateServiceDepartments() {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Updating default service departments...");
            // The returned department is discarded; the call is made only for its
            // create-if-missing effect.
            UpdateServiceDepartmentByName("Piercing");
            UpdateServiceDepartmentByName("Tattoo");
            UpdateServiceDepartmentByName("Permanent Makeup");
        }
        /// <summary>
        /// Ensures a built-in custom text exists for a key. By default, a value that users have
        /// already edited is left alone, while the key's metadata is refreshed on every run.
        /// </summary>
        private void UpdateCustomTextByKeyName(string keyName, string value, string friendlyName = null, bool overwriteExistingValue = false) {
            // The match is on KeyName alone, so the key strings passed by UpdateCustomText are the
            // identity of each text.
            var customTextsMapped = ObjectSpace.FindObject<CustomText>(new BinaryOperator(nameof(CustomText.KeyName), keyName));
            // The default value is written only when the row is created. For example, an existing
            // DEPOSIT_POLICY with edited wording keeps that wording unless overwriteExistingValue
            // is true.
            if (customTextsMapped == null) {
                customTextsMapped = ObjectSpace.CreateObject<CustomText>();
                customTextsMapped.KeyName = keyName;
                customTextsMapped.Value = value;
            }
            // Set on found rows too, so any row whose key matches a default is flagged built-in
            // after each run.
            customTextsMapped.IsBuiltInCustomText = true;
            // A non-empty friendly name replaces the stored one even on existing rows. A null or
            // empty friendly name leaves the stored one as it is.
            if (!string.IsNullOrEmpty(friendlyName)) {
                customTextsMapped.FriendlyName = friendlyName;
            }
            // This is the only path that changes Value on an existing row. Every call in
            // UpdateCustomText leaves the flag at its default false, so reruns never replace
            // stored texts.
            if (overwriteExistingValue) {
                customTextsMapped.Value = value;
            }
        }
        /// <summary>
        /// Registers the default texts keyed by upper-case names. No emptiness check is made, so
        /// each key is matched or created on every update.
        /// </summary>
        private void UpdateCustomText() {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Updating default custom texts...");
            // Verbatim literals are used for several values. A doubled quote inside them, as in
            // the signature agreements below, stores a single quote character.
            UpdateCustomTextByKeyName("DEPOSIT_POLICY", @"Please make sure you understand our deposit policy. Failure to provide adequate cancellation notice may result in loss of deposit.", "Deposit Policy");
            UpdateCustomTextByKeyName("SALES_RECEIPT_FOOTER_MESSAGE", @"Thank you, please come again!", "Sales Receipt Footer Message");
            UpdateCustomTextByKeyName("CREDIT_CARD_RECEIPT_FOOTER_MESSAGE", @"Thank you, please come again!", "Credit Card Receipt Footer Message");
            // The service and deposit signature agreements carry identical default wording but
            // separate keys, so each can be edited on its own afterwards.
            UpdateCustomTextByKeyName("SIGNATURE_PAD_SERVICE_AGREEMENT", @"By selecting ""Next"" and providing my signature, I hereby acknowledge that I have read all the information provided to me, understand its contents and have received a copy if requested. I accept and consent to the terms and conditions presented. I further acknowledge that all the information provided by me is true and accurate to the best of my knowledge. My signature also constitutes approval and authorization to verify any of the provided information as part of due process for establishing the requested and provided services.", "Signature Pad Service Agreement");
            UpdateCustomTextByKeyName("SIGNATURE_PAD_DEPOSIT_AGREEMENT", @"By selecting ""Next"" and providing my signature, I hereby acknowledge that I have read all the information provided to me, understand its contents and have received a copy if requested. I accept and consent to the terms and conditions presented. I further acknowledge that all the information provided by me is true and accurate to the best of my knowledge. My signature also constitutes approval and authorization to verify any of the provided information as part of due process for establishing the requested and provided services.", "Signature Pad Deposit Agreement");
            UpdateCustomTextByKeyName("WORKFLOW_APPOINTMENT_REMINDER_EMAIL_SUBJECT", @"Appointment Reminder", "Virtual Receptionist Appointment Reminder Email Subject");
            UpdateCustomTextByKeyName("WORKFLOW_APPOINTMENT_REMINDER_SMS_SUBJECT", @"Appointment Reminder", "Virtual Receptionist Appointment Reminder Text Message Subject");
            UpdateCustomTextByKeyName("WORKFLOW_APPOINTMENT_CONFIRMATION_EMAIL_SUBJECT", "Appointment Confirmation", "Virtual Receptionist Appointment Reminder Email Subject");
            UpdateCustomTextByKeyName("WORKFLOW_APPOINTMENT_CONFIRMATION_SMS_SUBJECT", "Appointment Confirmation", "Virtual Receptionist Appointment Confirmation Text Message Subject");
            UpdateCustomTextByKeyName("WORKFLOW_AFTERCARE_EMAIL_SUBJECT", "Aftercare instructions for your new body modification", "Virtual Receptionist Aftercare Instructions Email Subject");
            UpdateCustomTextByKeyName("WORKFLOW_APPOINTMENT_CANCELLATION_SMS_SUBJECT", "Appointment Cancellation Alert", "Virtual Receptionist Appointment Cancellation Text Message Subject");
            UpdateCustomTextByKeyName("WORKFLOW_CONSENT_FORM_CUSTOMER_COPY_EMAIL_SUBJECT", "Copy of your recently signed consent form", "Virtual Receptionist Consent Form Customer Copy Email Subject");
            UpdateCustomTextByKeyName("WORKFLOW_SERVICE_FOLLOW_UP_EMAIL_SUBJECT", "Following up with your recent body modification", "Virtual Receptionist Service Follow Up Email Subject");
            UpdateCustomTextByKeyName("WORKFLOW_SERVICE_FOLLOW_UP_SMS_SUBJECT", "Following up with your recent body modification", "Virtual Receptionist Service Follow Up Text Message Subject");
            UpdateCustomTextByKeyName("WORKFLOW_NEW_CUSTOMER_EMAIL_SUBJECT", "Welcome", "Virtual Receptionist New Customer Welcome Email Subject");
            UpdateCustomTextByKeyName("SERVICEQUEUE_PAGE_SMS_TEXT", @"It's your turn! Please return to the studio as quickly as possible.", "Walk-in Queue Text Message");
        }
        /// <summary>
        /// Creates a Style with the given name when none matches. Found styles are left unchanged,
        /// and nothing is returned.
        /// </summary>
        private void UpdateStyleByName(string name) {
            // Exact-name lookup without the in-transaction flag. The lookup only matters if a
            // same-named style is already stored.
            var style = ObjectSpace.FindObject<Style>(new BinaryOperator(nameof(Style.Name), name));
            if (style == null) {
                style = ObjectSpace.CreateObject<Style>();
                style.Name = name;
            }
        }
        /// <summary>
        /// Seeds the default tattoo style list.
        /// </summary>
        private void UpdateStyles() {
            // This runs only when the Style table holds no rows at all. Because of that, each
            // UpdateStyleByName call below finds no stored match and creates a new style, and a
            // database with even one style receives none of these defaults.
            if (ObjectSpace.GetObjectsCount(typeof(Style), null) == 0) {
                UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Updating default styles...");
                UpdateStyleByName("Animal");
                UpdateStyleByName("Bioorganic");
                UpdateStyleByName("Black & Gray");
                UpdateStyleByName("Blackwork");
                UpdateStyleByName("Celebrity");
                UpdateStyleByName("Collaborative");
                UpdateStyleByName("Color");
                UpdateStyleByName("Cover Up");
                UpdateStyleByName("Custom");
                UpdateStyleByName("Evil");
                UpdateStyleByName("Flash");
                UpdateStyleByName("Flower");
                UpdateStyleByName("Half Sleeve");
                UpdateStyleByName("Heart");
                UpdateStyleByName("Lettering");
                UpdateStyleByName("Military");
                UpdateStyleByName("Miscellaneous");
                UpdateStyleByName("Movie");
                UpdateStyleByName("Music");
                UpdateStyleByName("Nature");
                UpdateStyleByName("New School");
                UpdateStyleByName("Ornamental Design");
                UpdateStyleByName("Portrait");
                UpdateStyleByName("Realistic");
                UpdateStyleByName("Religious");
                UpdateStyleByName("Skull");
                UpdateStyleByName("Sleeve");
                UpdateStyleByName("Spiritual");
                UpdateStyleByName("Traditional Asian");
                UpdateStyleByName("Traditional Old School");
                UpdateStyleByName("Tribal");
            }
        }
        /// <summary>
        /// Ensures a built-in payment type exists by name. The acceptance, cash-drawer and behavior
        /// settings apply only to a newly created row, so settings changed on an existing row
        /// survive reruns.
        /// </summary>
        private void UpdatePaymentTypeByName(string name, bool acceptedAsPayment = true, bool openCashDrawer = false, PaymentTypeBehaviorType behaviorType = PaymentTypeBehaviorType.Default) {
            // The true argument makes the search include objects created or changed in this
            // ObjectSpace but not yet committed, so a repeated name within one update resolves to
            // the row created earlier.
            var paymentType = ObjectSpace.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), name), true);
            // AcceptedAsPayment, OpenCashDrawer and BehaviorType are written only here, for a new
            // row.
            if (paymentType == null) {
                paymentType = ObjectSpace.CreateObject<PaymentType>();
                paymentType.Name = name;
                paymentType.AcceptedAsPayment = acceptedAsPayment;
                paymentType.OpenCashDrawer = openCashDrawer;
                paymentType.BehaviorType = behaviorType;
            }
            // Set on found rows as well, so every name passed here ends up flagged built-in.
            paymentType.IsBuiltInPaymentType = true;
        }
        /// <summary>
        /// Registers the default tenders, then makes sure at least one payment type carries the
        /// Cash behavior.
        /// </summary>
        private void UpdatePaymentTypes() {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, $"Updating default payment types...");
            // Cash is the only default that opens the cash drawer, and it is created with the Cash
            // behavior that the check below looks for.
            UpdatePaymentTypeByName("Cash", true, true, PaymentTypeBehaviorType.Cash);
            // Check is created with acceptedAsPayment false. On an existing Check row that flag is
            // not touched.
            UpdatePaymentTypeByName("Check", false, false, PaymentTypeBehaviorType.Check);
            UpdatePaymentTypeByName("American Express", true, false, PaymentTypeBehaviorType.CreditCard);
            UpdatePaymentTypeByName("MasterCard", true, false, PaymentTypeBehaviorType.CreditCard);
            UpdatePaymentTypeByName("Visa", true, false, PaymentTypeBehaviorType.CreditCard);
            UpdatePaymentTypeByName("Discover", true, false, PaymentTypeBehaviorType.CreditCard);
            UpdatePaymentTypeByName("Gift Card", true, false, PaymentTypeBehaviorType.GiftCard);
            // The search also covers uncommitted objects. A "Cash" row created a few lines up with
            // Cash behavior therefore counts, and the block below is skipped.
            var paymentType = ObjectSpace.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.BehaviorType), PaymentTypeBehaviorType.Cash), true);
            // The block is entered only when no payment type has Cash behavior. For example, an
            // older "Cash" row stored with another behavior was found by name above and kept its
            // behavior, so no row matches here.
            if (paymentType == null) {
                // The "Cash" call above leaves a row with that name in this ObjectSpace, either
                // found or newly created. This in-transaction name lookup picks that row up, and
                // its behavior is then switched to Cash.
                paymentType = ObjectSpace.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Cash"), true);
                paymentType.BehaviorType = PaymentTypeBehaviorType.Cash;
            }
        }
    }
}
