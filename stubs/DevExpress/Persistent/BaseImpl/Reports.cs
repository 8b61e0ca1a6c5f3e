// Stand-in for DevExpress XAF (DevExpress.Persistent.BaseImpl), not served by any registry: the
// stored report and dashboard records.
using System;
using System.IO;
using System.Text;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Base
{
	public interface IDashboardData
	{
		string Title { get; set; }
		string Content { get; set; }
		bool SynchronizeTitle { get; set; }
	}
}

namespace DevExpress.Persistent.BaseImpl
{
	/// <summary>A v1 report: its name and layout.</summary>
	public class ReportData : BaseObject
	{
		public ReportData(Session session) : base(session) { }
		string name, dataTypeName;
		bool isInplaceReport;
		byte[] content;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		public string ReportName { get { return Name; } }
		public string DataTypeName { get { return dataTypeName; } set { SetPropertyValue(nameof(DataTypeName), ref dataTypeName, value); } }
		public bool IsInplaceReport { get { return isInplaceReport; } set { SetPropertyValue(nameof(IsInplaceReport), ref isInplaceReport, value); } }
		[Size(SizeAttribute.Unlimited)]
		public byte[] Content { get { return content; } set { SetPropertyValue(nameof(Content), ref content, value); } }
		/// <summary>Stores the report's name, data type and layout.</summary>
		public void SaveReport(XafReport report)
		{
			Name = report.ReportName;
			DataTypeName = report.DataType?.FullName;
			using(var stream = new MemoryStream())
			{
				report.SaveLayout(stream);
				Content = stream.ToArray();
			}
		}
		public XafReport LoadReport(DevExpress.ExpressApp.IObjectSpace objectSpace)
		{
			var report = new XafReport { ReportName = Name, ObjectSpace = objectSpace };
			if(Content != null) report.LoadLayout(new MemoryStream(Content));
			return report;
		}
		public override string ToString() { return Name; }
	}

	public class ReportDataV2 : BaseObject, IReportDataV2
	{
		public ReportDataV2(Session session) : base(session) { }
		string displayName, dataTypeName, parametersObjectTypeName, predefinedReportTypeName;
		bool isInplaceReport;
		byte[] content;
		public string DisplayName { get { return displayName; } set { SetPropertyValue(nameof(DisplayName), ref displayName, value); } }
		public string DataTypeName { get { return dataTypeName; } set { SetPropertyValue(nameof(DataTypeName), ref dataTypeName, value); } }
		public string ParametersObjectTypeName { get { return parametersObjectTypeName; } set { SetPropertyValue(nameof(ParametersObjectTypeName), ref parametersObjectTypeName, value); } }
		public string PredefinedReportTypeName { get { return predefinedReportTypeName; } set { SetPropertyValue(nameof(PredefinedReportTypeName), ref predefinedReportTypeName, value); } }
		public bool IsInplaceReport { get { return isInplaceReport; } set { SetPropertyValue(nameof(IsInplaceReport), ref isInplaceReport, value); } }
		[Size(SizeAttribute.Unlimited)]
		public byte[] Content { get { return content; } set { SetPropertyValue(nameof(Content), ref content, value); } }
		[NonPersistent]
		public Type DataType { get { return Find(DataTypeName); } set { DataTypeName = value?.FullName; } }
		[NonPersistent]
		public Type ParametersObjectType { get { return Find(ParametersObjectTypeName); } set { ParametersObjectTypeName = value?.FullName; } }
		[NonPersistent]
		public Type PredefinedReportType { get { return Find(PredefinedReportTypeName); } set { PredefinedReportTypeName = value?.FullName; } }
		public bool IsPredefined { get { return PredefinedReportTypeName != null; } }
		static Type Find(string name) { return name == null ? null : DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(name)?.Type; }
		public override string ToString() { return DisplayName; }
	}

	public class DashboardData : BaseObject, IDashboardData
	{
		public DashboardData(Session session) : base(session) { }
		string title, content;
		bool synchronizeTitle = true;
		public string Title { get { return title; } set { SetPropertyValue(nameof(Title), ref title, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Content { get { return content; } set { SetPropertyValue(nameof(Content), ref content, value); } }
		public bool SynchronizeTitle { get { return synchronizeTitle; } set { SetPropertyValue(nameof(SynchronizeTitle), ref synchronizeTitle, value); } }
		public override string ToString() { return Title; }
	}
}
