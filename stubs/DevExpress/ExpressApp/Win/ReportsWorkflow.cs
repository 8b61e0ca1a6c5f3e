// Stand-in for DevExpress XAF reports for Windows, workflow and file attachments (not served by
// any registry): the report storage reads and writes ReportDataV2 objects (a predefined report is
// made from its class; a stored one from its layout, see XtraReport.LoadLayoutFromXml), the report service controllers show a
// preview of the report's printed text; workflow definitions are plain persistent objects and
// activities run over System.Activities; file data is kept through IFileData.
using System;
using System.Activities;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;

namespace DevExpress.ExpressApp.ReportsV2
{
	/// <summary>The object space provider and storage that reports use; set up by the reports module for Windows.</summary>
	public static class ReportDataProvider
	{
		internal static XafApplication Application { get; set; }
		public static IReportObjectSpaceProvider ReportObjectSpaceProvider { get; set; } = new ApplicationReportObjectSpaceProvider();
		public static ReportStorageBase ReportsStorage { get; set; } = new ReportStorageBase();
		class ApplicationReportObjectSpaceProvider : IReportObjectSpaceProvider
		{
			public IObjectSpace CreateObjectSpace(Type type)
			{
				if(Application == null) throw new InvalidOperationException("The reports module is not set up.");
				return Application.CreateObjectSpace(type);
			}
		}
	}
	public sealed partial class ReportsModuleV2
	{
		ReportsDataSourceHelper reportsDataSourceHelper;
		public ReportsDataSourceHelper ReportsDataSourceHelper { get { return reportsDataSourceHelper ?? (reportsDataSourceHelper = new ReportsDataSourceHelper(Application)); } }
	}
	/// <summary>Fills a report's collection data sources from object spaces before it prints.</summary>
	public class ReportsDataSourceHelper
	{
		readonly XafApplication application;
		public ReportsDataSourceHelper(XafApplication application) { this.application = application; }
		public void SetupBeforePrint(XtraReport report)
		{
			if(!(report.DataSource is DataSourceBase dataSource) || string.IsNullOrEmpty(dataSource.ObjectTypeName)) return;
			Type type = DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(dataSource.ObjectTypeName)?.Type;
			if(type == null) throw new InvalidOperationException("Unknown data source type " + dataSource.ObjectTypeName);
			IObjectSpace objectSpace = application.CreateObjectSpace(type);
			// The criteria may name report parameters (?name), which take their current values.
			CriteriaOperator criteria = string.IsNullOrEmpty(dataSource.CriteriaString) ? null : ReportExpressions.Parse(dataSource.CriteriaString, report);
			IEnumerable<object> rows = objectSpace.GetObjects(type, criteria).Cast<object>();
			foreach(var sort in dataSource.Sorting.AsEnumerable().Reverse())
			{
				string path = (sort.Property as OperandProperty)?.PropertyName;
				if(path == null) continue;
				rows = sort.Direction == DevExpress.Xpo.DB.SortingDirection.Descending
					? rows.OrderByDescending(r => PathValue(r, path), Comparer<object>.Default)
					: rows.OrderBy(r => PathValue(r, path), Comparer<object>.Default);
			}
			// A view data source hands out one record of its properties' values per object.
			if(dataSource is ViewDataSource view && view.Properties.Count > 0)
				rows = rows.Select(r => (object)new ViewRecord(view.Properties.ToDictionary(p => p.DisplayName, p => CriteriaEvaluator.Evaluate(CriteriaOperator.Parse(p.Expression), r))));
			dataSource.Collection = rows.ToList();
		}
		static object PathValue(object row, string path)
		{
			foreach(string part in path.Replace("[", "").Replace("]", "").Split('.')) row = row?.GetType().GetProperty(part)?.GetValue(row);
			return row;
		}
	}
	public interface IReportObjectSpaceProvider
	{
		IObjectSpace CreateObjectSpace(Type type);
	}
	/// <summary>Loads and saves reports of ReportDataV2 objects; a handle is the object's key (or "new:" and the data type).</summary>
	public class ReportStorageBase
	{
		const string NewPrefix = "new:";
		public virtual XtraReport LoadReport(IReportDataV2 reportData)
		{
			var data = (ReportDataV2)reportData;
			XtraReport report = data.PredefinedReportType != null ? (XtraReport)Activator.CreateInstance(data.PredefinedReportType) : new XtraReport();
			if(data.Content != null && data.Content.Length > 0 && data.PredefinedReportType == null) report.LoadLayoutFromXml(new MemoryStream(data.Content));
			report.DisplayName = data.DisplayName;
			return report;
		}
		public virtual void SaveReport(IReportDataV2 reportData, XtraReport report)
		{
			var data = (ReportDataV2)reportData;
			if(!string.IsNullOrEmpty(report.DisplayName)) data.DisplayName = report.DisplayName;
			using(var stream = new MemoryStream())
			{
				report.SaveLayoutToXml(stream);
				data.Content = stream.ToArray();
			}
		}
		public virtual string CreateNewReportHandle(Type reportDataType) { return NewPrefix + reportDataType.FullName; }
		public virtual bool IsNewReportHandle(string reportHandle) { return reportHandle != null && reportHandle.StartsWith(NewPrefix); }
		public virtual string GetReportContainerHandle(IReportDataV2 reportData) { return Convert.ToString(((BaseObject)reportData).Oid); }
	}
	/// <summary>Parameters shown before a report runs.</summary>
	public abstract class ReportParametersObjectBase
	{
		protected ReportParametersObjectBase(IObjectSpaceCreator provider) { }
		public abstract CriteriaOperator GetCriteria();
		public abstract SortProperty[] GetSorting();
	}
	public interface IObjectSpaceCreator
	{
		IObjectSpace CreateObjectSpace(Type type);
	}
}

namespace DevExpress.ExpressApp.ReportsV2.Win
{
	public class CustomShowDesignFormEventArgs : HandledEventArgs
	{
		public CustomShowDesignFormEventArgs(XtraReport report, string reportHandle) { Report = report; ReportHandle = reportHandle; }
		public XtraReport Report { get; }
		public string ReportHandle { get; }
	}
	/// <summary>Shows a report's designer (here: raises CustomShowDesignForm) and its preview.</summary>
	public partial class WinReportServiceController : ViewController
	{
		public event EventHandler<CustomShowDesignFormEventArgs> CustomShowDesignForm;
		/// <summary>
		/// No report wizard appears in this stub, unlike XAF, where this method shows the report
		/// wizard. Here the designer path runs straight away with an empty report and a handle
		/// built from the data type, so IsNewReportHandle returns true for that handle.
		/// </summary>
		protected virtual void ShowWizardCore(Type reportDataType)
		{
			ShowDesignerCore(new XtraReport(), ReportDataProvider.ReportsStorage.CreateNewReportHandle(reportDataType));
		}
		/// <summary>
		/// In this stub the only effect is the CustomShowDesignForm event, and its Handled flag is
		/// never read. In XAF the report designer form opens when no handler sets Handled.
		/// </summary>
		protected virtual void ShowDesignerCore(XtraReport report, string reportContainerHandle)
		{
			CustomShowDesignForm?.Invoke(this, new CustomShowDesignFormEventArgs(report, reportContainerHandle));
		}
		/// <summary>
		/// The body is empty in this stub, so nothing is previewed and every argument is ignored.
		/// XAF instead loads the report of the handle and shows its preview.
		/// </summary>
		protected virtual void ShowReportPreviewCore(string reportContainerHandle, ReportParametersObjectBase parametersObject, CriteriaOperator criteria, bool canApplyCriteria, SortProperty[] sortProperty, bool canApplySortProperty, ShowViewParameters showViewParameters)
		{
		}
	}
}

namespace DevExpress.ExpressApp.Reports
{
	/// <summary>A stored v1 report.</summary>
	public interface IReportData
	{
		string ReportName { get; }
		XafReport LoadReport(IObjectSpace objectSpace);
	}
	public interface IXtraReportData : IReportData
	{
		Type DataType { get; }
	}
}

namespace DevExpress.ExpressApp.Reports.Win
{
	public class CustomShowDesignFormEventArgs : HandledEventArgs
	{
		public CustomShowDesignFormEventArgs(XafReport report, IReportData reportData, IObjectSpace reportDataObjectSpace) { Report = report; ReportData = reportData; ReportDataObjectSpace = reportDataObjectSpace; }
		public XafReport Report { get; }
		public IReportData ReportData { get; }
		public IObjectSpace ReportDataObjectSpace { get; }
	}
	/// <summary>Shows a v1 report's designer (raises CustomShowDesignForm) and its preview filtered by the criteria.</summary>
	public class WinReportServiceController : ViewController
	{
		public event EventHandler<CustomShowDesignFormEventArgs> CustomShowDesignForm;
		public void ShowDesigner(IReportData reportData, IObjectSpace objectSpace)
		{
			// As in the v2 controller, this stub only raises CustomShowDesignForm and never reads
			// Handled. XAF opens the report designer when no handler handles the event.
			CustomShowDesignForm?.Invoke(this, new CustomShowDesignFormEventArgs(reportData.LoadReport(objectSpace), reportData, objectSpace));
		}
		public void ShowPreview(IReportData reportData, CriteriaOperator criteria) { ShowPreviewCore(reportData, criteria); }
		protected virtual void ShowPreviewCore(IReportData reportData, CriteriaOperator criteria)
		{
			XafReport report = reportData.LoadReport(Application.CreateObjectSpace());
			report.FilterString = ReferenceEquals(criteria, null) ? null : criteria.ToString();
			report.ShowPreviewDialog();
		}
	}
}

namespace DevExpress.ExpressApp.FileAttachments.Win
{
	public sealed class FileAttachmentsWindowsFormsModule : ModuleBase
	{
		/// <summary>A new file data object of the member's type in the object space.</summary>
		public static IFileData CreateFileData(IObjectSpace objectSpace, DevExpress.ExpressApp.DC.IMemberInfo memberInfo)
		{
			return (IFileData)objectSpace.CreateObject(memberInfo.MemberType);
		}
	}
	/// <summary>The base of controllers that attach files to list views of file attachment classes.</summary>
	public abstract class FileAttachmentControllerBase : ViewController
	{
	}
}

namespace DevExpress.Persistent.Base
{
	public static class FileDataHelper
	{
		public static void LoadFromStream(IFileData fileData, string fileName, Stream stream, string fullName)
		{
			fileData.LoadFromStream(fileName, stream);
		}
	}
}

namespace DevExpress.ExpressApp.Workflow
{
	public sealed partial class WorkflowModule : ModuleBase
	{
		public WorkflowModule() { AdditionalExportedTypes.Add(typeof(Xpo.XpoWorkflowDefinition)); AdditionalExportedTypes.Add(typeof(Xpo.XpoRunningWorkflowInstanceInfo)); }
		public Type RunningWorkflowInstanceInfoType { get; set; }
		public Type StartWorkflowRequestType { get; set; }
		public Type UserActivityVersionType { get; set; }
		public Type WorkflowDefinitionType { get; set; } = typeof(Xpo.XpoWorkflowDefinition);
	}
}

namespace DevExpress.ExpressApp.Workflow.Xpo
{
	/// <summary>A stored workflow: its XAML and when it starts for objects of the target type.</summary>
	public class XpoWorkflowDefinition : BaseObject
	{
		public XpoWorkflowDefinition(Session session) : base(session) { }
		string name, xaml, criteria, targetObjectTypeName;
		bool isActive, autoStartWhenObjectFitsCriteria, autoStartWhenObjectIsCreated;
		public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
		[Size(SizeAttribute.Unlimited)]
		public string Xaml { get { return xaml; } set { SetPropertyValue(nameof(Xaml), ref xaml, value); } }
		public string Criteria { get { return criteria; } set { SetPropertyValue(nameof(Criteria), ref criteria, value); } }
		public string TargetObjectTypeName { get { return targetObjectTypeName; } set { SetPropertyValue(nameof(TargetObjectTypeName), ref targetObjectTypeName, value); } }
		[NonPersistent]
		public Type TargetObjectType { get { return targetObjectTypeName == null ? null : DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(targetObjectTypeName)?.Type; } set { TargetObjectTypeName = value?.FullName; } }
		public bool IsActive { get { return isActive; } set { SetPropertyValue(nameof(IsActive), ref isActive, value); } }
		public bool AutoStartWhenObjectFitsCriteria { get { return autoStartWhenObjectFitsCriteria; } set { SetPropertyValue(nameof(AutoStartWhenObjectFitsCriteria), ref autoStartWhenObjectFitsCriteria, value); } }
		public bool AutoStartWhenObjectIsCreated { get { return autoStartWhenObjectIsCreated; } set { SetPropertyValue(nameof(AutoStartWhenObjectIsCreated), ref autoStartWhenObjectIsCreated, value); } }
		public override string ToString() { return Name; }
	}
	public class XpoRunningWorkflowInstanceInfo : BaseObject
	{
		public XpoRunningWorkflowInstanceInfo(Session session) : base(session) { }
		string workflowName;
		public string WorkflowName { get { return workflowName; } set { SetPropertyValue(nameof(WorkflowName), ref workflowName, value); } }
	}
	public class XpoStartWorkflowRequest : BaseObject
	{
		public XpoStartWorkflowRequest(Session session) : base(session) { }
	}
}

namespace DevExpress.ExpressApp.Workflow.Versioning
{
	public class XpoUserActivityVersion : BaseObject
	{
		public XpoUserActivityVersion(Session session) : base(session) { }
	}
}

namespace DevExpress.ExpressApp.Workflow.Win
{
	public sealed partial class WorkflowWindowsFormsModule : ModuleBase
	{
		public WorkflowWindowsFormsModule() { RequiredModuleTypes.Add(typeof(WorkflowModule)); }
	}
}

namespace DevExpress.ExpressApp.Workflow.Controllers
{
	/// <summary>Shows the running instances of the workflows that target the view's object.</summary>
	public class RunningWorkflowInstanceInfoViewer : ViewController<ObjectView>
	{
		public RunningWorkflowInstanceInfoViewer()
		{
			ShowWorkflowInstancesAction = new SimpleAction(this, "ShowWorkflowInstances", PredefinedCategory.View) { Caption = "Show Workflow Instances" };
		}
		public SimpleAction ShowWorkflowInstancesAction { get; }
	}
}

namespace DevExpress.Workflow.Activities
{
	/// <summary>An activity that works in an object space of the workflow's IObjectSpaceProvider extension.</summary>
	public abstract class ObjectSpaceActivityBase : NativeActivity
	{
		protected IObjectSpace GetObjectSpace(NativeActivityContext context)
		{
			var provider = context.GetExtension<IObjectSpaceProvider>();
			if(provider == null) throw new InvalidOperationException("The workflow has no object space provider extension.");
			return provider.CreateObjectSpace();
		}
	}
	public abstract class ObjectSpaceActivityBase<TResult> : NativeActivity<TResult>
	{
		protected IObjectSpace GetObjectSpace(NativeActivityContext context)
		{
			var provider = context.GetExtension<IObjectSpaceProvider>();
			if(provider == null) throw new InvalidOperationException("The workflow has no object space provider extension.");
			return provider.CreateObjectSpace();
		}
	}
}
