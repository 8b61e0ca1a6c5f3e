/*
 * Builds tabular customer exports in code. Each subclass passes a criteria string and
 * caption/property-path pairs to the shared constructor. The constructor creates a
 * LocationCustomer collection data source sorted by last name. It then lays out one caption row in
 * the report header and one bound row in the detail band. Both tables get one cell per pair, so
 * captions and values line up by position. The subclasses only choose the filter, the columns and
 * the display name.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;

namespace ZalnoRo.ExpressApp.Module.Reports.Standard
{
    /// <summary>
    /// A plain list of the current location's customers, one table row per customer under a row of
    /// column captions; the customer actions export it as CSV.
    /// </summary>
    public abstract class CustomerExportReport : XtraReport
    {
        /// <summary>
        /// columns holds alternating caption and property path, so an odd count makes columns[i +
        /// 1] throw IndexOutOfRangeException on the last step. EmailMarketingListReport passes six
        /// strings, which gives three columns.
        /// </summary>
        protected CustomerExportReport(string criteria, params string[] columns)
        {
            var dataSource = new CollectionDataSource
            {
                Name = "collectionDataSource1",
                ObjectTypeName = "ZalnoRo.ExpressApp.Module.Entities.LocationCustomer",
                CriteriaString = criteria
            };
            dataSource.Sorting.Add(new DevExpress.Xpo.SortProperty("Customer.LastName", DevExpress.Xpo.DB.SortingDirection.Ascending));
            DataSource = dataSource;

            var headerRow = new XRTableRow();
            var detailRow = new XRTableRow();
            for (int i = 0; i < columns.Length; i += 2)
            {
                headerRow.Cells.Add(new XRTableCell { Text = columns[i] });
                var cell = new XRTableCell();
                // The path is wrapped in brackets to form an expression, so "Customer.Email"
                // becomes [Customer.Email]. It is evaluated against each LocationCustomer when the
                // cell prints.
                cell.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + columns[i + 1] + "]"));
                detailRow.Cells.Add(cell);
            }
            var headerTable = new XRTable();
            headerTable.Rows.Add(headerRow);
            var detailTable = new XRTable();
            detailTable.Rows.Add(detailRow);
            // The header band prints once at the top, and the detail band prints once per record.
            var header = new ReportHeaderBand();
            header.Controls.Add(headerTable);
            var detail = new DetailBand();
            detail.Controls.Add(detailTable);
            Bands.Add(header);
            Bands.Add(detail);
        }
    }

    /// <summary>Customers who agreed to e-mail communications and have an e-mail address.</summary>
    public class EmailMarketingListReport : CustomerExportReport
    {
        public EmailMarketingListReport()
            : base("[Location.Oid] = CurrentLocationId() And [ReceiveEmailCommunications] = True And Not IsNullOrEmpty([Customer.Email])",
                "First Name", "Customer.FirstName", "Last Name", "Customer.LastName", "Email", "Customer.Email")
        {
            DisplayName = "Email Marketing List";
        }
    }

    /// <summary>Every customer of the location with the fields the cloud app imports.</summary>
    public class CloudAppExportReport : CustomerExportReport
    {
        public CloudAppExportReport()
            : base("[Location.Oid] = CurrentLocationId()",
                "First Name", "Customer.FirstName", "Last Name", "Customer.LastName", "Email", "Customer.Email",
                "Phone Numbers", "Customer.PhoneNumbers", "Birthday", "Customer.Birthday")
        {
            DisplayName = "CloudApp Export";
        }
    }
}
