/*
 * Adds a Save and Clone action to detail views of cloneable classes. The action commits pending
 * edits, copies the saved object into a new object space with the Cloner, adjusts the copy for two
 * entity types, and then shows the copy in a detail view. For an inventory item, the copy keeps
 * one row per location and each row gets a new barcode. For a template, the author becomes the
 * current user.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.Actions;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp.Xpo;
using ZalnoRo.ExpressApp.Module.Helpers;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public partial class SaveAndCloneViewController : ViewController {

        public SaveAndCloneViewController() {
            // Targeted only to DetailViews because Lists principally have multiple instances of the same object type
            InitializeComponent();

            RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();

            // Verify if the current view is cloneable
            IModelClassCloneable cloneable = (IModelClassCloneable)Application.Model.BOModel.GetClass(View.ObjectTypeInfo.Type);
            // A missing class node or IsCloneable false hides the action under the "IsCloneable"
            // key.
            bool isCloneable = cloneable != null && cloneable.IsCloneable;
            simpleActionSaveAndClone.Active.SetItemValue("IsCloneable", isCloneable);
        }
        private void simpleActionSaveAndClone_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // Saves changes prior to cloning
            ObjectSpace.CommitChanges();

            // Clone an object
            Cloner cloner = new Cloner();
            object currentObject = View.CurrentObject;
            IObjectSpace objectSpace = Application.GetObjectSpaceToShowDetailViewFrom(Frame, currentObject.GetType());
            // The copy is made from the object as loaded in the new object space, so the copy and
            // the view that shows it belong to that space rather than to the current view's.
            object persistentObject = objectSpace.GetObject(currentObject);

            if (persistentObject == null)
                throw new InvalidOperationException();
            if(!(persistentObject is IXPSimpleObject persistentIXPSimpleObject))
                throw new InvalidOperationException("IXPSimpleObject");
            object clonedObject = cloner.CloneTo(persistentIXPSimpleObject, currentObject.GetType());
            // The exact type is compared, so subclasses of InventoryItem or Template get neither
            // adjustment.
            if(clonedObject.GetType() == typeof(Entities.InventoryItem)) {
                UpdateBarcodes(clonedObject as InventoryItem);
            } else if(clonedObject.GetType() == typeof(Entities.Template)) {
                ((Entities.Template)clonedObject).Author = SecuritySystem.CurrentUserName;
            }
            if(!string.IsNullOrEmpty(Application.FindDetailViewId(persistentIXPSimpleObject.GetType()))) {
                // Marking the copy modified makes the new view treat it as unsaved, and
                // TargetWindow.Current replaces the current view when cloning from a detail view.
                objectSpace.SetModified(clonedObject);
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, clonedObject, View);
                if(View is DetailView) {
                    e.ShowViewParameters.TargetWindow = TargetWindow.Current;
                }
            } else {
                if(View is ListView listView) {
                    listView.CollectionSource.Add(clonedObject);
                } else {
                    throw new InvalidOperationException("viewId is null");
                }
            }
        }

        private void UpdateBarcodes(InventoryItem cloned) {
            bool useNonShopBarcodeFlag = false;
            // The copy got a row for the current studio when it was made; the row cloned for that
            // studio replaces it, so each studio keeps one row.
            cloned.Locations.GroupBy(l => l.Location).SelectMany(g => g.Take(g.Count() - 1)).ToList().ForEach(l => l.Delete());
            // Ascending on a boolean puts locations that don't reuse barcodes first, then orders
            // them by prefix.
            cloned.Locations.Sorting = new SortingCollection(null, new SortProperty("Location.ReuseBarcodes", SortingDirection.Ascending), new SortProperty("Location.BarcodePrefix", SortingDirection.Ascending));
            string tempBarcode = null;
            // This separate object space only supplies the session used to find the next barcode
            // number.
            var objectSpace = (XPObjectSpace)Application.CreateObjectSpace(typeof(InventoryItem));
            for(int o = 0; o < cloned.Locations.Count; o++) {
                LocationInventoryItem loc = cloned.Locations[o];// Always calls oncommitting to verify location productvalue totals
                if(loc.Location.ReuseBarcodes && !useNonShopBarcodeFlag) {
                    useNonShopBarcodeFlag = true;
                }
                // Example: rows A (no reuse), B (reuse) and C (reuse) in that order. A gets a
                // generated barcode. B sets the flag, gets a newly generated barcode and stores
                // it. C then takes B's barcode, so all reusing locations share one barcode.
                var newBarcode = string.IsNullOrEmpty(tempBarcode) ? EntityHelper.GenerateNextLocationInventoryItemBarcodeNumber(loc.InventoryItem, objectSpace.Session, loc.Location.BarcodePrefix, 7, loc.Location) : tempBarcode;
                if(useNonShopBarcodeFlag) {
                    tempBarcode = newBarcode;
                }
                loc.Barcode = newBarcode;
            }
        }
    }
}
