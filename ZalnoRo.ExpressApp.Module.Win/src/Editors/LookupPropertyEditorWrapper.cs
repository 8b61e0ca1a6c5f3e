/*
 * Lets a lookup editor in a detail view take up an object that was created from its popup. The
 * wrapper hooks the editor's ControlCreated event and then the control's Popup event. On each
 * popup it subscribes to NewObjectCreated of CustomerScanIdentificationViewController in the
 * lookup's frame. When that event fires, the new object is loaded into the detail view's object
 * space and shown as the editor's value.
 */
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Win.Editors;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.ViewControllers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    public class LookupPropertyEditorWrapper {
        readonly IObjectSpace detailViewObjectSpace;
        readonly LookupPropertyEditor lookupPropertyEditor;
        void lookupListViewController_NewObjectCreated(object sender, ObjectManipulatingEventArgs e) {
            // BeginInvoke defers the update to the form's message loop, so it runs after the code
            // that raised the event has finished.
            lookupPropertyEditor.Control.FindForm().BeginInvoke((MethodInvoker)( () => {
                // GetObject returns the object as it exists in the detail view's object space, so
                // the assigned value belongs to the same space as the object being edited.
                lookupPropertyEditor.PropertyValue = detailViewObjectSpace.GetObject(e.Object);
                lookupPropertyEditor.ReadValue();
            }
            ));
        }
        void Control_Popup(object sender, System.EventArgs e) {
            // If the frame has no such controller, the popup opens without the hook.
            var controller = lookupPropertyEditor.Control.Frame.GetController<CustomerScanIdentificationViewController>();                
            if(controller != null) {
                controller.NewObjectCreated += lookupListViewController_NewObjectCreated;
            }
        }
        void lookupPropertyEditor_ControlCreated(object sender, System.EventArgs e) {
            lookupPropertyEditor.Control.Popup += Control_Popup;
        }
        public LookupPropertyEditorWrapper(IObjectSpace detailViewObjectSpace, LookupPropertyEditor lookupPropertyEditor) {
            this.detailViewObjectSpace = detailViewObjectSpace;
            this.lookupPropertyEditor = lookupPropertyEditor;
            // The control does not exist yet at construction, so the Popup event is only hooked
            // once ControlCreated fires.
            lookupPropertyEditor.ControlCreated += lookupPropertyEditor_ControlCreated;
        }
    }
}
