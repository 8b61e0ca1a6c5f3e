// Stand-in for DevExpress.Data and DevExpress XPO namespaces (served by no registry) that the
// project imports without using a member of them, plus the few plain types it names.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}

namespace DevExpress.Data.Helpers { internal static class DataHelpersNamespace { } }
namespace DevExpress.Data.Linq { internal static class DataLinqNamespace { } }
namespace DevExpress.Data.Linq.Helpers { internal static class DataLinqHelpersNamespace { } }
namespace DevExpress.Data.Utils { internal static class DataUtilsNamespace { } }
namespace DevExpress.Data.Mask { internal static class DataMaskNamespace { } }
namespace DevExpress.Xpo.Helpers { internal static class XpoHelpersNamespace { } }
namespace DevExpress.Xpo.Exceptions { internal static class XpoExceptionsNamespace { } }
namespace DevExpress.Xpo.Metadata.Helpers { internal static class XpoMetadataHelpersNamespace { } }
namespace DevExpress.Xpo.DB.Helpers { internal static class XpoDBHelpersNamespace { } }
namespace DevExpress.Xpo.DB.Exceptions
{
    public class UnableToOpenDatabaseException : System.Exception
    {
        public UnableToOpenDatabaseException(string connectionString, System.Exception innerException)
            : base("Unable to open database: " + connectionString, innerException) { }
    }
}
