/*
 * Seeds and refreshes lookup data during a module database update: SMS gateways, customer sources,
 * return/refund and walkout reasons, medical conditions, required-field validation rules,
 * appointment labels and report records. Most lists use a pair of methods. A per-item method looks
 * a record up by name or key in the updater's shared ObjectSpace, creates it if it is missing, and
 * then sets its fields. A per-list method reports progress through UpdateStatus and calls the
 * per-item method once for each entry. Some lists are seeded only while their table is empty,
 * while others rewrite fields on every run. Report layouts are loaded from embedded resources, and
 * RenameReport and DeleteReport send SQL straight through ExecuteNonQueryCommand.
 */
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Validation;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.XtraReports.UI;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module {
	public partial class Updater : ModuleUpdater {

		/// <summary>
		/// Upsert keyed on the exact Name. A missing gateway is created, and Gateway is then
		/// overwritten on every call, so a changed host in the list reaches rows that already
		/// exist. Name itself is never changed for a record that was found.
		/// </summary>
		void UpdateSmsGatewayByName(string name, string gateway) {
			var dbObject = ObjectSpace.FindObject<SmsGateway>(new BinaryOperator("Name", name));
			if (dbObject == null) {
				dbObject = ObjectSpace.CreateObject<SmsGateway>();
				dbObject.Name = name;
			}
			dbObject.Gateway = gateway;
		}

		/// <summary>
		/// Unlike the sources and reasons, this list has no empty-table check, so it runs on every
		/// update and resets the host of every listed name. Gateways stored under names not listed
		/// here are left alone. Several carriers share one host, which is allowed because only Name
		/// is looked up.
		/// </summary>
		void UpdateSmsGateways() {
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating default SMS gateways...");
			UpdateSmsGatewayByName("3 River Wireless", "sms.3rivers.net");
			UpdateSmsGatewayByName("ACS Wireless", "paging.acswireless.com");
			UpdateSmsGatewayByName("Alaska Communications", "msg.acsalaska.com");
			UpdateSmsGatewayByName("Alltel", "message.alltel.com");
			UpdateSmsGatewayByName("Ameritech", "paging.acswireless.com");
			UpdateSmsGatewayByName("AT&T", "txt.att.net");
			UpdateSmsGatewayByName("Bell (Canada)", "txt.bell.ca");
			UpdateSmsGatewayByName("BellSouth", "bellsouth.cl");
			UpdateSmsGatewayByName("Blue Sky Frog", "blueskyfrog.com");
			UpdateSmsGatewayByName("Bluegrass Cellular", "sms.bluecell.com");
			UpdateSmsGatewayByName("Boost Mobile", "myboostmobile.com");
			UpdateSmsGatewayByName("BPL Mobile", "bplmobile.com");
			UpdateSmsGatewayByName("Carolina West Wireless", "cwwsms.com");
			UpdateSmsGatewayByName("Cellcom", "cellcom.quiktxt.com");
			UpdateSmsGatewayByName("Cellular One", "mobile.celloneusa.com");
			UpdateSmsGatewayByName("Cellular South", "csouth1.com");
			UpdateSmsGatewayByName("Centennial Wireless", "cwemail.com");
			UpdateSmsGatewayByName("CenturyTel", "messaging.centurytel.net");
			UpdateSmsGatewayByName("Clearnet", "msg.clearnet.com");
			UpdateSmsGatewayByName("Cleartalk Wireless", "sms.cleartalk.us");
			UpdateSmsGatewayByName("Comcast", "comcastpcs.textmsg.com");
			UpdateSmsGatewayByName("Corr Wireless Communications", "corrwireless.net");
			UpdateSmsGatewayByName("Cricket", "sms.mycricket.com");
			UpdateSmsGatewayByName("Dobson", "mobile.dobson.net");
			UpdateSmsGatewayByName("Edge Wireless", "sms.edgewireless.com");
			UpdateSmsGatewayByName("Fido", "fido.ca");
			UpdateSmsGatewayByName("Google Fi", "msg.fi.google.com");
			UpdateSmsGatewayByName("Golden Telecom", "sms.goldentele.com");
			UpdateSmsGatewayByName("Helio", "messaging.sprintpcs.com");
			UpdateSmsGatewayByName("Houston Cellular", "text.houstoncellular.net");
			UpdateSmsGatewayByName("Idea Cellular", "ideacellular.net");
			UpdateSmsGatewayByName("Illinois Valley Cellular", "ivctext.com");
			UpdateSmsGatewayByName("Inland Cellular Telephone", "inlandlink.com");
			UpdateSmsGatewayByName("Koodo Mobile", "msg.telus.com");
			UpdateSmsGatewayByName("MCI", "pagemci.com");
			UpdateSmsGatewayByName("Metrocall", "page.metrocall.com");
			UpdateSmsGatewayByName("Metro PCS", "mymetropcs.com");
			UpdateSmsGatewayByName("Microcell", "fido.ca");
			UpdateSmsGatewayByName("Midwest Wireless", "clearlydigital.com");
			UpdateSmsGatewayByName("Mobilcomm", "mobilecomm.net");
			UpdateSmsGatewayByName("MTS", "text.mtsmobility.com");
			UpdateSmsGatewayByName("Nextel", "messaging.nextel.com");
			UpdateSmsGatewayByName("nTelos", "pcs.ntelos.com");
			UpdateSmsGatewayByName("OnlineBeep", "onlinebeep.net");
			UpdateSmsGatewayByName("PCS One", "pcsone.net");
			UpdateSmsGatewayByName("President's Choice", "txt.bell.ca");
			UpdateSmsGatewayByName("Public Service Cellular", "sms.pscel.com");
			UpdateSmsGatewayByName("Qwest", "qwestmp.com");
			UpdateSmsGatewayByName("Rogers AT&T Wireless", "pcs.rogers.com");
			UpdateSmsGatewayByName("Rogers Canada", "pcs.rogers.com");
			UpdateSmsGatewayByName("Satellink", "satellink.net");
			UpdateSmsGatewayByName("Southwestern Bell", "email.swbw.com");
			UpdateSmsGatewayByName("Sprint", "messaging.sprintpcs.com");
			UpdateSmsGatewayByName("Sumcom", "tms.suncom.com");
			UpdateSmsGatewayByName("Surewest Communicaitons", "mobile.surewest.com");
			UpdateSmsGatewayByName("T-Mobile", "tmomail.net");
			UpdateSmsGatewayByName("Telus", "msg.telus.com");
			UpdateSmsGatewayByName("Tracfone", "txt.att.net");
			UpdateSmsGatewayByName("Triton", "tms.suncom.com");
			UpdateSmsGatewayByName("Unicel", "utext.com");
			UpdateSmsGatewayByName("US Cellular", "email.uscc.net");
			UpdateSmsGatewayByName("Solo Mobile", "txt.bell.ca");
			UpdateSmsGatewayByName("Spectrum", "vtext.com");
			UpdateSmsGatewayByName("Sprint", "messaging.sprintpcs.com");
			UpdateSmsGatewayByName("Straight Talk", "vtext.com");
			UpdateSmsGatewayByName("Sumcom", "tms.suncom.com");
			UpdateSmsGatewayByName("Surewest Communicaitons", "mobile.surewest.com");
			UpdateSmsGatewayByName("T-Mobile", "tmomail.net");
			UpdateSmsGatewayByName("Teleflip", "teleflip.com");
			UpdateSmsGatewayByName("Telus", "msg.telus.com");
			UpdateSmsGatewayByName("Triton", "tms.suncom.com");
			UpdateSmsGatewayByName("Unicel", "utext.com");
			UpdateSmsGatewayByName("US Cellular", "email.uscc.net");
			UpdateSmsGatewayByName("US West", "uswestdatamail.com");
			UpdateSmsGatewayByName("Verizon", "vtext.com");
			UpdateSmsGatewayByName("Viaero Wirless", "viaerosms.com");
			UpdateSmsGatewayByName("Virgin Mobile", "vmobl.com");
			UpdateSmsGatewayByName("Virgin Mobile Canada", "vmobile.ca");
			UpdateSmsGatewayByName("West Central Wireless", "sms.wcc.net");
			UpdateSmsGatewayByName("Western Wireless", "cellularonewest.com");
			UpdateSmsGatewayByName("Wind Mobile", "text.windmobile.ca");
			UpdateSmsGatewayByName("Xfinity Mobile", "vtext.com");
			UpdateSmsGatewayByName("XIT Communications", "sms.xit.net");
		}

		/// <summary>
		/// Insert-only, unlike the other per-item methods. An existing source is returned from
		/// untouched, so edits made to it in the application survive updates.
		/// </summary>
		void UpdateSourceByName(string name) {
			var dbObject = ObjectSpace.FindObject<Source>(new BinaryOperator("Name", name));
			if (dbObject != null) return;
			dbObject = ObjectSpace.CreateObject<Source>();
			dbObject.Name = name;
		}

		void UpdateSources() {
			// Seeds only when the Source table has no rows at all. For example, a database holding
			// a single user-made "Radio" source gets none of the names below, so names added to
			// this list never reach a database that already has sources.
			if (ObjectSpace.GetObjectsCount(typeof(Source), null) > 0) return;
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating default sources...");
			UpdateSourceByName("Advertisement");
			UpdateSourceByName("Bing");
			UpdateSourceByName("Convention");
			UpdateSourceByName("Facebook");
			UpdateSourceByName("Friend");
			UpdateSourceByName("Google");
			UpdateSourceByName("Instagram");
			UpdateSourceByName("Magazine");
			UpdateSourceByName("Newspaper");
			UpdateSourceByName("Past Customer");
			UpdateSourceByName("Radio");
			UpdateSourceByName("Referral");
			UpdateSourceByName("Search Engine");
			UpdateSourceByName("Sticker");
			UpdateSourceByName("Television");
			UpdateSourceByName("Twitter");
			UpdateSourceByName("Walk-In");
			UpdateSourceByName("Word of mouth");
			UpdateSourceByName("Yahoo");
			UpdateSourceByName("Yellow Pages");
			UpdateSourceByName("Yelp");
			UpdateSourceByName("YouTube");
		}

		/// <summary>
		/// Upsert by Name. RequireReasonText is rewritten on every call, and the default of false
		/// clears the flag on any reason called without it.
		/// </summary>
		void UpdateReturnRefundReasonByName(string name, bool requireText = false) {
			var dbObject = ObjectSpace.FindObject<ReturnRefundReason>(new BinaryOperator("Name", name));
			if (dbObject == null) {
				dbObject = ObjectSpace.CreateObject<ReturnRefundReason>();
				dbObject.Name = name;
			}
			dbObject.RequireReasonText = requireText;
		}

		void UpdateReturnRefundReasons() {
			// Same empty-table check as UpdateSources: once any reason exists, none of these
			// entries are created or updated again.
			if (ObjectSpace.GetObjectsCount(typeof(ReturnRefundReason), null) > 0) return;
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating default return/refund reasons...");
			UpdateReturnRefundReasonByName("Retail Return", false);
			UpdateReturnRefundReasonByName("Improper Technique", false);
			UpdateReturnRefundReasonByName("Service Canceled", false);
			UpdateReturnRefundReasonByName("Incorrect Charge", false);
			UpdateReturnRefundReasonByName("Customer Changed Mind", false);
			// "Other" is the only reason here with requireText set to true, so choosing it demands
			// an explanation in RequireReasonText terms while the fixed reasons do not.
			UpdateReturnRefundReasonByName("Other", true);
		}

		/// <summary>
		/// Same upsert pattern as UpdateReturnRefundReasonByName, with RequireReasonText
		/// overwritten on each call.
		/// </summary>
		void UpdateWalkoutReasonByName(string name, bool requireText = false) {
			var dbObject = ObjectSpace.FindObject<WalkoutReason>(new BinaryOperator("Name", name));
			if (dbObject == null) {
				dbObject = ObjectSpace.CreateObject<WalkoutReason>();
				dbObject.Name = name;
			}
			dbObject.RequireReasonText = requireText;
		}

		void UpdateWalkoutReasons() {
			// Skipped entirely once any walkout reason exists, so the list seeds new databases
			// only.
			if (ObjectSpace.GetObjectsCount(typeof(WalkoutReason), null) > 0) return;
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating default walkout reasons...");
			UpdateWalkoutReasonByName("Walk-in wait too long", false);
			UpdateWalkoutReasonByName("Walk-in unavailable", false);
			UpdateWalkoutReasonByName("Appointment wait too long", false);
			UpdateWalkoutReasonByName("Preferred time(s) unavailable", false);
			UpdateWalkoutReasonByName("Preferred artist unavailable", false);
			UpdateWalkoutReasonByName("Preferred artist book closed", false);
			UpdateWalkoutReasonByName("Piercing unavailable", false);
			UpdateWalkoutReasonByName("Price shopping", false);
			UpdateWalkoutReasonByName("Too expensive", false);
			UpdateWalkoutReasonByName("Retail not in stock/unavailable", false);
			UpdateWalkoutReasonByName("Other", true);
		}

		/// <summary>
		/// Upsert by Name only, so a name maps to one record whatever its type.
		/// MedicalConditionType is overwritten on each call and defaults to Condition.
		/// </summary>
		void UpdateMedicalConditionByName(string name, MedicalConditionType medicalConditionType = MedicalConditionType.Condition) {
			var dbObject = ObjectSpace.FindObject<MedicalCondition>(new BinaryOperator("Name", name));
			if (dbObject == null) {
				dbObject = ObjectSpace.CreateObject<MedicalCondition>();
				dbObject.Name = name;
			}
			dbObject.MedicalConditionType = medicalConditionType;
		}

		/// <summary>
		/// Passing ignorePrecheck as true bypasses the empty-table check and reapplies the whole
		/// list, resetting the type of every listed name even when rows already exist.
		/// </summary>
		void UpdateMedicalConditions(bool ignorePrecheck = false) {
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating default medical conditions...");
			// The status message is written before this check, so it appears in the log even when
			// the list is skipped.
			if (!ignorePrecheck && ObjectSpace.GetObjectsCount(typeof(MedicalCondition), null) > 0) return;

			// Entries are grouped by type: allergies first, then diseases, then general
			// conditions.
			UpdateMedicalConditionByName("Antibiotics", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Metals", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Soaps", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Latex", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Alcohol", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Cosmetics", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Adhesives", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Petroleum", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Lanolin Oil", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Lidocaine", MedicalConditionType.Allergy);
			UpdateMedicalConditionByName("Shellfish", MedicalConditionType.Allergy);

			UpdateMedicalConditionByName("Hepatitis", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Tuberculosis", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Gonorrhea", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("HIV/AIDS", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Syphilis", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Herpes", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Staphylococcus", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Autoimmunity", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Asthma", MedicalConditionType.Disease);
			UpdateMedicalConditionByName("Infections", MedicalConditionType.Disease);

			UpdateMedicalConditionByName("Heart Disease", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("High Blood Pressure", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Diabetes", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Pregnant", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Prone to Fainting", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Skin Disease/Rash", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Hepatitis", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Hemophilia", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Epilepsy", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Prone to Scarring/Keloid", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Psoriasis", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Blood Thinners", MedicalConditionType.Condition);
			UpdateMedicalConditionByName("Eczema", MedicalConditionType.Condition);
		}

		/// <summary>
		/// Two lookups run. builtInRule is any active required-field rule for the same ObjectType
		/// (compared by full type name) and Property, and dbObject is this rule found by its Id.
		/// Id, Active and ResultType are set only when the rule is created, so a later admin change
		/// to activation or severity is kept. Every other field, including IsBuiltInRule, is
		/// rewritten on each run. The new rule becomes active only if active is requested and no
		/// active rule already covers that property. For example, if Customer.LastName already has
		/// an active rule, this one is created inactive.
		/// </summary>
		void UpdateRuleRequiredFieldPersistent(Type objectType, string id, string name, string property, ValidationResultType resultType, string customMessageTemplate = null, string targetCriteria = null, bool invertResult = false, bool skipNullOrEmptyValues = false, string contextIds = "Save", bool active = false) {
			var builtInRule = ObjectSpace.FindObject<RuleRequiredFieldPersistent>(new GroupOperator(GroupOperatorType.And,
				new BinaryOperator("ObjectType", objectType.FullName), new BinaryOperator("Property", property), new BinaryOperator("Active", true)));
			var dbObject = ObjectSpace.FindObject<RuleRequiredFieldPersistent>(new BinaryOperator("Id", id));
			if (dbObject == null) {
				dbObject = ObjectSpace.CreateObject<RuleRequiredFieldPersistent>();
				dbObject.Id = id;
				dbObject.Active = active && builtInRule == null;
				dbObject.ResultType = resultType;
			}
			dbObject.RuleName = name;
			dbObject.ObjectTypeCore = objectType;
			dbObject.Property = property;
			dbObject.TargetCriteria = targetCriteria;
			dbObject.InvertResult = invertResult;
			dbObject.ContextIDs = contextIds;
			dbObject.CustomMessageTemplate = customMessageTemplate;
			dbObject.SkipNullOrEmptyValues = skipNullOrEmptyValues;
			dbObject.IsBuiltInRule = true;
		}

		/// <summary>
		/// Optional arguments are positional: message template, target criteria, invert,
		/// skip-empty, context IDs, then active. Calls that stop before active leave it false, so
		/// those rules are created disabled. The signature rule uses the "ServiceSale" context, so
		/// it is checked only when that validation context runs and not on Save.
		/// </summary>
		void UpdateRuleRequiredFields() {
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating required field rules...");

			// Customer
			UpdateRuleRequiredFieldPersistent(typeof(Customer), "BuiltIn_Customer.LastName", "Customer last name required", "LastName", ValidationResultType.Error, null, null, false, false, "Save", true);
			// A Warning result with an override message. Because active keeps its default of
			// false, this rule starts inactive until enabled.
			UpdateRuleRequiredFieldPersistent(typeof(Customer), "BuiltIn_Customer.Email", "Customer email address recommended", "Email", ValidationResultType.Warning, "Email address is recommended");
			// Same pattern as the email rule: a warning template, created inactive.
			UpdateRuleRequiredFieldPersistent(typeof(Customer), "BuiltIn_Customer.MobilePhoneNumber", "Customer mobile phone recommended", "MobilePhoneNumber", ValidationResultType.Warning, "Mobile phone number is recommended");
			// Targets LocationCustomer rather than Customer, so the source is recommended per
			// location record.
			UpdateRuleRequiredFieldPersistent(typeof(LocationCustomer), "BuiltIn_LocationCustomer.Source", "Customer source recommended", "Source", ValidationResultType.Warning, "Source is recommended. Please find out where the customer heard about us.");

			// Service
			UpdateRuleRequiredFieldPersistent(typeof(Service), "BuiltIn_Service.Area", "Service placement area is required", "Area", ValidationResultType.Error);
			// The target criteria limit this rule to services whose service type family is
			// 'Tattoo'. Other services may leave DesignDescription empty.
			UpdateRuleRequiredFieldPersistent(typeof(Service), "BuiltIn_Service.DesignDescription", "Service design description is required", "DesignDescription", ValidationResultType.Error, null, "[ServiceType.ServiceTypeFamily] = 'Tattoo'");

			// Employee
			UpdateRuleRequiredFieldPersistent(typeof(Employee), "BuiltIn_Employee.LastName", "Employee last name is required", "LastName", ValidationResultType.Error, null, "[IsBuiltInAccount] = False", false, false, "Save", true);

			// Service (Sale)
			UpdateRuleRequiredFieldPersistent(typeof(Service), "BuiltIn_Service.CustomerSignatureImage", "Customer signature is required", "CustomerSignatureImage", ValidationResultType.Error, "The customer has not signed the consent form for this service", "[LocationServiceType.ConsentForm] is not null", false, false, "ServiceSale");
		}

		/// <summary>
		/// Labels are keyed by type plus name, so the same name can exist once as a Label and once
		/// as a Status. Index, the built-in flag and the initial colour are set only when a record
		/// is created, so user edits to non-built-in labels persist across updates.
		/// </summary>
		void UpdateAppointmentLabelByName(AppointmentLabelType appointmentLabelType, string name, int index, Color color, bool isBuiltInAppointmentLabel) {
			var dbObject = ObjectSpace.FindObject<AppointmentLabel>(new GroupOperator(GroupOperatorType.And, new BinaryOperator("AppointmentLabelType", appointmentLabelType), new BinaryOperator("Name", name)));
			if (dbObject == null) {
				dbObject = ObjectSpace.CreateObject<AppointmentLabel>();
				dbObject.AppointmentLabelType = appointmentLabelType;
				dbObject.Name = name;
				dbObject.Index = index;
				dbObject.IsBuiltInAppointmentLabel = isBuiltInAppointmentLabel;
                dbObject.Argb = color;
            }
			if (isBuiltInAppointmentLabel)  // Always update color of built-in appointment labels.
				dbObject.Argb = color;
		}

		/// <summary>
		/// The first three built-in labels are processed on every run, before the count check.
		/// Indexes are numbered separately per type: Label uses 0 to 6 and Status uses 0 to 3.
		/// </summary>
		void UpdateAppointmentLabels() {
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating default appointment labels...");

			UpdateAppointmentLabelByName(AppointmentLabelType.Label, "None", 0, DevExpress.Utils.DXSystemColors.Window, true);
			UpdateAppointmentLabelByName(AppointmentLabelType.Label, "Consultation", 1, Color.FromArgb(85, 171, 229), true);
			UpdateAppointmentLabelByName(AppointmentLabelType.Status, "Busy", 0, Color.FromArgb(79, 129, 189), true);
			// The remaining labels go through the same emptiness test as the other lookup lists,
			// applied after the three labels above have been processed.
			if (ObjectSpace.GetObjectsCount(typeof(AppointmentLabel), null) > 0) return;

			UpdateAppointmentLabelByName(AppointmentLabelType.Label, "New", 2, Color.FromArgb(95, 190, 125), false);
			UpdateAppointmentLabelByName(AppointmentLabelType.Label, "Work in Progress", 3, Color.FromArgb(225, 140, 0), false);
			UpdateAppointmentLabelByName(AppointmentLabelType.Label, "Final Session", 4, Color.FromArgb(168, 149, 226), false);
			UpdateAppointmentLabelByName(AppointmentLabelType.Label, "Personal", 5, Color.FromArgb(229, 185, 183), false);
			UpdateAppointmentLabelByName(AppointmentLabelType.Label, "Vacation", 6, Color.FromArgb(240, 125, 136), false);
			// "Free" is marked built-in, but because it sits after the count check, its colour
			// refresh happens only when this part of the method runs.
			UpdateAppointmentLabelByName(AppointmentLabelType.Status, "Free", 1, DevExpress.Utils.DXSystemColors.Window, true);
			UpdateAppointmentLabelByName(AppointmentLabelType.Status, "Confirmed", 2, Color.FromArgb(155, 187, 89), false);
			UpdateAppointmentLabelByName(AppointmentLabelType.Status, "Out of Studio", 3, Color.FromArgb(192, 80, 77), false);
		}

		/// <summary>
		/// Upserts a ReportData record by its display name and replaces its stored layout with the
		/// one in an embedded resource of this assembly. Any exception is caught and logged through
		/// UpdateStatus, so one failing report does not stop the rest of the update. resourceName
		/// must be the full manifest resource name.
		/// </summary>
		void CreateReport(string reportName, string resourceName, bool isInplaceReport) {
			try {
				// Underscores become a comma and a space, so "Sales_Summary" is stored and looked
				// up as "Sales, Summary". The lookup below and the saved name both use this
				// converted value.
				reportName = reportName.Replace("_", ", ");  // Hack for serialized names
				// Check if a report with this name exists
				var reportData = ObjectSpace.FindObject<ReportData>(new BinaryOperator("Name", reportName));
				// Reusing an existing record means a rerun overwrites the layout instead of adding
				// a second report with the same name.
				if (reportData == null)
					reportData = ObjectSpace.CreateObject<ReportData>();
				reportData.IsInplaceReport = isInplaceReport;
				// The report is bound to the same ObjectSpace so SaveReport writes into the record
				// found or created above. The using block disposes the report once it is saved.
				using (var report = new XafReport { ReportName = reportName, ObjectSpace = ObjectSpace }) {
					report.LoadLayout(GetType().Assembly.GetManifestResourceStream(resourceName));
					reportData.SaveReport(report);   // Save report type to ObjectSpace.
				}
			}
			catch (Exception e) {
				// reportName here is the already converted name, so log messages show the stored
				// form rather than the argument as passed.
				UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Error creating {0}. {1} {2}", reportName, e.GetType().Name, e.Message);
			}
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal: O'Brien
		/// becomes O''Brien. A null value stays null, and string concatenation then inserts it as
		/// empty text.
		/// </summary>
		static string EscapeSqlLiteral(string value) {
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Runs raw SQL against the ReportData table, outside the ObjectSpace. Every row whose Name
		/// exactly equals the old name is renamed.
		/// </summary>
		void RenameReport(String oldReportName, String newReportName) {
			ExecuteNonQueryCommand("Update ReportData Set Name = '" + EscapeSqlLiteral(newReportName) + "' Where Name = '" + EscapeSqlLiteral(oldReportName) + "'", true);
		}

		/// <summary>
		/// Removes every ReportData row with this exact name through direct SQL, not through the
		/// ObjectSpace.
		/// </summary>
		void DeleteReport(string reportName) {
			ExecuteNonQueryCommand("Delete from ReportData where Name = '" + EscapeSqlLiteral(reportName) + "'", true);
		}


		/// <summary>
		/// Fills only empty receipt assignments, so a report chosen for a location is never
		/// replaced. If no report with the given name exists, FindObject returns null and the field
		/// stays empty until a later run finds one. The names must match the converted names that
		/// CreateReport stores.
		/// </summary>
		void UpdateDefaultReportsAndTemplates() {
			UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Assigning default reports and templates...");
			// Locations
			foreach (var location in ObjectSpace.GetObjects<Location>()) {
				if (location.CustomerInvoiceReceipt == null)
					location.CustomerInvoiceReceipt = ObjectSpace.FindObject<ReportData>(new BinaryOperator("Name", "Invoice Receipt"));
				if (location.DepositCreditReceipt == null)
					location.DepositCreditReceipt = ObjectSpace.FindObject<ReportData>(new BinaryOperator("Name", "Deposit Credit Receipt"));
			}
		}
  }
}
