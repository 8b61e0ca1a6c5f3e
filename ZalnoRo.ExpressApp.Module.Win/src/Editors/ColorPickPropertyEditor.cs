/*
 * Edits Color members with a color-pick drop-down. The control is used in detail views, and the
 * repository item is used for in-place editing in lists. The value binds through the control's
 * Color property, and the user may clear it to null.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Editors;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(System.Drawing.Color), true)]
    public class ColorPickPropertyEditor : DXPropertyEditor {
        protected override object CreateControlCore() {
            return new ColorPickEdit();
        }
        protected override RepositoryItem CreateRepositoryItem() {
            return new RepositoryItemColorPickEdit();
        }
        protected override void SetupRepositoryItem(RepositoryItem item) {
            ((RepositoryItemColorPickEdit)item).AllowNullInput = DefaultBoolean.True;
            base.SetupRepositoryItem(item);
        }
        public ColorPickPropertyEditor(Type objectType, IModelMemberViewItem model)
            : base(objectType, model) {
            // Binds the member to ColorPickEdit.Color instead of the control's default edit value.
            ControlBindingProperty = "Color";
        }
    }
}
