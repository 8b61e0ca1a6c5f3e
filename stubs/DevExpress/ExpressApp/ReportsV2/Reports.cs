// Stand-in for DevExpress XAF reports and dashboards modules (DevExpress.ExpressApp.Reports,
// .ReportsV2, .Dashboards), not served by any registry: module types, the predefined-report
// updater that stores one ReportDataV2 per registered report class, the v1 XafReport and the
// dashboard data provider. No designer or viewer here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.DashboardCommon;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace DevExpress.ExpressApp.ReportsV2
{
	public sealed partial class ReportsModuleV2 : ModuleBase
	{
		public ReportsModuleV2() { AdditionalExportedTypes.Add(typeof(ReportDataV2)); }
		public Type ReportDataType { get; set; } = typeof(ReportDataV2);
		public static ReportsModuleV2 FindReportsModule(ModuleList modules) { return modules.FindModule<ReportsModuleV2>(); }
	}

	/// <summary>A report class to store as a predefined report.</summary>
	public class PredefinedReportDataContainer
	{
		public PredefinedReportDataContainer(Type reportType, string reportCaption, Type dataType = null, Type writeCriteriaParameter = null, bool hasReportSource = false)
		{
			ReportType = reportType; DisplayName = reportCaption; DataType = dataType; ParametersObjectType = writeCriteriaParameter; IsInplaceReport = hasReportSource;
		}
		public Type ReportType { get; }
		public string DisplayName { get; }
		public Type DataType { get; }
		public Type ParametersObjectType { get; }
		public bool IsInplaceReport { get; }
	}

	/// <summary>Creates or refreshes one predefined ReportDataV2 per added report after the schema update.</summary>
	public class PredefinedReportsUpdater : ModuleUpdater
	{
		readonly List<PredefinedReportDataContainer> reports = new List<PredefinedReportDataContainer>();
		public PredefinedReportsUpdater(XafApplication application, IObjectSpace objectSpace, Version currentDBVersion) : base(objectSpace, currentDBVersion) { Application = application; }
		public XafApplication Application { get; }
		public IEnumerable<PredefinedReportDataContainer> Reports { get { return reports; } }
		public void AddPredefinedReport(PredefinedReportDataContainer container) { reports.Add(container); }
		public void AddPredefinedReport<T>(string displayName, Type dataType = null, bool isInplaceReport = false)
		{
			reports.Add(new PredefinedReportDataContainer(typeof(T), displayName, dataType, null, isInplaceReport));
		}
		public override void UpdateDatabaseAfterUpdateSchema()
		{
			base.UpdateDatabaseAfterUpdateSchema();
			foreach(PredefinedReportDataContainer r in reports)
			{
				var data = ObjectSpace.FindObject<ReportDataV2>(new BinaryOperator("PredefinedReportTypeName", r.ReportType.FullName))
					?? ObjectSpace.CreateObject<ReportDataV2>();
				data.PredefinedReportType = r.ReportType;
				data.DisplayName = r.DisplayName;
				data.DataType = r.DataType;
				data.ParametersObjectType = r.ParametersObjectType;
				data.IsInplaceReport = r.IsInplaceReport;
			}
		}
	}
}

namespace DevExpress.ExpressApp.Reports
{
	using DevExpress.XtraReports.UI;

	public sealed partial class ReportsModule : ModuleBase
	{
		public ReportsModule() { AdditionalExportedTypes.Add(typeof(ReportData)); }
	}

	/// <summary>
	/// A v1 report stored as a layout in ReportData. A report with parameters or bands saves them as
	/// XML (parameters with their values; bands and their controls' text and expression bindings)
	/// and loads them back; other layout text is kept as it is.
	/// </summary>
	public class XafReport : DevExpress.XtraReports.UI.XtraReport
	{
		const string LayoutRoot = "XtraReportsLayoutSerializer";
		public string ReportName { get; set; }
		public IObjectSpace ObjectSpace { get; set; }
		public Type DataType { get; set; }
		/// <summary>The layout text as loaded or saved.</summary>
		public string LayoutText { get; set; }
		public void LoadLayout(Stream stream)
		{
			if(stream == null) throw new ArgumentNullException(nameof(stream), "The report layout resource was not found.");
			using(var reader = new StreamReader(stream)) LayoutText = reader.ReadToEnd();
			if(!LayoutText.TrimStart().StartsWith("<" + LayoutRoot)) return;
			XElement root = XDocument.Parse(LayoutText).Root;
			foreach(XElement p in root.Elements("Parameters").Elements())
			{
				var parameter = new DevExpress.XtraReports.Parameters.Parameter { Name = (string)p.Attribute("Name"), Type = Type.GetType((string)p.Attribute("Type")) };
				if(p.Attribute("Value") != null) parameter.ValueInfo = (string)p.Attribute("Value");
				Parameters.Add(parameter);
			}
			foreach(XElement b in root.Elements("Bands").Elements()) Bands.Add((Band)ReadControl(b));
		}
		public void SaveLayout(Stream stream)
		{
			if(Bands.Count > 0 || Parameters.Count > 0)
				LayoutText = new XElement(LayoutRoot,
					new XElement("Parameters", Parameters.Select(p => new XElement("Item", new XAttribute("Name", p.Name), new XAttribute("Type", p.Type.FullName), p.Value == null ? null : new XAttribute("Value", p.ValueInfo)))),
					new XElement("Bands", Bands.Select(WriteControl))).ToString();
			var writer = new StreamWriter(stream);
			writer.Write(LayoutText ?? "");
			writer.Flush();
		}
		static XElement WriteControl(XRControl control)
		{
			return new XElement("Item", new XAttribute("ControlType", control.GetType().Name), new XAttribute("Text", control.Text ?? ""),
				control.ExpressionBindings.Select(e => new XElement("ExpressionBinding", new XAttribute("EventName", e.EventName), new XAttribute("PropertyName", e.PropertyName), new XAttribute("Expression", e.Expression))),
				new XElement("Controls", control.Controls.Select(WriteControl)));
		}
		static XRControl ReadControl(XElement element)
		{
			var control = (XRControl)Activator.CreateInstance(typeof(XRControl).Assembly.GetType("DevExpress.XtraReports.UI." + (string)element.Attribute("ControlType"), true));
			control.Text = (string)element.Attribute("Text");
			foreach(XElement e in element.Elements("ExpressionBinding"))
				control.ExpressionBindings.Add(new ExpressionBinding((string)e.Attribute("EventName"), (string)e.Attribute("PropertyName"), (string)e.Attribute("Expression")));
			control.Controls.AddRange(element.Elements("Controls").Elements().Select(ReadControl));
			return control;
		}
	}
}

namespace DevExpress.ExpressApp.Dashboards
{
	/// <summary>Fills view data sources of dashboards through object spaces.</summary>
	public class DashboardViewDataSourceFillService : IObjectDataSourceCustomFillService { }

	public class DashboardDataProvider
	{
		public int TopReturnedRecordsInDesigner { get; set; }
		public IObjectDataSourceCustomFillService GetViewService(IDashboardData dashboardData) { return CreateViewService(dashboardData); }
		protected virtual IObjectDataSourceCustomFillService CreateViewService(IDashboardData dashboardData) { return new DashboardViewDataSourceFillService(); }
	}

	public sealed class DashboardsModule : ModuleBase
	{
		public DashboardsModule() { AdditionalExportedTypes.Add(typeof(DashboardData)); }
		public static DashboardDataProvider DataProvider { get; set; } = new DashboardDataProvider();
		public Type DashboardDataType { get; set; } = typeof(DashboardData);
	}
}
