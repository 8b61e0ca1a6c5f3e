// Stand-in for DevExpress.DashboardCommon (not served by any registry): called members only.
namespace DevExpress.DashboardCommon
{
    /// <summary>Fills an object data source of a dashboard with its rows.</summary>
    public interface IObjectDataSourceCustomFillService
    {
    }
}
