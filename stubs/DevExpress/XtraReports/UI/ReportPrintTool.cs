// Stand-in for DevExpress XtraReports printing, preview and layout files (not served by any
// registry). No rendering engine: a report prints the lines of XtraReport.PrintText, one per line,
// on a System.Drawing printer; the preview is a plain form showing that text. A stored layout is
// plain XML of the report's parameters and bands.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public partial class XtraReport
    {
        public bool RequestParameters { get; set; } = true;
        public object PrintingSystem { get; set; }

        public void CreateDocument() { }
        public void CreateDocument(bool buildPagesInBackground) { CreateDocument(); }

        internal const string LayoutRoot = "XtraReportsLayoutSerializer";

        /// <summary>
        /// Keeps a stored layout's XML and its root's DisplayName; a layout in the stored-report
        /// format (root XtraReportsLayoutSerializer) also brings back its parameters and bands.
        /// Malformed XML throws.
        /// </summary>
        public void LoadLayoutFromXml(string fileName)
        {
            using(var stream = File.OpenRead(fileName)) LoadLayoutFromXml(stream);
        }

        public void LoadLayoutFromXml(Stream stream)
        {
            using(var reader = new StreamReader(stream)) Extensions["Layout"] = reader.ReadToEnd();
            XElement root = XDocument.Parse(Extensions["Layout"]).Root;
            string displayName = (string)root.Attribute("DisplayName");
            if(displayName != null) DisplayName = displayName;
            if(root.Name == LayoutRoot) ReadLayout(root);
        }

        /// <summary>Writes the report in the stored-report format; a report without parameters or bands writes the layout it was loaded with.</summary>
        public void SaveLayoutToXml(Stream stream)
        {
            string layout;
            if(Bands.Count > 0 || Parameters.Count > 0) layout = WriteLayout().ToString();
            else Extensions.TryGetValue("Layout", out layout);
            var writer = new StreamWriter(stream);
            writer.Write(layout ?? "");
            writer.Flush();
        }

        /// <summary>Adds the parameters (with their values) and the bands of a stored layout.</summary>
        internal void ReadLayout(XElement root)
        {
            foreach(XElement p in root.Elements("Parameters").Elements())
            {
                var parameter = new Parameter { Name = (string)p.Attribute("Name"), Type = Type.GetType((string)p.Attribute("Type")) };
                if(p.Attribute("Value") != null) parameter.ValueInfo = (string)p.Attribute("Value");
                Parameters.Add(parameter);
            }
            Bands.AddRange(root.Elements("Bands").Elements().Select(b => (Band)ReadControl(b)));
        }

        /// <summary>The parameters with their values; the bands with their controls' text, format, summary and expression bindings, and a detail report's data member and bands.</summary>
        internal XElement WriteLayout()
        {
            return new XElement(LayoutRoot, DisplayName == null ? null : new XAttribute("DisplayName", DisplayName),
                new XElement("Parameters", Parameters.Select(p => new XElement("Item", new XAttribute("Name", p.Name), new XAttribute("Type", p.Type.FullName), p.Value == null ? null : new XAttribute("Value", p.ValueInfo)))),
                new XElement("Bands", Bands.Select(WriteControl)));
        }

        static XElement WriteControl(XRControl control)
        {
            var report = control as XtraReportBase;
            return new XElement("Item", new XAttribute("ControlType", control.GetType().Name), new XAttribute("Text", control.Text ?? ""),
                control.TextFormatString == null ? null : new XAttribute("TextFormatString", control.TextFormatString),
                (control as XRLabel)?.Summary == null ? null : new XAttribute("SummaryRunning", ((XRLabel)control).Summary.Running),
                report?.DataMember == null ? null : new XAttribute("DataMember", report.DataMember),
                control.ExpressionBindings.Select(e => new XElement("ExpressionBinding", new XAttribute("EventName", e.EventName), new XAttribute("PropertyName", e.PropertyName), new XAttribute("Expression", e.Expression))),
                new XElement("Controls", control.Controls.Select(WriteControl)),
                report == null ? null : new XElement("Bands", report.Bands.Select(WriteControl)));
        }

        static XRControl ReadControl(XElement element)
        {
            var control = (XRControl)Activator.CreateInstance(typeof(XRControl).Assembly.GetType("DevExpress.XtraReports.UI." + (string)element.Attribute("ControlType"), true));
            control.Text = (string)element.Attribute("Text");
            control.TextFormatString = (string)element.Attribute("TextFormatString");
            if(element.Attribute("SummaryRunning") != null)
                ((XRLabel)control).Summary = new XRSummary { Running = (SummaryRunning)Enum.Parse(typeof(SummaryRunning), (string)element.Attribute("SummaryRunning")) };
            foreach(XElement e in element.Elements("ExpressionBinding"))
                control.ExpressionBindings.Add(new ExpressionBinding((string)e.Attribute("EventName"), (string)e.Attribute("PropertyName"), (string)e.Attribute("Expression")));
            control.Controls.AddRange(element.Elements("Controls").Elements().Select(ReadControl));
            if(control is XtraReportBase report)
            {
                report.DataMember = (string)element.Attribute("DataMember");
                report.Bands.AddRange(element.Elements("Bands").Elements().Select(b => (Band)ReadControl(b)));
            }
            return control;
        }

        /// <summary>The report's printed text as CSV: one line per printed line, table cells as fields.</summary>
        public void ExportToCsv(string path)
        {
            var lines = PrintText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => string.Join(",", line.Split('\t').Select(CsvField)));
            File.WriteAllLines(path, lines);
        }

        static string CsvField(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        public void ExportToPdf(string path)
        {
            // No PDF engine: the file holds the report's printed text.
            File.WriteAllText(path, PrintText());
        }

        public void ExportToPdf(Stream stream)
        {
            var writer = new StreamWriter(stream);
            writer.Write(PrintText());
            writer.Flush();
        }
    }

    /// <summary>Prints plain text, one line under the other and page by page, on a System.Drawing printer.</summary>
    internal static class TextPrinter
    {
        public static void Print(string text, PrinterSettings settings, string documentName)
        {
            var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            using (var document = new PrintDocument { PrinterSettings = settings, DocumentName = documentName })
            using (var font = new Font(FontFamily.GenericMonospace, 9))
            {
                int next = 0;
                document.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top;
                    while (next < lines.Length && y + font.Height <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += font.Height;
                    }
                    e.HasMorePages = next < lines.Length;
                };
                document.Print();
            }
        }
    }

    public class ReportPrintTool : IDisposable
    {
        public ReportPrintTool(XtraReport report)
        {
            Report = report;
        }

        public XtraReport Report { get; }

        public void ShowPreviewDialog()
        {
            Report.RequestParameterValues();
            using (var form = new Form { Text = Report.DisplayName ?? "Preview", Width = 640, Height = 800 })
            {
                form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = Report.PrintText() });
                form.ShowDialog();
            }
        }

        public void ShowPreview() => ShowPreviewDialog();

        public void Print() => Print(null);

        /// <summary>Prints on the named printer (the default one when empty); an unknown printer throws InvalidPrinterException.</summary>
        public void Print(string printerName)
        {
            var settings = new PrinterSettings();
            // Checked against the installed printers first: Mono fails on naming a printer it lacks.
            if (!string.IsNullOrEmpty(printerName) && !PrinterSettings.InstalledPrinters.Cast<string>().Contains(printerName))
                throw new InvalidPrinterException(settings);
            if (!string.IsNullOrEmpty(printerName))
                settings.PrinterName = printerName;
            if (!settings.IsValid)
                throw new InvalidPrinterException(settings);
            PrintOn(settings);
        }

        public DialogResult PrintDialog()
        {
            using (var dialog = new System.Windows.Forms.PrintDialog { PrinterSettings = new PrinterSettings() })
            {
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                    PrintOn(dialog.PrinterSettings);
                return result;
            }
        }

        void PrintOn(PrinterSettings settings)
        {
            TextPrinter.Print(Report.PrintText(), settings, Report.DisplayName ?? "Report");
        }

        public void Dispose() { }
    }

    public static class ReportPrintToolExtensions
    {
        /// <summary>Adds the styles of a style sheet file (XML elements with a Name attribute).</summary>
        public static void LoadFromStream(this System.Collections.Generic.List<XRControlStyle> styleSheet, Stream stream)
        {
            if(stream == null) throw new ArgumentNullException(nameof(stream));
            foreach(var element in System.Xml.Linq.XDocument.Load(stream).Descendants())
            {
                var name = (string)element.Attribute("Name");
                if(name != null) styleSheet.Add(new XRControlStyle { Name = name });
            }
        }
        public static void ShowPreviewDialog(this XtraReport report) => new ReportPrintTool(report).ShowPreviewDialog();
        public static void ShowPreview(this XtraReport report) => new ReportPrintTool(report).ShowPreview();
        public static void Print(this XtraReport report) => new ReportPrintTool(report).Print();
        public static void Print(this XtraReport report, string printerName) => new ReportPrintTool(report).Print(printerName);
        public static DialogResult PrintDialog(this XtraReport report) => new ReportPrintTool(report).PrintDialog();
    }
}
