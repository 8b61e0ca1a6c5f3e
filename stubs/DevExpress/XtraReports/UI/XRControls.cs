// Stand-in for DevExpress XtraReports (not served by any registry): report controls as a plain
// object model that holds what the designer code sets. No layout or rendering: XtraReport.PrintText
// prints the controls' text (see Bands.cs).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum HorizontalAnchorStyles { None = 0, Left = 1, Right = 2, Both = 3 }
    public enum SummaryRunning { None, Group, Page, Report }
    public enum XRColumnSortOrder { None, Ascending, Descending }
    public enum PageBreak { None, BeforeBand, AfterBand, BeforeBandExceptFirstEntry, AfterBandExceptLastEntry }

    /// <summary>Binds a control property to an expression, evaluated on the named event ("BeforePrint").</summary>
    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            EventName = eventName;
            PropertyName = propertyName;
            Expression = expression;
        }

        public string EventName { get; set; }
        public string PropertyName { get; set; }
        public string Expression { get; set; }
    }

    /// <summary>
    /// XRSummary holds only Running here. The XtraReports XRSummary also has a Func that chooses
    /// the aggregate, and this stub lacks it. A summary's total therefore comes from a sumSum,
    /// sumCount, sumMax, sumMin or sumAvg call in the label's bound Text expression.
    /// </summary>
    public class XRSummary
    {
        public SummaryRunning Running { get; set; }
    }

    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class XRGroupSortingSummary
    {
        public bool Enabled { get; set; }
        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class StylePriority
    {
        public bool UseBackColor { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseBorderDashStyle { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderWidth { get; set; } = true;
        public bool UseFont { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
    }

    /// <summary>Names of script handlers (run by the report, see ReportScripts.cs).</summary>
    public class XRControlScripts
    {
        public string OnBeforePrint { get; set; }
        public string OnSummaryCalculated { get; set; }
        public string OnDataSourceRowChanged { get; set; }
        public string OnParametersRequestBeforeShow { get; set; }
        public string OnParametersRequestSubmit { get; set; }
    }

    /// <summary>The appearance that a style and a control both carry.</summary>
    public abstract class XRAppearanceComponent : Component
    {
        public string Name { get; set; }
        public DXFont Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public BorderDashStyle BorderDashStyle { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class XRControlStyle : XRAppearanceComponent { }

    public class XRControlCollection : List<XRControl> { }

    public class XRControl : XRAppearanceComponent
    {
        public virtual string Text { get; set; }
        public bool Visible { get; set; } = true;
        public bool Multiline { get; set; }
        public bool KeepTogether { get; set; }
        public string TextFormatString { get; set; }
        public PointFloat LocationFloat { get; set; }
        public SizeF SizeF { get; set; }
        public HorizontalAnchorStyles AnchorHorizontal { get; set; }
        public string StyleName { get; set; }
        public string EvenStyleName { get; set; }
        public string OddStyleName { get; set; }
        public StylePriority StylePriority { get; } = new StylePriority();
        public XRControlScripts Scripts { get; } = new XRControlScripts();
        public List<ExpressionBinding> ExpressionBindings { get; } = new List<ExpressionBinding>();
        public XRControlCollection Controls { get; } = new XRControlCollection();

        /// <summary>The expression bound to a property on BeforePrint, or null.</summary>
        public string GetBoundExpression(string propertyName)
        {
            return ExpressionBindings.LastOrDefault(b => b.EventName == "BeforePrint" && b.PropertyName == propertyName)?.Expression;
        }

        /// <summary>Visible, unless its bound "Visible" expression gives false for the row.</summary>
        internal bool IsShown(PrintContext context)
        {
            var visible = GetBoundExpression("Visible");
            return Visible && !(visible != null && context.Evaluate(visible) is bool shown && !shown);
        }

        /// <summary>The text this control prints for a row; null when it is hidden.</summary>
        internal virtual string PrintText(PrintContext context)
        {
            if (!IsShown(context))
                return null;
            context.Report.RunScript(Scripts.OnBeforePrint, this, new System.Drawing.Printing.PrintEventArgs());
            var text = GetBoundExpression("Text");
            if (text == null && XtraReport.ExpressionEvaluator != null && Text != null)
                // Parameters embedded in the text as [Parameters.name] print their values.
                return System.Text.RegularExpressions.Regex.Replace(Text, @"\[Parameters\.\w+\]", m => Format(context.Evaluate(m.Value)));
            if (text == null || XtraReport.ExpressionEvaluator == null)
                return Text;
            var value = context.Evaluate(text);
            if (!(this is XRLabel label && label.Summary != null))
                return Format(value);
            // A summary's value goes through its SummaryCalculated handler, which may change the text.
            var args = new TextFormatEventArgs(TextFormatString, value) { Text = Format(value) };
            context.Report.RunScript(Scripts.OnSummaryCalculated, this, args);
            return args.Text;
        }

        internal string Format(object value)
        {
            if (value == null)
                return "";
            return string.IsNullOrEmpty(TextFormatString) ? Convert.ToString(value, CultureInfo.CurrentCulture) : string.Format(CultureInfo.CurrentCulture, TextFormatString, value);
        }
    }

    public class XRLabel : XRControl
    {
        public XRSummary Summary { get; set; }
    }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; }
    }

    public class XRTableCellCollection : List<XRTableCell> { }

    public class XRTableRow : XRControl
    {
        public double Weight { get; set; }
        public XRTableCellCollection Cells { get; } = new XRTableCellCollection();

        /// <summary>The visible cells' text, separated by tabs.</summary>
        internal override string PrintText(PrintContext context)
        {
            var cells = Cells.Select(c => c.PrintText(context)).Where(t => t != null).ToList();
            return !IsShown(context) || cells.Count == 0 ? null : string.Join("\t", cells);
        }
    }

    public class XRTableRowCollection : List<XRTableRow> { }

    public class XRTable : XRControl, ISupportInitialize
    {
        public XRTableRowCollection Rows { get; } = new XRTableRowCollection();
        public void BeginInit() { }
        public void EndInit() { }

        internal override string PrintText(PrintContext context)
        {
            var rows = Rows.Select(r => r.PrintText(context)).Where(t => t != null).ToList();
            return !IsShown(context) || rows.Count == 0 ? null : string.Join(Environment.NewLine, rows);
        }
    }

    public class XRLine : XRControl
    {
        internal override string PrintText(PrintContext context) { return null; }
    }

    public partial class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }
        internal override string PrintText(PrintContext context) { return null; }
    }

    public class XRPageInfo : XRControl
    {
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
        public Band RunningBand { get; set; }

        /// <summary>The whole report is one page here.</summary>
        internal override string PrintText(PrintContext context)
        {
            switch (PageInfo)
            {
                case PageInfo.DateTime: return Format(DateTime.Now);
                case PageInfo.Number: return Format(1);
                case PageInfo.NumberOfTotal: return string.IsNullOrEmpty(TextFormatString) ? "1 / 1" : string.Format(TextFormatString, 1, 1);
                case PageInfo.UserName: return Format(Environment.UserName);
                default: return base.PrintText(context);
            }
        }
    }
}
