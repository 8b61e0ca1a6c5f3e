/*
 * Property editor for string members that offers a sorted drop-down of persistent classes marked
 * with VisibleInTemplatesAttribute.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Win.Editors;

[PropertyEditor(typeof(string), false)]
public class VisibleInTemplatesTypePropertyEditor : DXPropertyEditor
{
    public VisibleInTemplatesTypePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
    {
    }

    protected override object CreateControlCore()
    {
        var combo = new ImageComboBoxEdit();
        combo.Properties.Sorted = true;

        // Scans only the assembly that defines ExpressAppModule and keeps strict BaseObject
        // subclasses, so BaseObject itself is never listed.
        foreach (Type type in typeof(ExpressAppModule).Assembly.GetTypes())
            if (type.IsSubclassOf(typeof(BaseObject)))
                foreach (Attribute attribute in type.GetCustomAttributes(true))
                    if (attribute is VisibleInTemplatesAttribute)
                    {
                        // The item shows the class caption and stores the type's full name as the
                        // property value.
                        combo.Properties.Items.Add(new ImageComboBoxItem(CaptionHelper.GetClassCaption(type.FullName), type.FullName));
                        // Stops after the first matching attribute, so a type appears once.
                        break;
                    }

        return combo;
    }
}
