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
	/// XML in the stored-report format (see XtraReport.SaveLayoutToXml), with the root's DataType
	/// attribute naming its data type, and loads them back; other layout text is kept as it is.
	/// </summary>
	public class XafReport : DevExpress.XtraReports.UI.XtraReport
	{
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
			string dataType = (string)root.Attribute("DataType");
			if(dataType != null) DataType = DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(dataType)?.Type;
			ReadLayout(root);
		}
		public void SaveLayout(Stream stream)
		{
			if(Bands.Count > 0 || Parameters.Count > 0)
			{
				XElement root = WriteLayout();
				if(DataType != null) root.SetAttributeValue("DataType", DataType.FullName);
				LayoutText = root.ToString();
			}
			var writer = new StreamWriter(stream);
			writer.Write(LayoutText ?? "");
			writer.Flush();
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
