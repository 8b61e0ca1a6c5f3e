/*
 * Pairs a location inventory item with a number of copies to print, as a plain non-persistent
 * object with captioned properties and no logic.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Module.HelperEntities {
    [NonPersistent]
    public class BarcodePrinterInventoryItem {

        [ModelDefault("Caption", "Location Inventory Item")]
        public LocationInventoryItem LocationInventoryItem {
            get;
            set;
        }

        /// <summary>
        /// Quantity has no range rule, so zero or negative values are kept as entered.
        /// </summary>
        [ModelDefault("Caption", "Print Quantity")]
        public int Quantity {
            get;
            set;
        }
    }
}
