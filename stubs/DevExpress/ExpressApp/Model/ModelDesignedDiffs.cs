// Stand-in for DevExpress XAF's designed model differences (the Model.DesignedDiffs.xafml a module
// embeds in its assembly), not served by any registry. Read: the detail views' property editors
// that name a PropertyEditorType, the list views (class and Criteria), the dashboard views and
// their view items, the navigation items and the actions' ValidationContexts; the other model
// settings keep their defaults.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp.Model.Core
{
	static class ModelDesignedDiffs
	{
		/// <summary>Adds to the model the property editors and action validation contexts named in the modules' Model.DesignedDiffs.xafml.</summary>
		internal static void Apply(IModelApplication model, ITypesInfo typesInfo, IEnumerable<Assembly> assemblies)
		{
			foreach(Assembly assembly in assemblies.Distinct())
				foreach(string resource in assembly.GetManifestResourceNames().Where(n => n.EndsWith("Model.DesignedDiffs.xafml")))
					using(Stream stream = assembly.GetManifestResourceStream(resource))
					{
						XElement root = XDocument.Load(stream).Root;
						foreach(XElement view in root.Elements("Views").Elements("DetailView"))
							ApplyDetailView(model, typesInfo, view);
						foreach(XElement view in root.Elements("Views").Elements("ListView"))
							ApplyListView(model, view);
						foreach(XElement view in root.Elements("Views").Elements("DashboardView"))
							ApplyDashboardView(model, view);
						foreach(XElement item in root.Elements("NavigationItems").Elements("Items").Elements("Item"))
							ApplyNavigationItem(model, ((SystemModule.IModelApplicationNavigationItems)model).NavigationItems.Items, item);
						foreach(XElement action in root.Elements("ActionDesign").Elements("Actions").Elements("Action").Where(a => a.Attribute("ValidationContexts") != null))
						{
							string id = (string)action.Attribute("Id");
							var node = model.ActionDesign.Actions[id] ?? ModelApplicationBase.AddNode<IModelAction>(model.ActionDesign.Actions, id);
							((ModelNode)node).Values["ValidationContexts"] = (string)action.Attribute("ValidationContexts");
						}
					}
		}

		static void ApplyDetailView(IModelApplication model, ITypesInfo typesInfo, XElement view)
		{
			string id = (string)view.Attribute("Id");
			var detail = model.Views[id] as IModelDetailView ?? ModelApplicationBase.AddNode<IModelDetailView>(model.Views, id);
			if(view.Attribute("ClassName") != null) detail.ModelClass = model.BOModel[(string)view.Attribute("ClassName")];
			ITypeInfo type = typesInfo.FindTypeInfo(detail.ModelClass.TypeInfoType);
			foreach(XElement editor in view.Elements("Items").Elements("PropertyEditor"))
			{
				string name = (string)editor.Attribute("PropertyName") ?? (string)editor.Attribute("Id");
				IModelMemberViewItem item = AddPropertyEditor(detail, type.FindMember(name), name, (string)editor.Attribute("Id"));
				string editorType = (string)editor.Attribute("PropertyEditorType");
				item.PropertyEditorType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(editorType)).First(t => t != null);
			}
		}

		/// <summary>A list view of the class it names, its objects filtered by its Criteria.</summary>
		static void ApplyListView(IModelApplication model, XElement view)
		{
			string id = (string)view.Attribute("Id");
			var list = model.Views[id] as IModelListView ?? ModelApplicationBase.AddNode<IModelListView>(model.Views, id);
			if(view.Attribute("ClassName") != null)
			{
				list.ModelClass = model.BOModel[(string)view.Attribute("ClassName")];
				list.DetailView = list.ModelClass.DefaultDetailView;
			}
			if(view.Attribute("Criteria") != null) list.Criteria = (string)view.Attribute("Criteria");
		}

		/// <summary>A dashboard view and its items, each showing the view it names.</summary>
		static void ApplyDashboardView(IModelApplication model, XElement view)
		{
			string id = (string)view.Attribute("Id");
			var dashboard = model.Views[id] as IModelDashboardView ?? ModelApplicationBase.AddNode<IModelDashboardView>(model.Views, id);
			if(view.Attribute("Caption") != null) dashboard.Caption = (string)view.Attribute("Caption");
			foreach(XElement element in view.Elements("Items").Elements("DashboardViewItem"))
			{
				var item = ModelApplicationBase.AddNode<IModelDashboardViewItem>(dashboard.Items, (string)element.Attribute("Id"));
				item.View = model.Views[(string)element.Attribute("ViewId")];
				item.Criteria = (string)element.Attribute("Criteria");
			}
		}

		/// <summary>A navigation item (a group, or an item showing the view it names) and the items under it.</summary>
		static void ApplyNavigationItem(IModelApplication model, SystemModule.IModelNavigationItemList items, XElement element)
		{
			string id = (string)element.Attribute("Id");
			var item = items[id] ?? ModelApplicationBase.AddNode<SystemModule.IModelNavigationItem>(items, id);
			if(element.Attribute("Caption") != null) item.Caption = (string)element.Attribute("Caption");
			if(element.Attribute("ViewId") != null) item.View = model.Views[(string)element.Attribute("ViewId")];
			if(element.Attribute("ObjectKey") != null) item.ObjectKey = (string)element.Attribute("ObjectKey");
			foreach(XElement child in element.Elements("Items").Elements("Item"))
				ApplyNavigationItem(model, item.Items, child);
		}

		/// <summary>Adds to the detail view's model a property editor item for the member (and the member's node to its class, if missing).</summary>
		internal static IModelMemberViewItem AddPropertyEditor(IModelDetailView detail, IMemberInfo info, string name, string id)
		{
			IModelMember member = detail.ModelClass.OwnMembers[name];
			if(member == null)
			{
				member = ModelApplicationBase.AddNode<IModelMember>(detail.ModelClass.OwnMembers, name);
				((ModelNode)member).Values["Name"] = name;
				((ModelNode)member).Values["Type"] = info.MemberType;
				((ModelNode)member).Values["MemberInfo"] = info;
			}
			var item = ModelApplicationBase.AddNode<IModelMemberViewItem>(detail.Items, id);
			item.PropertyName = name;
			item.ModelMember = member;
			return item;
		}
	}
}
