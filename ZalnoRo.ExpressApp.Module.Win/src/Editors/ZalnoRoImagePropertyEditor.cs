using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using ZalnoRo.Common.Win.Controls;
using ZalnoRo.ExpressApp.Module.Win.Properties;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    /// <summary>
    /// Editor of byte[] members marked as images (the model assigns it through
    /// ImagePropertyNodesUpdates): the studio picture box, which loads a file, a webcam shot or a
    /// scan with the computer's default scanner.
    /// </summary>
    [PropertyEditor(typeof(byte[]), false)]
    public class ZalnoRoImagePropertyEditor : ImagePropertyEditor {
        public ZalnoRoImagePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore() {
            return new ZalnoRoPictureEdit() { DefaultScannerName = Settings.Default.DefaultScannerName };
        }
    }
}
