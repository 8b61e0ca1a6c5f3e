// Stand-in for DevExpress XtraRichEdit (not served by any registry): the rich edit control is a
// RichTextBox; a document is plain text whose fields are "{ CODE argument }" runs; commands are
// made by a replaceable command factory service.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Services;

namespace DevExpress.XtraRichEdit
{
	public interface IRichEditControl
	{
		Document Document { get; }
		T GetService<T>() where T : class;
		void ReplaceService<T>(T newService) where T : class;
	}

	/// <summary>
	/// Unlike the DevExpress control, this RichEditControl derives from the WinForms RichTextBox.
	/// Its Text and Document.Text are separate copies that only EndUpdate, SaveDocument and
	/// LoadDocument bring into line.
	/// </summary>
	public class RichEditControl : RichTextBox, IRichEditControl
	{
		readonly ServiceContainer services = new ServiceContainer();
		public RichEditControl()
		{
			Document = CreateDocument();
			services.AddService(typeof(IRichEditCommandFactoryService), new RichEditCommandFactoryService(this));
		}
		protected virtual Document CreateDocument() { return new Document(); }
		public new Document Document { get; }
		public T GetService<T>() where T : class { return (T)services.GetService(typeof(T)); }
		public void ReplaceService<T>(T newService) where T : class { services.RemoveService(typeof(T)); services.AddService(typeof(T), newService); }
		public void BeginUpdate() { }
		public void EndUpdate() { Text = Document.Text; }
		public new bool Modified { get; set; }
		public void SaveDocument(Stream stream) { Document.Text = Text; Document.Save(stream); }
		public void LoadDocument(Stream stream) { Document.Load(stream); Text = Document.Text; }
		/// <summary>Runs the command the factory service makes for the id (as a ribbon button does).</summary>
		public void ExecuteCommand(RichEditCommandId id) { GetService<IRichEditCommandFactoryService>().CreateCommand(id)?.Execute(); }
	}

	class RichEditCommandFactoryService : IRichEditCommandFactoryService
	{
		readonly IRichEditControl control;
		public RichEditCommandFactoryService(IRichEditControl control) { this.control = control; }
		/// <summary>
		/// In this stub only FileSave yields a command and every other id gives null, so
		/// ExecuteCommand does nothing for them. The DevExpress factory makes commands for the
		/// other ids too.
		/// </summary>
		public RichEditCommand CreateCommand(RichEditCommandId id) { return id == RichEditCommandId.FileSave ? new SaveDocumentCommand(control) : null; }
	}
}

namespace DevExpress.XtraRichEdit.API.Native
{
	/// <summary>A field run in the document text: "{ CODE argument ... }".</summary>
	public class Field
	{
		internal Field(Document document, string code) { Document = document; Code = code; }
		public Document Document { get; }
		public string Code { get; internal set; }
		public string Result { get; internal set; }
		/// <summary>Evaluates the field against the document's data.</summary>
		public void Update() { Result = Document.EvaluateField(this); }
	}

	public class FieldCollection : IEnumerable<Field>
	{
		readonly Document document;
		internal FieldCollection(Document document) { this.document = document; }
		static readonly Regex FieldRegex = new Regex(@"\{\s*([^{}]+?)\s*\}");
		public int Count { get { return this.Count(); } }
		public IEnumerator<Field> GetEnumerator() { return FieldRegex.Matches(document.Text ?? "").Cast<Match>().Select(m => new Field(document, m.Groups[1].Value)).GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		/// <summary>Evaluates every field against the document's data.</summary>
		public void Update() { foreach(Field f in this) f.Result = document.EvaluateField(f); }
	}

	public class Document
	{
		public Document() { Fields = new FieldCollection(this); }
		public string Text { get; set; } = "";
		public FieldCollection Fields { get; }
		public virtual string EvaluateField(Field field) { return null; }
		public void ReplaceFieldCodePublic(string oldCode, string newCode) { Text = Regex.Replace(Text, @"\{\s*" + Regex.Escape(oldCode) + @"\s*\}", "{ " + newCode + " }"); }
		public void Save(Stream stream) { var bytes = Encoding.UTF8.GetBytes(Text ?? ""); stream.Write(bytes, 0, bytes.Length); }
		public void Load(Stream stream) { using(var r = new StreamReader(stream, Encoding.UTF8, true, 1024, true)) Text = r.ReadToEnd(); }
		public void AppendText(string text) { Text += text; }
	}
}

namespace DevExpress.XtraRichEdit.Commands
{
	public enum RichEditCommandId { None, FileNew, FileOpen, FileSave, FileSaveAs, Print, Undo, Redo }

	public abstract class RichEditCommand
	{
		protected RichEditCommand(IRichEditControl control) { Control = control; }
		public IRichEditControl Control { get; }
		public void Execute() { ExecuteCore(); }
		protected abstract void ExecuteCore();
	}

	/// <summary>Saves the document (the stand-in keeps it in the control).</summary>
	public class SaveDocumentCommand : RichEditCommand
	{
		public SaveDocumentCommand(IRichEditControl control) : base(control) { }
		/// <summary>
		/// The body is empty, so executing this command saves nothing in this stub, unlike the
		/// DevExpress SaveDocumentCommand, which saves the document.
		/// </summary>
		protected override void ExecuteCore() { }
	}
}

namespace DevExpress.XtraRichEdit.Services
{
	public interface IRichEditCommandFactoryService
	{
		RichEditCommand CreateCommand(RichEditCommandId id);
	}
}

namespace DevExpress.XtraRichEdit.Services.Implementation { internal static class NamespaceAnchor { } }
