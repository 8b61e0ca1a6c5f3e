// Stand-in for DevExpress XAF's designed model differences (the Model.DesignedDiffs.xafml a module
// embeds in its assembly), not served by any registry. Only the detail views' property editors
// that name a PropertyEditorType are read; the other model settings keep their defaults.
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
		/// <summary>Adds to the model the property editors named in the modules' Model.DesignedDiffs.xafml.</summary>
		internal static void Apply(IModelApplication model, ITypesInfo typesInfo, IEnumerable<Assembly> assemblies)
		{
			foreach(Assembly assembly in assemblies.Distinct())
				foreach(string resource in assembly.GetManifestResourceNames().Where(n => n.EndsWith("Model.DesignedDiffs.xafml")))
					using(Stream stream = assembly.GetManifestResourceStream(resource))
						foreach(XElement view in XDocument.Load(stream).Root.Elements("Views").Elements("DetailView"))
							ApplyDetailView(model, typesInfo, view);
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
				IMemberInfo info = type.FindMember(name);
				IModelMember member = detail.ModelClass.OwnMembers[name];
				if(member == null)
				{
					member = ModelApplicationBase.AddNode<IModelMember>(detail.ModelClass.OwnMembers, name);
					((ModelNode)member).Values["Name"] = name;
					((ModelNode)member).Values["Type"] = info.MemberType;
					((ModelNode)member).Values["MemberInfo"] = info;
				}
				var item = ModelApplicationBase.AddNode<IModelMemberViewItem>(detail.Items, (string)editor.Attribute("Id"));
				item.PropertyName = name;
				item.ModelMember = member;
				string editorType = (string)editor.Attribute("PropertyEditorType");
				item.PropertyEditorType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(editorType)).First(t => t != null);
			}
		}
	}
}
