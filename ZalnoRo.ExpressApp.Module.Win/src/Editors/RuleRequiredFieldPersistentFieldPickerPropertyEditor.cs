/*
 * Lets a required-field rule pick its target property from the fields of the class the rule is set
 * for. The editor shows a field picker, and on each read it takes the picker's class type from the
 * rule's ObjectTypeCore. The controller in this file is active on the rule's detail view. When
 * ObjectTypeCore is stored, it refreshes the Property editor, so the picker reads again and lists
 * the fields of the new class.
 */
using DevExpress.ExpressApp;
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Win.Core.ModelEditor;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.ExpressApp.Model;
using System.Windows.Forms;
using DevExpress.ExpressApp.Model.Core;
using ZalnoRo.ExpressApp.Module.Entities;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(String), false)]
    public class RuleRequiredFieldPersistentFieldPickerPropertyEditor : DXPropertyEditor {
        public RuleRequiredFieldPersistentFieldPickerPropertyEditor(Type type, IModelMemberViewItem model) : base(type, model) { }
        protected override object CreateControlCore() {
            return new DevExpress.ExpressApp.Win.Core.ModelEditor.FieldPicker();
        }
        protected override void ReadValueCore() {
            // This step is skipped when the control is not created yet or the current object is
            // not a rule; in those cases only the base read runs.
            if(CurrentObject is RuleRequiredFieldPersistent && Control != null) {
                Type objectType = ((RuleRequiredFieldPersistent)CurrentObject).ObjectTypeCore;
                // With no class chosen, Object is used, so the picker always has a class type to
                // work with.
                Control.Properties.ClassType = objectType ?? typeof(Object);
                ((RepositoryItemPopupContainerEdit)Control.Properties).PopupControl = null;
            }
            base.ReadValueCore();
        }
        /// <summary>
        /// Hides the base Control with a typed version. It returns null when the control is absent
        /// or is not a FieldPicker.
        /// </summary>
        public new FieldPicker Control {
            get { return base.Control as FieldPicker; }
        }
    }
    public class RefreshFieldPickerController : ObjectViewController<DevExpress.ExpressApp.DetailView, RuleRequiredFieldPersistent> {
        PropertyEditor dependentPropertyEditor;
        PropertyEditor targetPropertyEditor;
        protected override void OnActivated() {
            base.OnActivated();
            // The items are found by their model IDs, Property and ObjectTypeCore. The handler is
            // only attached when both items exist, so the refresh never targets a missing editor.
            dependentPropertyEditor = (PropertyEditor)View.FindItem("Property");
            targetPropertyEditor = (PropertyEditor)View.FindItem("ObjectTypeCore");
            if(targetPropertyEditor != null && dependentPropertyEditor != null) {
                targetPropertyEditor.ValueStored +=new EventHandler(targetPropertyEditor_ValueStored);
            }
        }
        void targetPropertyEditor_ValueStored(object sender, EventArgs e) {
            // Refresh makes the picker editor read its value again, and that read picks up the new
            // ObjectTypeCore as its class type.
            dependentPropertyEditor.Refresh();
        }
    }
}
