/*
 * Configures the Windows Forms application module. Its constructor registers the platform modules
 * it depends on. Setup sends both shared and per-user model differences to database stores. The
 * overrides add model extensions, a node generator updater, custom model logic and the database
 * updater. The stores and the Updater agree on the context name "Windows", which the updater also
 * writes into existing model-difference rows.
 */
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Validation.Win;
using DevExpress.ExpressApp.Reports.Win;
using DevExpress.ExpressApp.Workflow.Win;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.ViewVariantsModule;
using DevExpress.ExpressApp.TreeListEditors.Win;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Chart.Win;
using DevExpress.ExpressApp.FileAttachments.Win;
using DevExpress.ExpressApp.AuditTrail;
using DevExpress.ExpressApp.PivotGrid.Win;
using DevExpress.ExpressApp.PivotChart.Win;
using DevExpress.ExpressApp.Workflow;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.ReportsV2.Win;
using DevExpress.XtraEditors;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Win;
using System.Windows.Forms;
using DevExpress.ExpressApp.Model;
using ZalnoRo.ExpressApp.Module.Win.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Updating;
using System;
using System.Collections.Generic;
namespace ZalnoRo.ExpressApp.Module.Win {
    /// <summary>
    /// Limits the module to Windows Forms designer toolboxes.
    /// </summary>
    [ToolboxItemFilter("Xaf.Platform.Win")]
    public sealed class ExpressAppWindowsFormsModule : ModuleBase {
        /// <summary>
        /// Designer container; it is disposed with the module and stays null unless components are
        /// added to it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Dependencies are declared here so they are known as soon as the module is constructed.
        /// </summary>
        public ExpressAppWindowsFormsModule() {
            InitializeComponent();
        }
        public override void Setup(XafApplication application) {
            base.Setup(application);
            // Both handlers replace the default stores for the application this module is set up
            // for.
            application.CreateCustomModelDifferenceStore += Application_CreateCustomModelDifferenceStore;
            application.CreateCustomUserModelDifferenceStore += Application_CreateCustomUserModelDifferenceStore;
        }
        void Application_CreateCustomModelDifferenceStore(object sender, CreateCustomModelDifferenceStoreEventArgs e) {
            // The true argument makes this the shared, application-wide store; differences are
            // saved as ModelDifference objects under the context "Windows".
            e.Store = new DevExpress.ExpressApp.ModelDifferenceDbStore((XafApplication)sender, typeof(DevExpress.Persistent.BaseImpl.ModelDifference), true, "Windows");
            // Handled stops the application from creating its default store.
            e.Handled = true;
        }
        void Application_CreateCustomUserModelDifferenceStore(object sender, CreateCustomModelDifferenceStoreEventArgs e) {
            // Same store type with false, so this one holds the current user's own differences in
            // the same context.
            e.Store = new DevExpress.ExpressApp.ModelDifferenceDbStore((XafApplication)sender, typeof(DevExpress.Persistent.BaseImpl.ModelDifference), false, "Windows");
            e.Handled = true;
        }
        /// <summary>
        /// The Windows module's database updater (workflow definitions and template conversions).
        /// </summary>
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) {
            return new ModuleUpdater[] { new Updater(objectSpace, versionFromDB) };
        }
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders) {
            base.ExtendModelInterfaces(extenders);
            // Adds this module's option and tree-list view properties to the model's Options node
            // and to list view nodes.
            extenders.Add<IModelOptions, IModelOptionsZalnoRoWinModule>();
            extenders.Add<IModelListView, IModelTreeListViewExtender>();
        }
        public override void AddGeneratorUpdaters(ModelNodesGeneratorUpdaters updaters) {
            base.AddGeneratorUpdaters(updaters);
            // Runs while model nodes are generated and adjusts image property nodes.
            updaters.Add(new ImagePropertyNodesUpdates());
        }
        [DomainLogic(typeof(IModelTemplateOfficeNavigationBarCustomization))]
        public static class ModelTemplateOfficeNavigationBarCustomizationLogic {
            /// <summary>
            /// Computed value for the Compact property, always false, so the navigation bar is not
            /// compact by default; it takes effect only through the registration in
            /// CustomizeLogics.
            /// </summary>
            public static bool Get_Compact(IModelTemplateOfficeNavigationBarCustomization instance) {
                return false;
            }
        }
        public override void CustomizeLogics(CustomLogics customLogics) {
            base.CustomizeLogics(customLogics);
            // Without this registration the Get_Compact logic above is not used.
            customLogics.RegisterLogic(typeof(IModelTemplateOfficeNavigationBarCustomization), typeof(ModelTemplateOfficeNavigationBarCustomizationLogic));
        }
        protected override void Dispose(bool disposing) {
            // Only the designer container is owned here; the base class handles the rest.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The localizer types export the main and detail form templates' strings to the model so
        /// they can be translated there.
        /// </summary>
        private void InitializeComponent() {
            RequiredModuleTypes.Add(typeof(ExpressAppModule));
            RequiredModuleTypes.Add(typeof(SystemWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(SchedulerWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(ReportsWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule));
            RequiredModuleTypes.Add(typeof(TreeListEditorsWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(ConditionalAppearanceModule));
            RequiredModuleTypes.Add(typeof(ChartWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(FileAttachmentsWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(AuditTrailModule));
            RequiredModuleTypes.Add(typeof(PivotGridWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(PivotChartWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(WorkflowModule));
            RequiredModuleTypes.Add(typeof(WorkflowWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(ValidationWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(ReportsWindowsFormsModuleV2));
            RequiredModuleTypes.Add(typeof(DashboardsWindowsFormsModule));
            ResourcesExportedToModel.Add(typeof(MainFormTemplateLocalizer));
            ResourcesExportedToModel.Add(typeof(DetailViewFormTemplateLocalizer));
        }
    }
}
