// Stand-in for DevExpress Snap (not served by any registry): a Snap document is the rich edit
// stand-in's plain text whose "{ SNTEXT Member.Path }" fields show a member of the current row of
// the named data sources; mail merge writes the text once per row of the merge data source with
// the fields replaced. SnxBytes are the document's UTF-8 text; PDF and HTML export write that text,
// and printing prints it as plain lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Snap.API.Native;
using DevExpress.Snap.Core.API;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraReports.Native
{
	public interface ICalculatedField
	{
		string Name { get; set; }
		string DataSourceName { get; set; }
	}
}

namespace DevExpress.Snap.Core.API
{
	public class CalculatedField : DevExpress.XtraReports.Native.ICalculatedField
	{
		public string Name { get; set; }
		public string DataSourceName { get; set; }
		public string Expression { get; set; }
		public string DataMember { get; set; }
	}
	public class CalculatedFieldCollection : Collection<CalculatedField> { }

	public class DataSourceInfo
	{
		public DataSourceInfo(string dataSourceName, object dataSource) { DataSourceName = dataSourceName; DataSource = dataSource; }
		public string DataSourceName { get; set; }
		public object DataSource { get; set; }
		public CalculatedFieldCollection CalculatedFields { get; } = new CalculatedFieldCollection();
	}

	public class DataSourceInfoCollection : Collection<DataSourceInfo>
	{
		public DataSourceInfo Add(string name, object dataSource) { var info = new DataSourceInfo(name, dataSource); Add(info); return info; }
		public DataSourceInfo this[string name] { get { return this.FirstOrDefault(d => d.DataSourceName == name); } }
		public IList<DevExpress.XtraReports.Native.ICalculatedField> GetCalculatedFields() { return this.SelectMany(d => d.CalculatedFields).Cast<DevExpress.XtraReports.Native.ICalculatedField>().ToList(); }
	}

	public class SnapDocument : Document
	{
		public DataSourceInfoCollection DataSources { get; } = new DataSourceInfoCollection();
		internal object CurrentRow { get; set; }
		public SnapEntity ParseField(Field field)
		{
			string[] parts = (field.Code ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			return parts.Length > 1 && parts[0].Equals("SNTEXT", StringComparison.OrdinalIgnoreCase) ? new NativeSnapText(this, field, parts[1]) : null;
		}
		/// <summary>A SNTEXT field shows the member path of the current row (the first row of the first data source).</summary>
		public override string EvaluateField(Field field)
		{
			if(!(ParseField(field) is NativeSnapText text)) return null;
			object row = CurrentRow ?? FirstRow(DataSources.FirstOrDefault()?.DataSource);
			return row == null ? null : Convert.ToString(DevExpress.Utils.PropertyPath.GetValue(row, text.DataFieldName));
		}
		internal static object FirstRow(object dataSource)
		{
			return dataSource is IEnumerable e && !(dataSource is string) ? e.Cast<object>().FirstOrDefault() : dataSource;
		}
		internal string Merge(object row)
		{
			CurrentRow = row;
			try
			{
				string text = Text ?? "";
				foreach(Field f in Fields) text = text.Replace(FieldText(f), EvaluateField(f) ?? "");
				return text;
			}
			finally { CurrentRow = null; }
		}
		static string FieldText(Field f) { return "{ " + f.Code + " }"; }
	}

	public class SnapMailMergeVisualOptions
	{
		public string DataSourceName { get; set; }
		public string DataMember { get; set; }
	}
	public class SnapDocumentServerOptions
	{
		public SnapMailMergeVisualOptions SnapMailMergeVisualOptions { get; } = new SnapMailMergeVisualOptions();
	}
}

namespace DevExpress.Snap.API.Native
{
	public abstract class SnapEntity
	{
		public void BeginUpdate() { }
		public virtual void EndUpdate() { }
	}
	/// <summary>A SNTEXT field; EndUpdate writes a changed member path back into the document.</summary>
	public class NativeSnapText : SnapEntity
	{
		readonly SnapDocument document;
		readonly string code;
		internal NativeSnapText(SnapDocument document, Field field, string dataFieldName)
		{
			this.document = document; code = field.Code; DataFieldName = dataFieldName; EmptyFieldDataAlias = "";
		}
		public string DataFieldName { get; set; }
		public string EmptyFieldDataAlias { get; set; }
		public override void EndUpdate() { document.ReplaceFieldCodePublic(code, "SNTEXT " + DataFieldName); }
	}
}

namespace DevExpress.Snap
{
	public class SnapControl : DevExpress.XtraRichEdit.RichEditControl
	{
		protected override Document CreateDocument() { return new SnapDocument(); }
		public new SnapDocument Document { get { return (SnapDocument)base.Document; } }
		public byte[] SnxBytes
		{
			get { using(var s = new MemoryStream()) { SaveDocument(s); return s.ToArray(); } }
			set { if(value != null) LoadDocument(new MemoryStream(value)); }
		}
	}

	public class SnapDocumentServer : IDisposable
	{
		public SnapDocument Document { get; } = new SnapDocument();
		public SnapDocumentServerOptions Options { get; } = new SnapDocumentServerOptions();
		public byte[] SnxBytes
		{
			get { using(var s = new MemoryStream()) { SaveDocument(s); return s.ToArray(); } }
			set { Document.Text = value == null ? "" : Encoding.UTF8.GetString(value); }
		}
		public string RtfText { get { return Document.Text; } set { Document.Text = value ?? ""; } }
		public string Text { get { return Document.Text; } }
		public string HtmlText { get { return "<html><body>" + System.Net.WebUtility.HtmlEncode(Document.Text ?? "").Replace("\n", "<br/>") + "</body></html>"; } }
		public void SaveDocument(Stream stream) { Document.Save(stream); }
		public void LoadDocument(Stream stream) { Document.Load(stream); }
		/// <summary>Writes the document once per row of the merge data source into the target, fields replaced.</summary>
		public void SnapMailMerge(SnapDocument target)
		{
			string name = Options.SnapMailMergeVisualOptions.DataSourceName;
			DataSourceInfo source = (name == null ? null : Document.DataSources[name]) ?? Document.DataSources.FirstOrDefault();
			IEnumerable rows = source?.DataSource as IEnumerable ?? new object[] { source?.DataSource };
			target.Text = string.Join(Environment.NewLine, rows.Cast<object>().Select(r => Document.Merge(r)));
		}
		public void ExportToPdf(Stream stream) { Document.Save(stream); }
		/// <summary>Prints the document's text with the printer settings.</summary>
		public void Print(System.Drawing.Printing.PrinterSettings printerSettings, string printDocumentName) { DevExpress.XtraReports.UI.TextPrinter.Print(Document.Text ?? "", printerSettings, printDocumentName); }
		public void Dispose() { }
	}
}
