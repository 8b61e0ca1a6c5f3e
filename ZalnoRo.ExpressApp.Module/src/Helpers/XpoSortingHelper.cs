using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class XpoSortingHelper
    {
        /// <summary>
        /// Adds a sort key after those the collection already has, so successive calls sort by the
        /// first property, then the next.
        /// </summary>
        public static void Sort(XPBaseCollection collection, string propertyName, SortingDirection direction)
        {
            collection.Sorting.Add(new SortProperty(propertyName, direction));
        }
    }
}
