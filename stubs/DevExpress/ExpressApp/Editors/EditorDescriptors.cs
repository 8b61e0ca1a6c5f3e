// Stand-in for DevExpress XAF's editor descriptors (DevExpress.ExpressApp.Editors), not served by any
// registry: the default property editor that the modules register for each member type; a detail
// view of a member the model names no editor for gets the default editor of the member's type.
using System;
using System.Collections.Generic;

namespace DevExpress.ExpressApp.Editors
{
	public class EditorDescriptorsFactory
	{
		readonly Dictionary<Type, Type> defaultEditors = new Dictionary<Type, Type>();

		/// <summary>Registers the editor for members of the type; a later default for the same type replaces the earlier one.</summary>
		public void RegisterPropertyEditor(Type elementType, Type editorType, bool isDefaultEditor)
		{
			if(isDefaultEditor) defaultEditors[elementType] = editorType;
		}

		/// <summary>The default editor of the member type (of a nullable's underlying type), else that of its nearest base class; null when none is registered.</summary>
		public Type FindDefaultPropertyEditorType(Type memberType)
		{
			for(Type t = Nullable.GetUnderlyingType(memberType) ?? memberType; t != null; t = t.BaseType)
				if(defaultEditors.TryGetValue(t, out Type editorType)) return editorType;
			return null;
		}
	}
}
