/*
 * Offers a sorted drop-down of persistent types for a string member. The list holds every
 * BaseObject subclass in the assembly of ExpressAppModule that carries VisibleInReportsAttribute.
 * Each item shows the short type name and stores the full type name as its value. The list is
 * rebuilt by reflection each time a control is created.
 */
using System;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(String), false)]
    public class ReportDataTypePropertyEditor : DXPropertyEditor {
        public ReportDataTypePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore() {
            ImageComboBoxEdit control = new ImageComboBoxEdit();
            ((RepositoryItemComboBox)control.Properties).Sorted = true;
            Type baseObjectType = typeof(BaseObject);
            // Only this one assembly is scanned, so BaseObject subclasses defined in other
            // assemblies are not listed.
            foreach(Type type in typeof(ExpressAppModule).Assembly.GetTypes()) {
                if(type.IsSubclassOf(baseObjectType)) {
                    // Passing true also returns attributes inherited from base classes, so a
                    // subclass of a marked type is listed too.
                    foreach(object attr in type.GetCustomAttributes(true)) {
                        VisibleInReportsAttribute VisibleInReportsAttribute = attr as VisibleInReportsAttribute;
                        if(VisibleInReportsAttribute != null) {
                            control.Properties.Items.Add(new ImageComboBoxItem(type.Name, type.FullName));
                            // Stops at the first matching attribute, so each type is added once
                            // even if it carries several such attributes.
                            break;
                        }
                    }
                }
            }
            return control;
        }
    }
}
