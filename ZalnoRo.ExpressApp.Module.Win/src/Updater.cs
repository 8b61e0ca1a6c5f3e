/*
 * Runs the Windows module's data upgrade after the schema update. The sequence is pre-processing
 * steps, then workflow definitions refreshed from embedded resources, then post-processing steps.
 * Each step checks the stored database version and runs only for an existing database whose
 * revision is below the step's number, so it runs on the first update past that revision. Raw SQL
 * goes through two helpers that either rethrow or, when silent, swallow errors; almost every call
 * is silent, so a failing statement is skipped rather than stopping the update. Template steps
 * convert stored documents with a Snap document server and write them back through the object
 * space.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Snap;
using DevExpress.Xpo;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using ZalnoRo.ExpressApp.Module.Win.Managers;
using DevExpress.ExpressApp.Workflow;
using DevExpress.ExpressApp.Workflow.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Reports.Win;
using DevExpress.ExpressApp.TreeListEditors.Win;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Chart.Win;
using DevExpress.ExpressApp.FileAttachments.Win;
using DevExpress.ExpressApp.AuditTrail;
using DevExpress.ExpressApp.PivotGrid.Win;
using DevExpress.ExpressApp.PivotChart.Win;
using DevExpress.ExpressApp.Workflow.Win;
using DevExpress.ExpressApp.Validation.Win;
using DevExpress.ExpressApp.ReportsV2.Win;
using DevExpress.ExpressApp.Dashboards.Win;
using ZalnoRo.ExpressApp.Module.Win.Model;
using DevExpress.XtraEditors;
using System.Windows.Forms;
namespace ZalnoRo.ExpressApp.Module.Win {
    public class Updater : ModuleUpdater {
        /// <summary>
        /// With silent true any database error is discarded; with false it reaches the caller.
        /// </summary>
        void ExecuteNonQueryCommand(string sql, bool silent) {
            try {
                ((XPObjectSpace)ObjectSpace).Session.ExecuteNonQuery(sql);
            }
            catch (Exception exception) {
                if (!silent)
                    throw exception;
            }
        }
        /// <summary>
        /// On a silent failure it returns -1 instead of a query result, so callers must handle a
        /// value that is not a real result.
        /// </summary>
        object ExecuteScalarCommand(string sql, bool silent) {
            try {
                return ((XPObjectSpace)ObjectSpace).Session.ExecuteScalar(sql);
            }
            catch (Exception exception) {
                if (!silent)
                    throw exception;
                return -1;
            }
        }
        static string EscapeLiteral(string value) {
            // Doubles single quotes for use inside a SQL string literal, e.g. O'Brien becomes
            // O''Brien; null stays null and interpolates as empty text.
            return value?.Replace("'", "''");
        }
        static string EscapeIdentifier(string value) {
            // Doubles closing brackets so a name stays inside [ ] quoting, e.g. a]b becomes a]]b.
            return value?.Replace("]", "]]");
        }
        /// <summary>
        /// Removes the XPO type registration row for that type name; errors are ignored.
        /// </summary>
        protected void DeleteObjectType(string typeName) {
            Tracer.LogText("DeleteObjectType '{0}'", typeName);
            ExecuteNonQueryCommand($@"delete from XPObjectType where TypeName = '{EscapeLiteral(typeName)}' ", true);
        }
        /// <summary>
        /// Checking existence first means a missing table is not an error even when silent is
        /// false.
        /// </summary>
        protected void DropTable(string name, bool silent) {
            Tracer.LogText("DropTable '{0}'", name);
            if (IsTableExists(name))
                ExecuteNonQueryCommand($@"drop table [{EscapeIdentifier(name)}]", silent);
        }
        /// <summary>
        /// Errors, including a missing constraint, are ignored.
        /// </summary>
        protected void DropConstraint(string tableName, string constraintName) {
            Tracer.LogText("DropConstraint {0}, {1}", tableName, constraintName);
            ExecuteNonQueryCommand($@"alter table [{EscapeIdentifier(tableName)}] drop constraint [{EscapeIdentifier(constraintName)}]", true);
        }
        /// <summary>
        /// Uses SQL Server's sp_rename with object type OBJECT; failures are ignored.
        /// </summary>
        protected void RenameTable(string sourceTableName, string destinationTableName) {
            Tracer.LogText("RenameTable '{0}' to '{1}'", sourceTableName, destinationTableName);
            ExecuteNonQueryCommand($@"sp_rename '{EscapeLiteral(sourceTableName)}', '{EscapeLiteral(destinationTableName)}', 'OBJECT'", true);
        }
        /// <summary>
        /// Errors, including a missing index, are ignored.
        /// </summary>
        protected void DropIndex(string tableName, string indexName) {
            ExecuteNonQueryCommand($@"drop index [{EscapeIdentifier(indexName)}] on {tableName}", true);
        }
        /// <summary>
        /// sp_rename takes the column as table.column; failures are ignored.
        /// </summary>
        protected void RenameColumn(string tableName, string currentColumnName, string newColumnName) {
            ExecuteNonQueryCommand($@"EXECUTE sp_rename N'{EscapeLiteral(tableName)}.{EscapeLiteral(currentColumnName)}', N'{EscapeLiteral(newColumnName)}', 'COLUMN'", true);
        }
        /// <summary>
        /// Targets the dbo schema; errors such as an already dropped column are ignored.
        /// </summary>
        protected void DropColumn(string tableName, string columnName) {
            ExecuteNonQueryCommand($@"ALTER TABLE dbo.[{EscapeIdentifier(tableName)}] DROP COLUMN [{EscapeIdentifier(columnName)}]", true);
        }
        protected bool IsTableExists(string name) {
            Tracer.LogText("Check is table '{0}' exists", name);
            try {
                // Counts user tables (type 'U') with that name in sysobjects; a silent failure
                // yields -1, which gives false.
                return (((int)ExecuteScalarCommand($@"SELECT count(1) FROM sysobjects WHERE name = '{EscapeLiteral(name)}' AND type = 'U'", true)) > 0);
            }
            catch {
                // A null or non-integer scalar fails the cast and also counts as not existing.
                return false;
            }
        }
        protected void UpdateXPObjectType(string oldTypeName, string newTypeName, string assemblyName) {
            Tracer.LogText("UpdateXPObjectType '{0}' to '{1}', assembly '{2}'", oldTypeName, newTypeName, assemblyName);
            // Rewrites the stored type and assembly name so existing rows map to the new class
            // name; errors are ignored.
            ExecuteNonQueryCommand($@"update XPObjectType set TypeName = '{EscapeLiteral(newTypeName)}', AssemblyName = '{EscapeLiteral(assemblyName)}' where TypeName = '{EscapeLiteral(oldTypeName)}'", true);
        }
        void PostprocessVersion() {
            // Runs after UpdateWorkflows, so these steps also see definitions just refreshed from
            // resources; steps go in ascending revision order.
            UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Begin Win.PostprocessVersion...");
            Postprocessv745();
            Postprocessv947();
            Postprocessv1013();
            Postprocessv1070();
            UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "End Win.PostprocessVersion.");
        }
        void Postprocessv1070() {
            // Example: a database at revision 1000 runs this step and v1013 but skips v745 and
            // v947.
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 1070)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Post-processing v1070...");
                // Removes that variable declaration from every stored workflow XAML, including
                // definitions just written by UpdateWorkflows; rows without it are unchanged.
                ExecuteNonQueryCommand($@"Update XpoWorkflowDefinition Set Xaml = REPLACE(Xaml, '<Variable x:TypeArguments=""teme:SmtpServer"" Name=""smtpServer"" />', '')", true);
            }
        }
        void Postprocessv1013() {
            // Only reports status; no data is changed for this revision.
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 1013)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Post-processing v1013...");
            }
        }
        void Postprocessv947() {
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 947)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Post-processing v947...");
                // Only user templates are converted; built-in ones are skipped.
                var templates = ObjectSpace.GetObjects<Entities.Template>(new BinaryOperator("IsBuiltInTemplate", false));
                foreach (Entities.Template template in templates) {
                    // A failure anywhere in this block is swallowed and the loop moves on to the
                    // next template.
                    try {
                        UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, string.Format("Saving {0} to SNX format >> Saving document", template.Name));
                        using (SnapDocumentServer server = new SnapDocumentServer()) {
                            // The template's ObjectTypeName is resolved in ExpressAppModule's
                            // assembly, and the fetched objects are registered as a data source
                            // named by that type name so the document's field bindings can be
                            // parsed.
                            Type dataSourceType = Type.GetType(string.Format("{0}, {1}", template.ObjectTypeName, typeof(ExpressAppModule).Assembly.FullName));
                            IList dataSource = ObjectSpace.GetObjects(dataSourceType, CollectionSource.EmptyCollectionCriteria);
                            server.Document.DataSources.Add(template.ObjectTypeName, new ProxyCollection(ObjectSpace, XafTypesInfo.Instance.FindTypeInfo(dataSourceType), dataSource));
                            server.SnxBytes = template.SnxBytes;
                            foreach (DevExpress.XtraRichEdit.API.Native.Field field in server.Document.Fields) {
                                // Strips "Address1." from the binding and its empty-data alias,
                                // e.g. Customer.Address1.City becomes Customer.City; Replace with
                                // null removes every occurrence, and field.Update refreshes the
                                // edited field.
                                if ((server.Document.ParseField(field) is DevExpress.Snap.API.Native.NativeSnapText snapField) && (snapField.DataFieldName.Contains("Address1."))) {
                                    snapField.BeginUpdate();
                                    snapField.DataFieldName = snapField.DataFieldName.Replace("Address1.", null);
                                    snapField.EmptyFieldDataAlias = snapField.EmptyFieldDataAlias.Replace("Address1.", null);
                                    snapField.EndUpdate();
                                    field.Update();
                                }
                            }
                            // The edited document is saved back into the template's SnxBytes.
                            using (MemoryStream dataStream = new MemoryStream()) {
                                server.SaveDocument(dataStream);
                                template.SnxBytes = dataStream.ToArray();
                            }
                            server.Document.Fields.Update();
                        }
                    }
                    catch (Exception) { }
                }
            }
        }
        void Postprocessv745() {
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 745)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Post-processing v745...");
                var templates = ObjectSpace.GetObjects<Entities.Template>(new BinaryOperator("IsBuiltInTemplate", false));
                // Compared with the count of successful conversions at the end to decide whether
                // the old RTF column can be dropped.
                var initialTemplatesCount = templates.Count;
                var processedTemplatesCount = 0;
                foreach (Entities.Template template in templates) {
                    string rtfText = null;
                    try {
                        // The RTF is read by raw SQL from the Template table by Oid.
                        rtfText = (string)ExecuteScalarCommand($@"SELECT RtfText FROM Template WHERE Oid = '{template.Oid}'", true);
                        // Empty or missing text skips the template without counting it as
                        // converted.
                        if (string.IsNullOrEmpty(rtfText)) continue;
                        UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, string.Format("Upgrading {0} to SNX format", template.Name));
                        UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, string.Format("Upgrading {0} to SNX format >> Replacing image fields", template.Name));
                        // Image fields are rewritten first because their pattern contains
                        // "MERGEFIELD Oid", which the next pass would otherwise turn into a text
                        // field. Each matching INCLUDEPICTURE field becomes SNIMAGE bound to the
                        // property name captured from the end of its path.
                        foreach (Match match in Regex.Matches(rtfText, @"INCLUDEPICTURE\s\""xpoimg://.*?MERGEFIELD Oid}}.*?/(?<PropertyName>.*?)\""\s\\\\d")) {
                            rtfText = rtfText.Replace(match.Value, String.Format(@"SNIMAGE {0} \\ef <<{0}>> \\eef", match.Groups["PropertyName"]));
                        }
                        UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, string.Format("Upgrading {0} to SNX format >> Replacing mergefields", template.Name));
                        // Each MERGEFIELD, up to the closing brace, becomes SNTEXT with its name,
                        // e.g. "MERGEFIELD Total \\* MERGEFORMAT " becomes "SNTEXT Total \\ef
                        // <<Total>> \\eef"; the doubled backslashes are RTF-escaped switches.
                        foreach (Match match in Regex.Matches(rtfText, @"MERGEFIELD\s(?<PropertyName>[\w\d\.]+).*?(?=})")) {
                            rtfText = rtfText.Replace(match.Value, String.Format(@"SNTEXT {0} \\ef <<{0}>> \\eef", match.Groups["PropertyName"]));
                        }
                        UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, string.Format("Saving {0} to SNX format >> Saving document", template.Name));
                        using (SnapDocumentServer server = new SnapDocumentServer()) {
                            // Same data-source registration as in v947, so the Snap fields can
                            // bind while the RTF loads.
                            Type dataSourceType = Type.GetType(string.Format("{0}, {1}", template.ObjectTypeName, typeof(ExpressAppModule).Assembly.FullName));
                            IList dataSource = ObjectSpace.GetObjects(dataSourceType, CollectionSource.EmptyCollectionCriteria);
                            server.Document.DataSources.Add(template.ObjectTypeName, new ProxyCollection(ObjectSpace, XafTypesInfo.Instance.FindTypeInfo(dataSourceType), dataSource));
                            server.RtfText = rtfText;
                            // Copies the registered data sources out, clears them, updates the
                            // fields with none attached, then restores the copies before saving.
                            DevExpress.Snap.Core.API.DataSourceInfoCollection dataSourceInfos = new DevExpress.Snap.Core.API.DataSourceInfoCollection();
                            dataSourceInfos.Clear();
                            foreach (DevExpress.Snap.Core.API.DataSourceInfo dsi in server.Document.DataSources) {
                                dataSourceInfos.Add(dsi);
                            }
                            server.Document.DataSources.Clear();
                            server.Document.Fields.Update();
                            foreach (DevExpress.Snap.Core.API.DataSourceInfo item in dataSourceInfos) {
                                server.Document.DataSources.Add(item);
                            }
                            // Saves in SNX format and stores the bytes on the template.
                            using (MemoryStream dataStream = new MemoryStream()) {
                                server.SaveDocument(dataStream);
                                template.SnxBytes = dataStream.ToArray();
                            }
                            server.Document.Fields.Update();
                        }
                        // Counts only templates that got here without an exception.
                        processedTemplatesCount++;
                    }
                    catch (Exception) { }
                }
                // Example: 5 user templates where one had no RTF or failed gives 4 of 5, so
                // RtfText is kept; with no user templates 0 equals 0 and the column is dropped.
                if (processedTemplatesCount == initialTemplatesCount) {
                    DropColumn("Template", "RtfText");
                }
            }
        }
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) :
            base(objectSpace, currentDBVersion) {
        }
        public override void UpdateDatabaseAfterUpdateSchema() {
            UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Begin Win.UpdateDatabaseAfterUpdateSchema...");
            // Order matters: pre-processing deletes outdated workflow definitions before
            // UpdateWorkflows writes current ones, and post-processing then edits what is stored.
            base.UpdateDatabaseAfterUpdateSchema();
            PreprocessVersion();
            UpdateWorkflows();
            PostprocessVersion();
            UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "End Win.UpdateDatabaseAfterUpdateSchema.");
        }
        public void CreateWorkflow(string resourceName) {
            // Reads the serialized definition from an embedded resource of this assembly; a null
            // result makes the method do nothing.
            var workflowDefinition = WorkflowDefinitionManager.GetXmlWorkflowDefinitionFromSerializedXml(GetType().Assembly.GetManifestResourceStream(resourceName));
            if (workflowDefinition != null) {
                var xpoWorkflowDefinition = ObjectSpace.FindObject<XpoWorkflowDefinition>(new BinaryOperator("Name", workflowDefinition.Name));
                // Matched by Name; Name and IsActive are set only on creation, so an existing
                // definition keeps its active state while the other fields are overwritten from
                // the resource on each run.
                if (xpoWorkflowDefinition == null) {
                    xpoWorkflowDefinition = ObjectSpace.CreateObject<XpoWorkflowDefinition>();
                    xpoWorkflowDefinition.Name = workflowDefinition.Name;
                    xpoWorkflowDefinition.IsActive = workflowDefinition.IsActive;
                }
                xpoWorkflowDefinition.AutoStartWhenObjectIsCreated = workflowDefinition.AutoStartWhenObjectIsCreated;
                xpoWorkflowDefinition.AutoStartWhenObjectFitsCriteria = workflowDefinition.AutoStartWhenObjectFitsCriteria;
                xpoWorkflowDefinition.Criteria = workflowDefinition.Criteria;
                // Resolved against ExpressAppModule's assembly; Type.GetType yields null if the
                // name is not found there.
                xpoWorkflowDefinition.TargetObjectType = Type.GetType(String.Format("{0}, {1}", workflowDefinition.TargetObjectType, typeof(ExpressAppModule).Assembly.FullName));
                xpoWorkflowDefinition.Xaml = workflowDefinition.Xaml;
            }
        }
        void UpdateWorkflows() {
            UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Updating default workflow definitions...");
            // Every manifest resource whose name contains "EmbeddedWorkflows" is treated as a
            // workflow definition, in the order the runtime lists them.
            Array.ForEach(Assembly.GetExecutingAssembly().GetManifestResourceNames(), (string resName) => {
                if (resName.Contains("EmbeddedWorkflows")) {
                    CreateWorkflow(resName);
                }
            });
        }
        bool IsNewDatabase {
            get { return CurrentDBVersion.ToString() == "0.0.0.0"; }
        }
        void PreprocessVersion() {
            // Steps run in ascending revision order before workflows are refreshed.
            UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Begin Win.PreprocessVersion...");
            Preprocessv643();
            Preprocessv645();
            Preprocessv982();
            Preprocessv1262();
            Preprocessv1452();
            UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "End Win.PreprocessVersion.");
        }
        void Preprocessv1452() {
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 1452)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Pre-processing v1452...");
                // Deletes every workflow definition whose name contains that text, matched with
                // LIKE wildcards.
                ExecuteNonQueryCommand($@"Delete from XpoWorkflowDefinition where Name like '%Twilio%'", true);
            }
        }
        void Preprocessv1262() {
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 1262)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Pre-processing v1262...");
                // Same for definitions whose name contains "Batch report"; only definitions are
                // removed, not instances.
                ExecuteNonQueryCommand($@"Delete from XpoWorkflowDefinition where Name like '%Batch report%'", true);
            }
        }
        void Preprocessv982() {
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 982)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Pre-processing v982...");
                // Gives every model-difference row the context "Windows", the context the module's
                // stores read and write.
                ExecuteNonQueryCommand($@"UPDATE ModelDifference SET ContextId = 'Windows'", true);
            }
        }
        void Preprocessv645() {
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 645)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Pre-processing v645...");
                // Moves instances from status 0 to status 4, then empties all tracking records.
                ExecuteNonQueryCommand($@"UPDATE XpoWorkflowInstance SET Status = 4 WHERE Status = 0", true);
                ExecuteNonQueryCommand($@"TRUNCATE TABLE XpoTrackingRecord", true);
            }
        }
        void Preprocessv643() {
            if (!IsNewDatabase && (CurrentDBVersion.Revision < 643)) {
                UpdateStatus("DBUpdate", MethodInfo.GetCurrentMethod().Name, "Pre-processing v643...");
                // Deletes tracking records only for instances with status 1, joined on InstanceId.
                ExecuteNonQueryCommand($@"DELETE t FROM XpoTrackingRecord t inner join XpoWorkflowInstance i on i.InstanceId = t.InstanceId and i.Status = 1", true);
            }
        }
    }
}
