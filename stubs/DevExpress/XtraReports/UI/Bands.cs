// Stand-in for DevExpress XtraReports (not served by any registry): bands and reports as a plain
// object model. No rendering engine: PrintText walks the bands over the data rows (one page) and
// prints each visible control's text, its BeforePrint "Text" and "Visible" expression bindings and
// the FilterString evaluated through XtraReport.ExpressionEvaluator (by default the criteria
// stand-in, see ReportExpressions.cs), running the script handlers the report and its controls
// name (see ReportScripts.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class Band : XRControl
    {
        public float HeightF { get; set; }
        public bool Expanded { get; set; } = true;
        public PageBreak PageBreak { get; set; }
        public List<SubBand> SubBands { get; } = new List<SubBand>();

        internal IEnumerable<string> PrintBand(PrintContext context)
        {
            if (!IsShown(context))
                yield break;
            foreach (var control in Controls)
            {
                var text = control.PrintText(context);
                if (!string.IsNullOrEmpty(text))
                    yield return text;
            }
            foreach (var line in SubBands.SelectMany(b => b.PrintBand(context)))
                yield return line;
        }
    }

    public class SubBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class ReportHeaderBand : Band { }

    public class ReportFooterBand : Band
    {
        public bool PrintAtBottom { get; set; }
    }

    public class DetailBand : Band
    {
        public bool KeepTogetherWithDetailReports { get; set; }
        public List<GroupField> SortFields { get; } = new List<GroupField>();
    }

    public class GroupHeaderBand : Band
    {
        public int Level { get; set; }
        public bool RepeatEveryPage { get; set; }
        public List<GroupField> GroupFields { get; } = new List<GroupField>();
        public XRGroupSortingSummary SortingSummary { get; set; }
    }

    public class GroupFooterBand : Band
    {
        public int Level { get; set; }
    }

    public class BandCollection : List<Band> { }

    public class ReportPrintOptions
    {
        public bool PrintOnEmptyDataSource { get; set; } = true;
    }

    public delegate object ReportExpressionEvaluator(string expression, PrintContext context);

    /// <summary>What an expression is evaluated against: the current row, the rows of the current group or level (for summaries) and the report (for parameters).</summary>
    public class PrintContext
    {
        internal PrintContext(XtraReport report, object row, IList<object> rows)
        {
            Report = report;
            Row = row;
            Rows = rows;
        }

        public XtraReport Report { get; }
        public object Row { get; }
        public IList<object> Rows { get; }

        public object Evaluate(string expression)
        {
            return XtraReport.ExpressionEvaluator == null ? null : XtraReport.ExpressionEvaluator(expression, this);
        }
    }

    public class XtraReportBase : Band
    {
        public BandCollection Bands { get; } = new BandCollection();
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FilterString { get; set; }
        public ReportPrintOptions ReportPrintOptions { get; } = new ReportPrintOptions();

        /// <summary>
        /// The rows this level prints: the data source's rows, or for a detail report, the
        /// collection that its DataMember (a path from the master's rows) names on the master row
        /// (without a DataMember, the master row itself).
        /// </summary>
        public IList<object> GetRows(XtraReportBase master, object masterRow)
        {
            IEnumerable rows;
            if (master != null && string.IsNullOrEmpty(DataMember))
                rows = new[] { masterRow };
            else if (master == null)
                // Without a data source the report prints its detail once.
                rows = DataSource == null && string.IsNullOrEmpty(DataMember) ? new object[] { null } : (IEnumerable)(string.IsNullOrEmpty(DataMember) ? DataSource : PropertyPath.GetValue(DataSource, DataMember));
            else
            {
                string prefix = string.IsNullOrEmpty(master.DataMember) ? "" : master.DataMember + ".";
                rows = (IEnumerable)PropertyPath.GetValue(masterRow, DataMember.StartsWith(prefix) ? DataMember.Substring(prefix.Length) : DataMember);
            }
            return rows == null ? new List<object>() : rows.Cast<object>().ToList();
        }

        internal IEnumerable<string> PrintLevel(XtraReport report, XtraReportBase master, object masterRow)
        {
            var rows = GetRows(master, masterRow);
            if (!string.IsNullOrEmpty(FilterString) && XtraReport.ExpressionEvaluator != null)
                rows = rows.Where(r => true.Equals(new PrintContext(report, r, rows).Evaluate(FilterString))).ToList();
            var whole = new PrintContext(report, rows.FirstOrDefault(), rows);
            if (rows.Count == 0 && !ReportPrintOptions.PrintOnEmptyDataSource)
                return Enumerable.Empty<string>();
            if (!IsShown(whole))
                return Enumerable.Empty<string>();

            var groups = Bands.OfType<GroupHeaderBand>().OrderByDescending(g => g.Level).ToList();
            var sortFields = groups.SelectMany(g => g.GroupFields).Concat(Bands.OfType<DetailBand>().SelectMany(d => d.SortFields)).ToList();
            rows = Sort(rows, sortFields);

            var lines = new List<string>();
            foreach (var band in Bands.Where(b => b is PageHeaderBand || b is ReportHeaderBand))
                lines.AddRange(band.PrintBand(whole));
            PrintGroups(report, rows, groups, 0, lines, rows);
            foreach (var band in Bands.Where(b => b is ReportFooterBand || b is PageFooterBand))
                lines.AddRange(band.PrintBand(new PrintContext(report, rows.LastOrDefault(), rows)));
            return lines;
        }

        void PrintGroups(XtraReport report, IList<object> rows, List<GroupHeaderBand> groups, int index, List<string> lines, IList<object> levelRows)
        {
            if (index == groups.Count)
            {
                foreach (var row in rows)
                {
                    report.RunScript(Scripts.OnDataSourceRowChanged, this, new DataSourceRowEventArgs(levelRows.IndexOf(row), levelRows.Count));
                    var context = new PrintContext(report, row, rows);
                    foreach (var detail in Bands.OfType<DetailBand>())
                        lines.AddRange(detail.PrintBand(context));
                    foreach (var detailReport in Bands.OfType<DetailReportBand>().OrderBy(d => d.Level))
                        lines.AddRange(detailReport.PrintLevel(report, this, row));
                }
                return;
            }
            var header = groups[index];
            var footer = Bands.OfType<GroupFooterBand>().FirstOrDefault(f => f.Level == header.Level);
            int start = 0;
            while (start < rows.Count)
            {
                var key = GroupKey(rows[start], header);
                int end = start;
                while (end < rows.Count && GroupKey(rows[end], header).SequenceEqual(key))
                    end++;
                var group = rows.Skip(start).Take(end - start).ToList();
                lines.AddRange(header.PrintBand(new PrintContext(report, group[0], group)));
                PrintGroups(report, group, groups, index + 1, lines, levelRows);
                if (footer != null)
                    lines.AddRange(footer.PrintBand(new PrintContext(report, group[group.Count - 1], group)));
                start = end;
            }
        }

        static object[] GroupKey(object row, GroupHeaderBand header)
        {
            return header.GroupFields.Select(f => PropertyPath.GetValue(row, f.FieldName)).ToArray();
        }

        static IList<object> Sort(IList<object> rows, List<GroupField> fields)
        {
            IOrderedEnumerable<object> sorted = null;
            foreach (var field in fields.Where(f => f.SortOrder != XRColumnSortOrder.None))
            {
                Func<object, object> key = r => PropertyPath.GetValue(r, field.FieldName);
                bool descending = field.SortOrder == XRColumnSortOrder.Descending;
                sorted = sorted == null
                    ? (descending ? rows.OrderByDescending(key, Comparer<object>.Default) : rows.OrderBy(key, Comparer<object>.Default))
                    : (descending ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default));
            }
            return sorted == null ? rows : sorted.ToList();
        }
    }

    public class DetailReportBand : XtraReportBase
    {
        public int Level { get; set; }
    }

    public partial class XtraReport : XtraReportBase, ISupportInitialize
    {
        /// <summary>Evaluates binding and filter expressions; null leaves bound controls with their designer text and filters nothing.</summary>
        public static ReportExpressionEvaluator ExpressionEvaluator { get; set; } = ReportExpressions.Evaluate;

        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public List<XRControlStyle> StyleSheet { get; } = new List<XRControlStyle>();
        public List<IComponent> ComponentStorage { get; } = new List<IComponent>();
        public Dictionary<string, string> Extensions { get; } = new Dictionary<string, string>();
        public string DisplayName { get; set; }
        public bool Landscape { get; set; }
        public DXMargins Margins { get; set; }
        public int PageHeight { get; set; }
        public int PageWidth { get; set; }
        public string ScriptsSource { get; set; }
        public string Version { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The report's text, one line per printed control (a table row's cells separated by tabs).</summary>
        public string PrintText()
        {
            StartScripts();
            RunScript(Scripts.OnBeforePrint, this, new System.Drawing.Printing.PrintEventArgs());
            return string.Join(Environment.NewLine, PrintLevel(this, null, null));
        }
    }
}
