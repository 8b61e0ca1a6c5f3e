/*
 * Builds a time-clock report in code over an EmployeeTimeEntry collection data source. Two
 * DateTime parameters feed a header label that shows the date range. A detail label prints each
 * entry's clock-in, clock-out and hours, and a footer sums the hours for the whole report.
 */
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    /// <summary>
    /// An employee's time entries between startDate and endDate: clock-in, clock-out and hours,
    /// with the total. The caller sets the criteria of the entries and the two dates.
    /// </summary>
    public class TimeClockReport : XtraReport {
        public TimeClockReport() {
            // The expressions below refer to these parameters by name as [Parameters].[startDate]
            // and [Parameters].[endDate], so the names here must match them.
            var startDate = new Parameter { Name = "startDate", Type = typeof(System.DateTime) };
            var endDate = new Parameter { Name = "endDate", Type = typeof(System.DateTime) };
            Parameters.AddRange(new[] { startDate, endDate });

            var header = new ReportHeaderBand();
            var title = new XRLabel { Text = "Time Clock" };
            var range = new XRLabel();
            range.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "Concat(FormatString('{0:d}', [Parameters].[startDate]), ' - ', FormatString('{0:d}', [Parameters].[endDate]))"));
            header.Controls.AddRange(new XRControl[] { title, range });

            var detail = new DetailBand();
            var entry = new XRLabel();
            entry.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "Concat(FormatString('{0:g}', [ClockInDateTime]), ' - ', FormatString('{0:g}', [ClockOutDateTime]), '  ', FormatString('{0:0.00}', [TotalHours]))"));
            detail.Controls.Add(entry);

            var footer = new ReportFooterBand();
            // Running = Report makes sumSum total TotalHours across all detail rows of the report.
            // For example, entries of 8.00, 7.50 and 4.25 print as "Total hours: 19.75".
            var total = new XRLabel { TextFormatString = "Total hours: {0:0.00}", Summary = new XRSummary { Running = SummaryRunning.Report } };
            total.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "sumSum([TotalHours])"));
            footer.Controls.Add(total);

            Bands.AddRange(new Band[] { header, detail, footer });
            DataSource = new CollectionDataSource { ObjectTypeName = typeof(EmployeeTimeEntry).FullName };
        }
    }
}
