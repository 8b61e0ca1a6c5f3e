/*
 * Works like the base lookup editor, except that the control's text is right-aligned. It is not
 * registered as the default editor for object members.
 */
using System;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(Object), false)]
    public class LookupPropertyEditorRightJustified : LookupPropertyEditor {
        public LookupPropertyEditorRightJustified(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore() {
            // The base class builds and configures the lookup control first; only the horizontal
            // text alignment is changed afterwards.
            object control = base.CreateControlCore();
            ((DevExpress.XtraEditors.BaseEdit)(control)).Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            return control;
        }
    }
}
