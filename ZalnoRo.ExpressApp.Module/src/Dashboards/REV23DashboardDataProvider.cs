/*
 * A dashboard data provider that overrides view-service creation, so each call returns a new
 * DashboardViewDataSourceFillService to fill object data sources.
 */
using DevExpress.DashboardCommon;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Dashboards
{
    public class REV23DashboardDataProvider : DashboardDataProvider
    {
        protected override IObjectDataSourceCustomFillService CreateViewService(IDashboardData dashboardData)
        {
            return new DashboardViewDataSourceFillService();
        }
    }
}
