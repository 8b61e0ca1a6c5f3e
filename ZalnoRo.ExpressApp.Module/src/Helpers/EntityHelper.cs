using System;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    /// <summary>
    /// Numbers for new records. Each entity type counts in the sequence its
    /// EntityNumberSequenceId names, separately for each location.
    /// </summary>
    public static class EntityHelper
    {
        private const string BarcodeSequenceId = "barcode";

        /// <summary>
        /// The next number of T's sequence at the current location, such as "15".
        /// </summary>
        public static string GenerateEntityNumberIncremental<T>(Session session)
        {
            var attribute = typeof(T).GetCustomAttribute<EntityNumberSequenceIdAttribute>(true);
            var sequenceId = attribute?.SequenceId ?? typeof(T).Name;
            return Location.GetNextSiteValue(session.DataLayer, sequenceId).ToString();
        }

        /// <summary>
        /// Today's date in the location's format followed by the incremental number, such as
        /// "20240131-15".
        /// </summary>
        public static string GenerateEntityNumberForTodaysDate<T>(string dateTimeFormat, string incrementalNumber)
        {
            return $"{DateTime.Today.ToString(string.IsNullOrEmpty(dateTimeFormat) ? "yyyyMMdd" : dateTimeFormat)}-{incrementalNumber}";
        }

        /// <summary>
        /// The location's prefix followed by the location's next barcode number padded to length
        /// digits, skipping numbers another item at the location already uses.
        /// </summary>
        public static string GenerateNextLocationInventoryItemBarcodeNumber(InventoryItem inventoryItem, Session session, string prefix, int length, Location location)
        {
            string barcode;
            do
            {
                var next = Location.GetNextSiteValue(session.DataLayer, BarcodeSequenceId, location);
                barcode = (prefix ?? string.Empty) + next.ToString().PadLeft(length, '0');
            }
            while (session.FindObject<LocationInventoryItem>(CriteriaOperator.Parse("Location.Oid = ? And Barcode = ? And InventoryItem.Oid <> ?",
                location.Oid, barcode, inventoryItem?.Oid ?? Guid.Empty)) != null);
            return barcode;
        }
    }
}
