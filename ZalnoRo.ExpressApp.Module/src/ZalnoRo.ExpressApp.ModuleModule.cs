/*
 * Defines the module that joins the application's XAF setup together. The constructor sets
 * process-wide state once: KPI date ranges, custom criteria functions, the dashboard data provider
 * and report data loading. Setup then prepares persistent validation rules for the running
 * application. The remaining overrides extend the application model, make list view footers
 * visible, and supply database updaters. Those updaters include every predefined report found by
 * RegisterPredefienedReportsHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Updating;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.ViewControllers;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.DC;
using ZalnoRo.ExpressApp.Module.FunctionOperators;
using DevExpress.Xpo;
using RENSATIX.Encryption;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp.Dashboards;
using ZalnoRo.ExpressApp.Module.Dashboards;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.XtraReports.UI;
using ZalnoRo.ExpressApp.Module.Reports;
using System.Reflection;
using DevExpress.Persistent.Base.ReportsV2;

namespace ZalnoRo.ExpressApp.Module
{
    // For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.ModuleBase.
    public sealed class ExpressAppModule : ModuleBase
    {
        private IContainer components;
        /// <summary>
        /// Created with the module and initialized later in Setup, once an application exists.
        /// </summary>
        PersistentValidationSourceController validationController = new PersistentValidationSourceController();
        public ExpressAppModule()
        {
            InitializeComponent();
            // Each DateRange has a name and two RangePoints. "ThisYear" spans from the start to
            // the end of the current year.
            DevExpress.ExpressApp.Kpi.DateRangeRepository.RegisterRange(new DevExpress.ExpressApp.Kpi.DateRange("ThisYear",
                 new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.BeginOfYear),
                 new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.EndOfYear)));

            // Same base points as "ThisYear", each moved back one year, so the range covers all of
            // the previous year.
            DevExpress.ExpressApp.Kpi.DateRangeRepository.RegisterRange(
              new DevExpress.ExpressApp.Kpi.DateRange("LastYear",
                  new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.BeginOfYear, -1, DevExpress.ExpressApp.Kpi.TimeIntervalType.Year),
                  new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.EndOfYear, -1, DevExpress.ExpressApp.Kpi.TimeIntervalType.Year)));

            // Runs from the first day of the current month to today, both moved back one year.
            // This gives the same month-to-date window a year earlier.
            DevExpress.ExpressApp.Kpi.DateRangeRepository.RegisterRange(
                new DevExpress.ExpressApp.Kpi.DateRange("ThisMonthToDateYearAgo",
                    new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.BeginOfMonth, -1, DevExpress.ExpressApp.Kpi.TimeIntervalType.Year),
                    new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.Today, -1, DevExpress.ExpressApp.Kpi.TimeIntervalType.Year)));

            // Unlike the range above, the end point is the end of the month, so the whole month a
            // year earlier is covered.
            DevExpress.ExpressApp.Kpi.DateRangeRepository.RegisterRange(
                new DevExpress.ExpressApp.Kpi.DateRange("ThisMonthYearAgo",
                    new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.BeginOfMonth, -1, DevExpress.ExpressApp.Kpi.TimeIntervalType.Year),
                    new DevExpress.ExpressApp.Kpi.RangePoint(DevExpress.ExpressApp.Kpi.DateBase.EndOfMonth, -1, DevExpress.ExpressApp.Kpi.TimeIntervalType.Year)));



            // Registers the module's custom criteria functions so that criteria strings used by
            // the application can call them by name.
            CurrentLocationIdOperator.Register();
            LicensedLocationCountOperator.Register();
            DoubleToFractionalInchesOperator.Register();
            ToCurrencyOperator.Register();
            DistinctCountFunction.Register();
            CommaListFromCollectionOperator.Register();
            InvoicePaymentBehaviorsCount.Register();
            ListContainsOperator.Register();

            // DashboardsModule.DataProvider is static, so this provider serves all dashboards in
            // the process. The designer is limited to 200 returned records.
            DashboardsModule.DataProvider = new REV23DashboardDataProvider();
            DashboardsModule.DataProvider.TopReturnedRecordsInDesigner = 200;

            // A static switch that turns off asynchronous loading for report data sources across
            // the process.
            DataSourceBase.EnableAsyncLoading = false;



        }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            // The controller must be initialized with the application before a rule type is
            // registered with it.
            validationController.Initialize(application);
            // Registers RuleRequiredFieldPersistent so that required-field rules stored as
            // persistent objects are picked up.
            validationController.RegisterPersistentRuleType(typeof(RuleRequiredFieldPersistent));
        }

        public override void CustomizeLogics(CustomLogics customLogics)
        {
            base.CustomizeLogics(customLogics);
            // No need to register a combined logic instance for this logic since its method (IsFooterVisible) is a virtual one declared in a base class (ModelListView)
            customLogics.RegisterLogic(typeof(IModelListView), typeof(MyModelListViewDomainLogic));
        }

        /// <summary>
        /// Domain logic for IModelListView, found by the Get_ prefix plus the property name. The
        /// shown implementation returns true for every list view, whatever the view.
        /// </summary>
        public static class MyModelListViewDomainLogic
        {
            public static Boolean Get_IsFooterVisible(IModelListView modelView)
            {
                return true;
            }
        }

        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            // Two updaters run against the same object space: the module's own data Updater and
            // one that stores the predefined reports.
            ModuleUpdater updater = new Updater(objectSpace, versionFromDB);
            PredefinedReportsUpdater PredefinedReportsUpdater = new PredefinedReportsUpdater(Application, objectSpace, versionFromDB);
            // Register all the reports in this module:
            foreach (PredefinedReportDataContainer r in RegisterPredefienedReportsHelper.FindReports())
            {
                // Each report found by reflection is added. Adding a report class with
                // RegisterReportAttribute is enough to include it here.
                PredefinedReportsUpdater.AddPredefinedReport(r);
            }
            return new ModuleUpdater[] { updater, PredefinedReportsUpdater };
        }

        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            // Each call attaches a custom interface to a model node type. Its properties then
            // appear on every node of that type in the application model.
            extenders.Add<IModelViews, ZalnoRo.ExpressApp.Module.Model.IModelDefaultShowDetailView>();
            extenders.Add<IModelListView, ZalnoRo.ExpressApp.Module.Model.IModelShowDetailView>();
            extenders.Add<IModelListView, ZalnoRo.ExpressApp.Module.Model.IModelListViewSchedulerExtender>();
            extenders.Add<IModelOptions, ZalnoRo.ExpressApp.Module.Model.IModelOptionsHighlightFocusedLayoutItem>();
            extenders.Add<IModelDetailView, ZalnoRo.ExpressApp.Module.Model.IModelDetailViewHighlightFocusedLayoutItem>();
            extenders.Add<IModelDashboardView, ZalnoRo.ExpressApp.Module.Model.IModelDashboardViewExtender>();
            extenders.Add<IModelDashboardViewItem, ZalnoRo.ExpressApp.Module.Model.IModelDashboardViewItemExtender>();
            extenders.Add<IModelListView, ZalnoRo.ExpressApp.Module.Model.IModelListViewExtender>();
            extenders.Add<IModelView, ZalnoRo.ExpressApp.Module.Model.IModelViewExtender>();
            extenders.Add<IModelColumn, ZalnoRo.ExpressApp.Module.Model.IModelColumnExtender>();
            extenders.Add<IModelMember, ZalnoRo.ExpressApp.Module.Model.IModelShowClock>();
            extenders.Add<IModelPropertyEditor, ZalnoRo.ExpressApp.Module.Model.IModelShowClockPropertyEditorExtender>();

            



        }
        public override void CustomizeTypesInfo(ITypesInfo typesInfo)
        {
            base.CustomizeTypesInfo(typesInfo);
            // Runs after the base customization so that calculated persistent alias members are
            // set up on the types info already built.
            CalculatedPersistentAliasHelper.CustomizeTypesInfo(typesInfo);
        }
        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: the component container is disposed only when managed
            // resources are being released and it exists.
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// AdditionalExportedTypes exposes these persistent base classes to the application model.
        /// RequiredModuleTypes makes XAF load each listed module whenever this module is loaded.
        /// </summary>
        private void InitializeComponent() {
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.HCategory));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.ModelDifference));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.BaseObject));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Persistent.BaseImpl.ModelDifferenceAspect));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Xpo.XPCustomObject));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Xpo.XPBaseObject));
            this.AdditionalExportedTypes.Add(typeof(DevExpress.Xpo.PersistentBase));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.CloneObject.CloneObjectModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Validation.ValidationModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Chart.ChartModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Kpi.KpiModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.AuditTrail.AuditTrailModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Reports.ReportsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ReportsV2.ReportsModuleV2));
            
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Dashboards.DashboardsModule));
        }
    }
}
