/*
 * Seeds and refreshes built-in data during a database update, and provides raw SQL helpers for
 * schema migrations. It loads report, template and dashboard resources embedded in the assembly,
 * ensures four languages and two KPI scorecards, and fills empty per-location workflow template
 * slots. Most seeding methods look an object up by name, create it only when missing, then
 * overwrite its fields, so a rerun refreshes data instead of duplicating it. The resource-driven
 * methods scan the executing assembly's manifest resource names and pick entries by a folder name
 * inside the path. The SQL helpers build SQL Server statements by concatenation, escaping text
 * through SqlLiteral and SqlIdentifier, and most of them swallow failures so a step can rerun
 * against an already migrated database.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base.Tracing;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Kpi;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.XtraScheduler;
using DevExpress.Persistent.BaseImpl;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Managers;

namespace ZalnoRo.ExpressApp.Module
{
    // For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.Updating.ModuleUpdater
    public partial class Updater : ModuleUpdater
    {
        private void UpdateDefaultWorkflowOptions()
        {
            // MethodBase.GetCurrentMethod().Name supplies the calling method's name to the status
            // message, here "UpdateDefaultWorkflowOptions".
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Assigning default workflow options...");
            // Each location gets its own options object, and existing template choices are kept,
            // because only null slots are filled.
            foreach (Location location in ObjectSpace.GetObjects<Location>())
            {
                if(location.WorkflowOptions == null)
                {
                    // A location without options gets a fresh, empty options object, so every null
                    // check that follows reads it without a null reference.
                    location.WorkflowOptions = ObjectSpace.CreateObject<WorkflowOptions>();
                }
                if (location.WorkflowOptions.AppointmentReminderEmailTemplate == null)
                {
                    // When no template carries this exact name, GetTemplateByName yields null and
                    // the slot stays empty, so a later run can fill it once the template exists.
                    location.WorkflowOptions.AppointmentReminderEmailTemplate = GetTemplateByName("Appointment Reminder Email (RENSATIX)");
                }
                if (location.WorkflowOptions.AppointmentReminderSmsTemplate == null)
                {
                    location.WorkflowOptions.AppointmentReminderSmsTemplate = GetTemplateByName("Appointment Reminder Text Message (RENSATIX)");
                }
                if (location.WorkflowOptions.AftercareInstructionsEmailTemplate == null)
                {
                    location.WorkflowOptions.AftercareInstructionsEmailTemplate = GetTemplateByName("Aftercare Instructions Email Body (RENSATIX)");
                }
                if (location.WorkflowOptions.AppointmentCancellationSmsTemplate == null)
                {
                // Matching is by exact Name, so renaming a built-in template resource stops these
                // assignments from finding it.
                location.WorkflowOptions.AppointmentCancellationSmsTemplate = GetTemplateByName("Appointment Cancellation Text Message (RENSATIX)");
                }
                if (location.WorkflowOptions.ConsentFormCustomerCopyEmailTemplate == null)
                {
                    location.WorkflowOptions.ConsentFormCustomerCopyEmailTemplate = GetTemplateByName("Consent Form Customer Copy Email Body (RENSATIX)");
                }
                if (location.WorkflowOptions.ServiceFollowUpEmailTemplate == null)
                {
                    location.WorkflowOptions.ServiceFollowUpEmailTemplate = GetTemplateByName("Service Follow Up Email (RENSATIX)");
                }
                if (location.WorkflowOptions.ServiceFollowUpSmsTemplate == null)
                {
                    location.WorkflowOptions.ServiceFollowUpSmsTemplate = GetTemplateByName("Service Follow Up Text Message (RENSATIX)");
                }
                if (location.WorkflowOptions.NewCustomerEmailTemplate == null)
                {
                    location.WorkflowOptions.NewCustomerEmailTemplate = GetTemplateByName("New Customer Email (RENSATIX)");
                }
                if (location.WorkflowOptions.AppointmentConfirmationEmailTemplate == null)
                {
                    location.WorkflowOptions.AppointmentConfirmationEmailTemplate = GetTemplateByName("Appointment Confirmation Email (RENSATIX)");
                }
                if (location.WorkflowOptions.AppointmentConfirmationSmsTemplate == null)
                {
                    location.WorkflowOptions.AppointmentConfirmationSmsTemplate = GetTemplateByName("Appointment Confirmation Text Message (RENSATIX)");
                }
            }
        }

        /// <summary>
        /// Report resources are told apart by their path: those under an InplaceReports folder go
        /// to CreateReport with true as the last argument, and all others with false.
        /// </summary>
        private void UpdateReports()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default reports...");
            Array.ForEach(Assembly.GetExecutingAssembly().GetManifestResourceNames(), resName =>
            {
                if (resName.Contains("EmbeddedReports"))
                {
                    // Drops the file extension, so "Ns.EmbeddedReports.Sales.repx" becomes
                    // "Ns.EmbeddedReports.Sales".
                    string name = resName.Remove(resName.LastIndexOf('.'));
                    if(resName.Contains("InplaceReports"))
                    {
                        // Skips 31 characters past the start of "EmbeddedReports", the length of
                        // "EmbeddedReports.InplaceReports.", so
                        // "Ns.EmbeddedReports.InplaceReports.Invoice" yields "Invoice" when that
                        // folder sits directly below EmbeddedReports.
                        name = name.Substring(name.IndexOf("EmbeddedReports") + 31);
                        // An empty remainder means the resource path ended at the folder itself,
                        // and nothing is created for it.
                        if (!String.IsNullOrEmpty(name))
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default reports > " + name);
                            CreateReport(name, resName, true);
                        }
                    } 
                    else 
                    {
                        // Skips the 16 characters of "EmbeddedReports.", so
                        // "Ns.EmbeddedReports.Sales" yields "Sales".
                        name = name.Substring(name.IndexOf("EmbeddedReports") + 16);
                        if (!String.IsNullOrEmpty(name))
                        {
                            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default reports > " + name);
                            CreateReport(name, resName, false);
                        }
                    }

                }

            });
        }

        /// <summary>
        /// Returns null when no template has this name. If several share it, FindObject returns
        /// just one of them.
        /// </summary>
        private Template GetTemplateByName(string templateName)
        {
            return ObjectSpace.FindObject<Template>(new BinaryOperator("Name", templateName));
        }

        /// <summary>
        /// Loads one serialized template from an embedded resource and upserts it by Name. Every
        /// descriptive field is overwritten and the template is marked built-in, so edits users
        /// make to those fields are replaced on each run.
        /// </summary>
        public void CreateTemplate(string resourceName)
        {
            var xmlTemplate = TemplateManager.GetXmlTemplateFromSerializedXml(GetType().Assembly.GetManifestResourceStream(resourceName));
            // A resource that doesn't deserialize to a template is skipped without error.
            if (xmlTemplate != null)
            {
                Template template = ObjectSpace.FindObject<Template>(new BinaryOperator("Name", xmlTemplate.Name));
                if (template == null)
                {
                    template = ObjectSpace.CreateObject<Template>();
                    template.Name = xmlTemplate.Name;
                }
                template.KeyName = xmlTemplate.KeyName;
                template.IsBuiltInTemplate = true;
                template.Author = xmlTemplate.Author;
                template.ObjectTypeName = xmlTemplate.ObjectTypeName;
                template.SnxBytes = xmlTemplate.SnxBytes;
                // Selects only locations whose Oid is not already in the template's Locations, so
                // a rerun links locations added since the last run without adding duplicate links.
                foreach(Location location in ObjectSpace.GetObjects<Location>(new NotOperator(new InOperator("Oid", template.Locations))))
                {
                    template.Locations.Add(location);
                }
            }
        }

        /// <summary>
        /// Every resource whose name contains "EmbeddedTemplates" is handed to CreateTemplate with
        /// its full resource name.
        /// </summary>
        private void UpdateTemplates()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default templates...");
            Array.ForEach(Assembly.GetExecutingAssembly().GetManifestResourceNames(), resName =>
            {
                if (resName.Contains("EmbeddedTemplates"))
                {
                    CreateTemplate(resName);
                }
            });
        }

        /// <summary>
        /// Upserts a language by Name and always sets the built-in flag, so a language a user
        /// created earlier under the same name becomes built-in.
        /// </summary>
        private void UpdateLanguageByName(string name)
        {
            Language language = ObjectSpace.FindObject<Language>(new BinaryOperator("Name", name));
            if (language == null)
            {
                language = ObjectSpace.CreateObject<Language>();
                language.Name = name;
            }
            language.IsBuiltInLanguage = true;
        }

        private void UpdateLanguages()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default languages...");
            UpdateLanguageByName("English");
            UpdateLanguageByName("Spanish");
            UpdateLanguageByName("French");
            UpdateLanguageByName("Italian");
        }  

        public void CreateDashboard(string resourceName, string dashboardName)
        {
            // The full manifest resource name locates the dashboard data, and dashboardName is the
            // short name derived in UpdateDashboards.
            DashboardManager.AddDashboardDataFromResources<DashboardData>(ObjectSpace, dashboardName, GetType().Assembly, resourceName);
        }

        private void UpdateDashboards()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default dashboards...");
            // Only resources with "EmbeddedDashboards" in their name are processed, and each
            // yields one dashboard.
            Array.ForEach(Assembly.GetExecutingAssembly().GetManifestResourceNames(), resName =>
            {
                if (resName.Contains("EmbeddedDashboards"))
                {
                    string name = resName.Remove(resName.LastIndexOf('.'));
                    // Skips the 19 characters of "EmbeddedDashboards.", so
                    // "Ns.EmbeddedDashboards.Overview.xml", with its extension already removed,
                    // yields "Overview".
                    name = name.Substring(name.IndexOf("EmbeddedDashboards") + 19);
                    if (!String.IsNullOrEmpty(name))
                    {
                        UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default dashboards > " + name);
                        CreateDashboard(resName, name);
                    }
                }
            });
        }

        /// <summary>
        /// Upserts a KPI definition by Name and assigns every property on each call. Any argument
        /// left out resets that property to its default, for example GreenZone and RedZone to 0 and
        /// SuppressedSeries to null, so values edited by users are replaced.
        /// </summary>
        private KpiDefinition UpdateKpiDefinitionByName(string name, Type targetObjectType = null, bool active = true, bool compare = false, string criteria = null, Direction direction = Direction.Rise, string expression = null, IDateRange range = null, IDateRange rangeToCompare = null, TimeIntervalType measurementFrequency = TimeIntervalType.Week, string suppressedSeries = null, float greenZone = 0, float redZone = 0)
        {
            KpiDefinition kpiDefinition = ObjectSpace.FindObject<KpiDefinition>(new BinaryOperator("Name", name));
            if (kpiDefinition == null)
            {
                kpiDefinition = ObjectSpace.CreateObject<KpiDefinition>();
                kpiDefinition.Name = name;
            }
            kpiDefinition.TargetObjectType = targetObjectType;
            kpiDefinition.Active = active;
            kpiDefinition.Compare = compare;
            kpiDefinition.Criteria = criteria;
            kpiDefinition.Direction = direction;
            kpiDefinition.Expression = expression;
            kpiDefinition.GreenZone = greenZone;
            kpiDefinition.Range = range;
            kpiDefinition.RangeToCompare = rangeToCompare;
            kpiDefinition.RedZone = redZone;
            kpiDefinition.SuppressedSeries = suppressedSeries;
            kpiDefinition.MeasurementFrequency = measurementFrequency;
            return kpiDefinition;
        }

        /// <summary>
        /// Builds the two scorecards in sequence. Each one clears its indicators and re-adds them,
        /// so the result does not depend on earlier runs.
        /// </summary>
        private void UpdateKpi()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default KPI definitions and scorecards...");
            UpdateServiceScorecard();
            UpdateLocationPayoutScorecard();
        }

        private void UpdateLocationPayoutScorecard()
        {
            var kpiScorecard = UpdateKpiScorecardByName("Location Payout Scorecard");
            // The indicator list is emptied first so the Add calls below don't stack up duplicates
            // on each update. Removing index 0 until the count hits zero avoids changing a
            // collection while enumerating it.
            while (kpiScorecard.Indicators.Count > 0)
            {
                kpiScorecard.Indicators.Remove(kpiScorecard.Indicators[0]);
            }

            // The criteria keep Services whose StartOn falls between the range bounds. Each period
            // compares against a matching earlier period, for example "Today" against
            // "DayYearAgo", with the measurement frequency following the period length.
            KpiDefinition kpiDefinitionTodayLocationPayout = UpdateKpiDefinitionByName("Today's location payout", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(LocationPayout)", range: DateRangeRepository.FindRange("Today"), rangeToCompare: DateRangeRepository.FindRange("DayYearAgo"), measurementFrequency: TimeIntervalType.Day);
            // The scorecard holds each definition's KpiInstance, not the definition itself.
            kpiScorecard.Indicators.Add(kpiDefinitionTodayLocationPayout.KpiInstance);

            KpiDefinition kpiDefinitionWeekLocationPayout = UpdateKpiDefinitionByName("This week to date location payout", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(LocationPayout)", range: DateRangeRepository.FindRange("ThisWeekToDate"), rangeToCompare: DateRangeRepository.FindRange("LastWeekToDate"), measurementFrequency: TimeIntervalType.Week);
            kpiScorecard.Indicators.Add(kpiDefinitionWeekLocationPayout.KpiInstance);

            KpiDefinition kpiDefinitionMonthLocationPayout = UpdateKpiDefinitionByName("This month to date location payout", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(LocationPayout)", range: DateRangeRepository.FindRange("ThisMonthToDate"), rangeToCompare: DateRangeRepository.FindRange("LastMonthToDate"), measurementFrequency: TimeIntervalType.Month);
            kpiScorecard.Indicators.Add(kpiDefinitionMonthLocationPayout.KpiInstance);

            KpiDefinition kpiDefinitionYearLocationPayout = UpdateKpiDefinitionByName("This year to date location payout", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(LocationPayout)", range: DateRangeRepository.FindRange("ThisYearToDate"), rangeToCompare: DateRangeRepository.FindRange("LastYearToDate"), measurementFrequency: TimeIntervalType.Year);
            kpiScorecard.Indicators.Add(kpiDefinitionYearLocationPayout.KpiInstance);
        }

        /// <summary>
        /// Same layout as the payout scorecard, but it sums Subtotal. The month appears twice,
        /// compared once against last month and once against the same month a year earlier.
        /// </summary>
        private void UpdateServiceScorecard()
        {
            var kpiScorecard = UpdateKpiScorecardByName("Services Scorecard");
            while (kpiScorecard.Indicators.Count > 0)
            {
                kpiScorecard.Indicators.Remove(kpiScorecard.Indicators[0]);
            }

            KpiDefinition kpiDefinitionToday = UpdateKpiDefinitionByName("Today's service totals", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(Subtotal)", range: DateRangeRepository.FindRange("Today"), rangeToCompare: DateRangeRepository.FindRange("DayYearAgo"), measurementFrequency: TimeIntervalType.Day);
            kpiScorecard.Indicators.Add(kpiDefinitionToday.KpiInstance);

            KpiDefinition kpiDefinitionWeek = UpdateKpiDefinitionByName("This week to date service totals", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(Subtotal)", range: DateRangeRepository.FindRange("ThisWeekToDate"), rangeToCompare: DateRangeRepository.FindRange("LastWeekToDate"), measurementFrequency: TimeIntervalType.Week);
            kpiScorecard.Indicators.Add(kpiDefinitionWeek.KpiInstance);

            KpiDefinition kpiDefinitionMonth = UpdateKpiDefinitionByName("This month to date service totals vs last month", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(Subtotal)", range: DateRangeRepository.FindRange("ThisMonthToDate"), rangeToCompare: DateRangeRepository.FindRange("LastMonthToDate"), measurementFrequency: TimeIntervalType.Month);
            kpiScorecard.Indicators.Add(kpiDefinitionMonth.KpiInstance);

            // This definition shares ThisMonthToDate with the one above and differs only in the
            // comparison range and its name. The distinct name keeps the lookup by Name from
            // merging the two.
            KpiDefinition kpiDefinitionMonthYearAgo = UpdateKpiDefinitionByName("This month to date service totals vs year ago", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(Subtotal)", range: DateRangeRepository.FindRange("ThisMonthToDate"), rangeToCompare: DateRangeRepository.FindRange("ThisMonthToDateYearAgo"), measurementFrequency: TimeIntervalType.Month);
            kpiScorecard.Indicators.Add(kpiDefinitionMonthYearAgo.KpiInstance);

            KpiDefinition kpiDefinitionYear = UpdateKpiDefinitionByName("This year to date service totals", typeof(Service), true, true, "[StartOn] Between('@RangeStart', '@RangeEnd')", Direction.Rise, expression: "Sum(Subtotal)", range: DateRangeRepository.FindRange("ThisYearToDate"), rangeToCompare: DateRangeRepository.FindRange("LastYearToDate"), measurementFrequency: TimeIntervalType.Year);
            kpiScorecard.Indicators.Add(kpiDefinitionYear.KpiInstance);
        }

        /// <summary>
        /// Finds a scorecard by Name or creates an empty one. Its indicators are left untouched, so
        /// callers clear them themselves.
        /// </summary>
        private KpiScorecard UpdateKpiScorecardByName(string name)
        {
            KpiScorecard kpiScorecard = ObjectSpace.FindObject<KpiScorecard>(new BinaryOperator("Name", name));
            if (kpiScorecard == null)
            {
                kpiScorecard = ObjectSpace.CreateObject<KpiScorecard>();
                kpiScorecard.Name = name;
            }
            return kpiScorecard;
        }

        /// <summary>
        /// Doubles single quotes so text can sit inside a quoted SQL string, so O'Brien becomes
        /// O''Brien. Null stays null, and concatenating null adds nothing to the statement.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        private static string SqlIdentifier(string value)
        {
            // Doubles closing brackets for use inside a bracketed SQL Server name, so a]b becomes
            // a]]b and is written as [a]]b].
            return value?.Replace("]", "]]");
        }

        /// <summary>
        /// With suppressErrors set, any failure is swallowed. This lets migration steps run again when the
        /// object they change is already gone or already changed.
        /// </summary>
        private void ExecuteNonQueryCommand(string sql, bool suppressErrors)
        {
            try
            {
                ((XPObjectSpace)ObjectSpace).Session.ExecuteNonQuery(sql);
            }
            catch(Exception e)
            {
                // When suppression is off, the caught exception is raised again to the caller.
                if (!suppressErrors)
                {
                    throw e;
                }
            }
        }

        private SelectedData ExecuteQuery(string sql, bool silent)
        {
            try
            {
                // The cast to XPObjectSpace is inside the try, so when silent is set, a cast
                // failure is also swallowed and the method returns null.
                return ((XPObjectSpace)ObjectSpace).Session.ExecuteQuery(sql);
            }
            catch (Exception e)
            {
                if (!silent)
                {
                    throw e;
                }
            }
            // Reached only when a failure was swallowed, so a null result means the query failed.
            return null;
        }

        private object ExecuteScalarCommand(string sql, bool silent)
        {
            try
            {
                return ((XPObjectSpace)ObjectSpace).Session.ExecuteScalar(sql);
            }
            catch (Exception e)
            {
                if (!silent)
                {
                    throw e;
                }
                // A swallowed failure returns a boxed -1. Callers that cast the result to int read
                // it as a negative count.
                return -1;
            }
        }

        protected void DeleteObjectType(string typeName)
        {
            Tracer.LogText("DeleteObjectType '{0}'", typeName);
            // Removes the row that registers this persistent type name in XPO's XPObjectType
            // table. Failures are always suppressed.
            ExecuteNonQueryCommand("delete from XPObjectType where TypeName = '" + SqlLiteral(typeName) + "' ", true);
        }

        protected void DropTable(string name, bool silent)
        {
            Tracer.LogText("DropTable '{0}'", name);
            // The existence check runs first, so a missing table causes no drop attempt, and
            // silent only governs a drop that fails on an existing table.
            if (IsTableExists(name))
            {
                ExecuteNonQueryCommand("drop table [" + SqlIdentifier(name) + "]", silent);
            }
        }

        protected void DropConstraint(string tableName, string constraintName)
        {
            Tracer.LogText("DropConstraint {0}, {1}", tableName, constraintName);
            // Failures are always suppressed, so dropping a constraint that is already gone is a
            // no-op.
            ExecuteNonQueryCommand("alter table [" + SqlIdentifier(tableName) + "] drop constraint [" + SqlIdentifier(constraintName) + "]", true);
        }

        protected void RenameTable(string sourceTableName, string destinationTableName)
        {
            Tracer.LogText("RenameTable '{0}' to '{1}'", sourceTableName, destinationTableName);
            // sp_rename with 'OBJECT' renames the table in place. Errors are suppressed, for
            // example when the source no longer exists because an earlier run renamed it.
            ExecuteNonQueryCommand("sp_rename '" + SqlLiteral(sourceTableName) + "', '" + SqlLiteral(destinationTableName) + "', 'OBJECT'", true);
        }

        protected void DropIndex(string tableName, string indexName)
        {
            // The index name is bracket-escaped, while the table name is appended exactly as
            // passed. Failures are suppressed.
            ExecuteNonQueryCommand("drop index [" + SqlIdentifier(indexName) + "] on " + tableName, true);
        }

        protected void RenameColumn(string tableName, string currentColumnName, string newColumnName)
        {
            // sp_rename expects the column as 'Table.Column', so
            // RenameColumn("Customer","Phone","Mobile") sends EXECUTE sp_rename N'Customer.Phone',
            // N'Mobile', 'COLUMN'.
            ExecuteNonQueryCommand("EXECUTE sp_rename N'" + SqlLiteral(tableName) + "." + SqlLiteral(currentColumnName) + "', N'" + SqlLiteral(newColumnName) + "', 'COLUMN'", true);
        }

        protected void DropColumn(string tableName, string columnName)
        {
            // The table is addressed in the dbo schema, and errors such as an already dropped
            // column are suppressed.
            ExecuteNonQueryCommand("ALTER TABLE dbo.[" + SqlIdentifier(tableName) + "] DROP COLUMN [" + SqlIdentifier(columnName) + "]", true);
        }

        protected bool IsTableExists(string name)
        {
            Tracer.LogText("Check is table '{0}' exists", name);
            try
            {
                // Counts user tables (type 'U') in sysobjects with this name. A suppressed query
                // failure returns -1, which compares as not existing.
                return (int)ExecuteScalarCommand("SELECT count(1) FROM sysobjects WHERE name = '" + SqlLiteral(name) + "' AND type = 'U'", true) > 0;
            }
            catch
            {
                // Also covers a result that can't be cast to int, such as null, so any failure
                // reads as "no table".
                return false;
            }
        }

        protected void UpdateXPObjectType(string oldTypeName, string newTypeName, string assemblyName)
        {
            Tracer.LogText("UpdateXPObjectType '{0}' to '{1}', assembly '{2}'", oldTypeName, newTypeName, assemblyName);
            // Rewrites the registered type and assembly name, so rows stored under the old class
            // name resolve to the renamed class. Failures are suppressed, so a rerun after the
            // rename changes nothing.
            ExecuteNonQueryCommand("update XPObjectType set TypeName = '" + SqlLiteral(newTypeName) + "', AssemblyName = '" + SqlLiteral(assemblyName) + "' where TypeName = '" + SqlLiteral(oldTypeName) + "'", true);
        }
    }
}
