/*
 * Decimal editor that keeps the base spin edit but limits its range to 0 through 100.
 */
using System;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(Decimal), false)]
    public class PercentPropertyEditor : DecimalPropertyEditor {
        public PercentPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore() {
            // The cast relies on the base DecimalPropertyEditor creating a SpinEdit. With these
            // limits, 50 is within range and 150 is above MaxValue.
            SpinEdit spinEdit = (SpinEdit)base.CreateControlCore();
            spinEdit.Properties.MinValue = 0;
            spinEdit.Properties.MaxValue = 100;
            return spinEdit;
        }
    }
}
