// Stand-in for the DevExpress XAF report data sources (not served by any registry): they hold the
// object type, criteria and sorting that the report sets, and enumerate the rows that the host
// hands them in Collection (the stand-in queries nothing itself).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Base.ReportsV2
{
    public abstract class DataSourceBase : Component, ISupportInitialize, IEnumerable
    {
        /// <summary>When false, data sources load synchronously (the only way here).</summary>
        public static bool EnableAsyncLoading { get; set; } = true;
        public string Name { get; set; }
        public string ObjectTypeName { get; set; }
        public string CriteriaString { get; set; }
        public int TopReturnedRecords { get; set; }
        public SortingCollection Sorting { get; } = new SortingCollection();
        public IEnumerable Collection { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        public IEnumerator GetEnumerator()
        {
            return (Collection ?? new object[0]).GetEnumerator();
        }
    }

    public class CollectionDataSource : DataSourceBase { }

    public class ViewProperty
    {
        public string DisplayName { get; set; }
        public string Expression { get; set; }
    }

    public class ViewDataSource : DataSourceBase
    {
        public List<ViewProperty> Properties { get; } = new List<ViewProperty>();
    }
}
