/*
 * Adjusts the objects that the clone action produces before they are shown. A cloned Template gets
 * the current user as its author and a prefixed name. A cloned InventoryItem first loses its
 * duplicate per-location rows and then gets fresh barcodes for each remaining location, with
 * locations that reuse barcodes sharing a single one.
 */
using System.Linq;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class MyCloneObjectController : DevExpress.ExpressApp.CloneObject.CloneObjectViewController {
        protected override void OnCustomShowClonedObject(DevExpress.ExpressApp.CloneObject.CustomShowClonedObjectEventArgs showClonedObjectArgs) {
            base.OnCustomShowClonedObject(showClonedObjectArgs);
            // The type check is an exact match, so subclasses of Template or InventoryItem skip
            // these adjustments.
            if (showClonedObjectArgs.ClonedObject.GetType() == typeof(ZalnoRo.ExpressApp.Module.Entities.Template)) {
                ZalnoRo.ExpressApp.Module.Entities.Template template = (ZalnoRo.ExpressApp.Module.Entities.Template)showClonedObjectArgs.ClonedObject;
                template.Author = DevExpress.ExpressApp.SecuritySystem.CurrentUserName;
                template.Name = @"Copy of " + template.Name;
                // The marker is removed after the prefix is added, so "X (RENSATIX)" becomes "Copy
                // of X".
                template.Name = template.Name.Replace(@" (RENSATIX)", string.Empty);
            }
            else if (showClonedObjectArgs.ClonedObject.GetType() == typeof(ZalnoRo.ExpressApp.Module.Entities.InventoryItem)) {
                ZalnoRo.ExpressApp.Module.Entities.InventoryItem invItem = (ZalnoRo.ExpressApp.Module.Entities.InventoryItem)showClonedObjectArgs.ClonedObject;
                bool locationAlreadyProcessed = false;
                // The copy got a row for the current studio when it was made; the row cloned for
                // that studio replaces it, so each studio keeps one row.
                invItem.Locations.GroupBy(l => l.Location).SelectMany(g => g.Take(g.Count() - 1)).ToList().ForEach(l => l.Delete());
                // Sorting puts locations with ReuseBarcodes false first and then orders by prefix,
                // so the shared barcode only starts once the loop reaches the reusing locations.
                invItem.Locations.Sorting = new DevExpress.Xpo.SortingCollection(
                    new DevExpress.Xpo.SortProperty(@"Location.ReuseBarcodes", DevExpress.Xpo.DB.SortingDirection.Ascending),
                    new DevExpress.Xpo.SortProperty(@"Location.BarcodePrefix", DevExpress.Xpo.DB.SortingDirection.Ascending));
                string sharedBarcode = null;
                for (int index = 0; index < invItem.Locations.Count; index++) {
                    ZalnoRo.ExpressApp.Module.Entities.LocationInventoryItem li = invItem.Locations[index];
                    if (li.Location.ReuseBarcodes && !locationAlreadyProcessed) {
                        locationAlreadyProcessed = true;
                    }
                    // Example with rows A (no reuse), then B and C (reuse): A gets a generated
                    // barcode. At B the flag turns on, but sharedBarcode is still null, so B gets
                    // a generated one and stores it. C copies B's barcode. Each generation reads
                    // through the session of a newly created object space rather than the view's
                    // own.
                    string barcode = string.IsNullOrEmpty(sharedBarcode)
                        ? ZalnoRo.ExpressApp.Module.Helpers.EntityHelper.GenerateNextLocationInventoryItemBarcodeNumber(invItem,
                            ((DevExpress.ExpressApp.Xpo.XPObjectSpace)this.Application.CreateObjectSpace(typeof(ZalnoRo.ExpressApp.Module.Entities.InventoryItem))).Session,
                            li.Location.BarcodePrefix, 7, li.Location)
                        : sharedBarcode;
                    // Rows before the first reusing location never set sharedBarcode, so each of
                    // them keeps its own generated barcode.
                    if (locationAlreadyProcessed) {
                        sharedBarcode = barcode;
                    }
                    li.Barcode = barcode;
                }
            }
        }
    }
}
