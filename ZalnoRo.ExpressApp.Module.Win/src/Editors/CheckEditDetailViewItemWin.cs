/*
 * Shows a check box in a detail view, labelled with its model item's caption; it is not bound to
 * any property, so no value is read or written.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module.Win.Model;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [ViewItem(typeof(IModelCheckEditDetailViewItemWin))]
    public class CheckEditDetailViewItemWin : ViewItem {
        string caption = String.Empty;
        public CheckEditDetailViewItemWin(IModelViewItem model, Type objectType)
            : base(objectType, model.Id) {
            // The caption must be set before CreateControl, because CreateControlCore reads it
            // while building the control.
            caption = model.Caption;
            CreateControl();
        }
        protected override object CreateControlCore() {
            return new CheckEdit() { Text = caption };
        }
    }
}
