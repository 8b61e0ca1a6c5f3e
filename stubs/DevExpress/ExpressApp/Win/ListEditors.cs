// Stand-in for DevExpress XAF list editors for Windows Forms and the image loader (not served by
// any registry): the scheduler, tree list and categorized list editors keep their control and the
// selection; the image loader hands out a blank image per image name (no image library here).
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraScheduler;

namespace DevExpress.ExpressApp.Utils
{
	public partial class ImageLoader
	{
		readonly Dictionary<string, ImageInfo> images = new Dictionary<string, ImageInfo>();
		public static ImageLoader Instance { get; } = new ImageLoader();
		public ImageInfo GetImageInfo(string imageName) { return Get(imageName, 16); }
		public ImageInfo GetLargeImageInfo(string imageName) { return Get(imageName, 32); }
		ImageInfo Get(string imageName, int size)
		{
			string key = imageName + "/" + size;
			if(!images.TryGetValue(key, out ImageInfo info))
				images[key] = info = new ImageInfo(imageName) { Image = new Bitmap(size, size) };
			return info;
		}
	}
}

namespace DevExpress.ExpressApp.Editors
{
	/// <summary>A list editor's column as the model describes it.</summary>
	public class ColumnWrapper
	{
		public int GroupIndex { get; set; } = -1;
		public int SortIndex { get; set; } = -1;
		public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
		public ColumnWrapper(IModelColumn model) { Model = model; }
		public IModelColumn Model { get; }
		public string PropertyName { get { return Model?.PropertyName; } }
		public bool Visible { get; set; } = true;
		public bool AllowSortingChange { get; set; } = true;
		public bool AllowGroupingChange { get; set; } = true;
		public string Caption { get; set; }
	}
}

namespace DevExpress.ExpressApp.Scheduler.Win
{
	/// <summary>Maps scheduler appointments back to the business objects they were made from.</summary>
	public class SourceObjectHelper
	{
		public object GetSourceObject(Appointment appointment) { return appointment?.RowObject; }
	}
	/// <summary>The scheduler a list view of events shows its objects in.</summary>
	public class SchedulerListEditor : SchedulerListEditorBase
	{
		public SchedulerListEditor(IModelListView model) : base(model) { }
		public SchedulerControl SchedulerControl { get; } = new SchedulerControl { Storage = new SchedulerStorage() };
		public ResourceMappingInfo ResourcesMappings { get; } = new ResourceMappingInfo();
		public event EventHandler ControlsCreated;
		/// <summary>Marks the scheduler as made and raises ControlsCreated.</summary>
		public void CreateControls() { ControlsCreated?.Invoke(this, EventArgs.Empty); }
		public object DateNavigator { get; } = new DevExpress.XtraScheduler.DateNavigator();
		public SourceObjectHelper SourceObjectHelper { get; } = new SourceObjectHelper();
		public Resource SelectedResource { get { return SchedulerControl.SelectedResource; } set { SchedulerControl.ActiveView.SetSelection(SelectedInterval, value); } }
		public TimeInterval SelectedInterval { get { return SchedulerControl.SelectedInterval; } set { SchedulerControl.ActiveView.SetSelection(value, SelectedResource); } }
	}
}

namespace DevExpress.XtraScheduler
{
	/// <summary>The calendar beside a scheduler.</summary>
	public class DateNavigator : System.Windows.Forms.MonthCalendar { }
}

namespace DevExpress.ExpressApp.TreeListEditors.Win
{
	/// <summary>A tree list over the objects of a list view of tree nodes.</summary>
	public class TreeListEditor : ListEditor
	{
		public TreeListEditor(IModelListView model) : base(model) { }
		public DevExpress.XtraTreeList.TreeList TreeList { get; } = new DevExpress.XtraTreeList.TreeList();
	}
	/// <summary>A list of items beside the tree of their categories.</summary>
	public class CategorizedListEditor : ListEditor
	{
		public CategorizedListEditor(IModelListView model) : base(model) { }
		public ListView CategoriesListView { get; set; }
	}
}

namespace DevExpress.ExpressApp.Dashboards.Win
{
	/// <summary>Opens a dashboard's designer.</summary>
	public class WinShowDashboardDesignerController : ViewController
	{
		public event EventHandler<DashboardDesignerEventArgs> DesignerShowing;
		public void ShowDesigner(IObjectSpace objectSpace, Type dashboardDataType, object dashboardData)
		{
			DesignerShowing?.Invoke(this, new DashboardDesignerEventArgs(objectSpace, dashboardData));
		}
	}
	public class DashboardDesignerEventArgs : EventArgs
	{
		public DashboardDesignerEventArgs(IObjectSpace objectSpace, object dashboardData) { ObjectSpace = objectSpace; DashboardData = dashboardData; }
		public IObjectSpace ObjectSpace { get; }
		public object DashboardData { get; }
	}
}
