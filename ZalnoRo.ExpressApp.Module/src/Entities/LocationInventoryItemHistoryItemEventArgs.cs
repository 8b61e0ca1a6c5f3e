/*
 * Carries one LocationInventoryItemHistory record to the handlers of an event.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using System;

    public class LocationInventoryItemHistoryItemEventArgs : EventArgs {
        public LocationInventoryItemHistory LocationInventoryItemHistory { get; set; }
    }
}
