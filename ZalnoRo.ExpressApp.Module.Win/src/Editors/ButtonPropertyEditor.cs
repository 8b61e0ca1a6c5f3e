/*
 * Edits a string member in a ButtonEdit, a text box with a button. The button has no click handler
 * here, so it is only shown. The constructor throws for any member type other than String.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(System.String), false)]
    public class ButtonPropertyEditor : DXPropertyEditor {
        public ButtonPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) {
            Type type = model.ModelMember.Type;
            // This check runs when the editor is built for a view, so a wrong type mapping in the
            // model fails at that point and not on the first edit.
            if(!new List<Type>() { typeof(System.String) }.Contains(type)) {
                throw new Exception("Can't use ButtonPropertyEditor with property type " + type.FullName);
            }
        }
        protected override object CreateControlCore() {
            return new ButtonEdit();
        }
    }
}
