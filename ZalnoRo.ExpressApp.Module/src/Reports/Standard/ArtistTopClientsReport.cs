/*
 * Registers the Artist Top Clients report and, on construction, builds its bands, parameters and
 * data sources through the designer-generated InitializeComponent.
 */
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;

using DevExpress.XtraReports.Parameters;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.ReportsV2;

namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    [RegisterReport("Artist Top Clients", typeof(ArtistTopClientsReport), null, false)]
    public partial class ArtistTopClientsReport : DevExpress.XtraReports.UI.XtraReport {
        public ArtistTopClientsReport() {
            // Must run first: it creates every band, parameter and data source the report prints
            // from.
            InitializeComponent();
        }
    }
}
