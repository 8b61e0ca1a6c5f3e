/*
 * Keeps an owner view current after an object opened from it is edited elsewhere.
 * RefreshViewFromRelatedObjectDetailViewController hooks OpenObjectController.CustomOpenObject and
 * adds a RefreshDataInOwnerObjectViewController, carrying the current view and the opened object,
 * to the controllers of the view being shown. When that detail view's object space commits, the
 * added controller reloads the object in the owner view's object space and refreshes the grid or
 * the property editors that show it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Linq;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {

    class RefreshDataInOwnerObjectViewController : ViewController<DetailView> {

        private View ownerView;
        private object objectToOpen;

        public RefreshDataInOwnerObjectViewController(View ownerView, Object objectToOpen) {
            this.ownerView = ownerView;
            this.objectToOpen = objectToOpen;
        }

        protected override void OnActivated() {
            base.OnActivated();
            ObjectSpace.Committed += ObjectSpace_Committed;
        }

        void ObjectSpace_Committed(object sender, EventArgs e) {
            // The owner view may be closed before the opened view commits, so a null or disposed
            // owner is ignored.
            if(ownerView == null || ownerView.IsDisposed) {
                return;
            }
            // The commit happened in the opened view's object space, so the owner's own object
            // space must reload the object to see the new values.
            ownerView.ObjectSpace.ReloadObject(objectToOpen);
            if (ownerView is ListView) {
                ListView ownerListView = (ListView)ownerView;
                // LayoutChanged makes a grid editor redraw so the reloaded values appear.
                if (ownerListView.Editor is GridListEditor) {
                    ((GridListEditor)ownerListView.Editor).GridView.LayoutChanged();
                }
            }
            if (ownerView is DetailView) {
                DetailView ownerDetailView = (DetailView)ownerView;
                IObjectPropertyEditor[] objectEditors = ownerDetailView.Items.OfType<IObjectPropertyEditor>().ToArray();
                foreach (IObjectPropertyEditor objectEditor in objectEditors) {
                    PropertyEditor propertyEditor = (PropertyEditor)objectEditor;
                    // Compared by reference, so only editors holding this same instance are
                    // refreshed.
                    if (propertyEditor.PropertyValue == objectToOpen) {
                        propertyEditor.Refresh();
                    }
                }
                // Lookup editors showing the opened object are found and refreshed in a second
                // pass.
                LookupPropertyEditor[] lookupEditors = ownerDetailView.Items.OfType<LookupPropertyEditor>().ToArray();
                foreach (LookupPropertyEditor lookupEditor in lookupEditors) {
                    if (lookupEditor.PropertyValue == objectToOpen) {
                        lookupEditor.Refresh();
                    }
                }
            }
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
            ObjectSpace.Committed -= ObjectSpace_Committed;
        }
    }

    public class RefreshViewFromRelatedObjectDetailViewController : ViewController {

        public RefreshViewFromRelatedObjectDetailViewController() { }

        protected override void OnActivated() {
            base.OnActivated();
            DevExpress.ExpressApp.Win.SystemModule.OpenObjectController controller = Frame.GetController<DevExpress.ExpressApp.Win.SystemModule.OpenObjectController>();
            // The open-object controller may be missing from a frame, in which case no refresh
            // controller is ever added.
            if (controller != null) {
                controller.CustomOpenObject += OpenObjectController_CustomOpenObject;
            }
        }

        void OpenObjectController_CustomOpenObject(object sender, DevExpress.ExpressApp.Win.SystemModule.CustomOpenObjectEventArgs e) {
            // View here is the owner view at the moment the object is opened, and it is handed to
            // the controller added to the new view.
            e.InnerArgs.ShowViewParameters.Controllers.Add(new RefreshDataInOwnerObjectViewController(View, e.ObjectToOpen));
        }

        protected override void OnDeactivated() {
            DevExpress.ExpressApp.Win.SystemModule.OpenObjectController controller = Frame.GetController<DevExpress.ExpressApp.Win.SystemModule.OpenObjectController>();
            if (controller != null) {
                controller.CustomOpenObject -= OpenObjectController_CustomOpenObject;
            }
            base.OnDeactivated();
        }
    }

}
