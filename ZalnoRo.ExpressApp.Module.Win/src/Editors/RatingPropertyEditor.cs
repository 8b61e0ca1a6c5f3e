/*
 * Shows an Int32 member as a row of rating items. The control is used in detail views, and the
 * repository item is used for in-place editing in list cells.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors.Repository;
using DevExpress.ExpressApp.Editors;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(System.Int32), false)]
    public class RatingPropertyEditor : DXPropertyEditor {
        public RatingPropertyEditor(Type objectType, IModelMemberViewItem model)
            : base(objectType, model) {
            // Binds the member to the control's Rating property instead of its default edit value.
            ControlBindingProperty = "Rating";
        }
        protected override object CreateControlCore() {
            return new RatingControl() {
                Properties = {
                    FillPrecision = RatingItemFillPrecision.Full
                }
            };
        }
        protected override RepositoryItem CreateRepositoryItem() {
            return new RepositoryItemRatingControl();
        }
    }
}
