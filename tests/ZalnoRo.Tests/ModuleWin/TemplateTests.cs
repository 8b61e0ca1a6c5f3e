/*
 * Opens template, report and dashboard views in a fresh application per test and runs their
 * actions, with Dialogs answering the forms those actions open. File dialogs are answered by
 * PickFiles, which types the paths into the dialog and presses its button, and which can also
 * collect message box texts. Test files come from File, which writes into a per-test folder: the
 * constructor makes it and Dispose removes it. Results are read back through new object spaces, so
 * they show what was committed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraRichEdit.Commands;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.Tests.CommonWin;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Templates designed, exported and imported, reports and dashboards imported, through their
	/// list and detail views' actions; file dialogs are answered with files the test wrote.
	/// </summary>
	[Collection("XafApplication")]
	public class TemplateTests : IDisposable
	{
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }
		/// <summary>
		/// A unique folder per test instance, so one test's files never meet another's.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "zalnoro-templates-" + Guid.NewGuid().ToString("N"));

		public TemplateTests() { Directory.CreateDirectory(folder); }

		public void Dispose()
		{
			program.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Answers an open or save file dialog with the files, as a user who types their names and
		/// clicks Open or Save; a message box's text goes to the messages.
		/// </summary>
		internal static (Type, Action<Form>) PickFiles(System.Collections.Generic.List<string> messages, params string[] paths)
		{
			// Private instance fields of the Windows Forms dialogs, read by reflection.
			const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			return (typeof(Form), f =>
			{
				// A form holding a message box text is recorded as caption, colon, text; when
				// messages is null, nothing is kept.
				if(f.GetType().GetField("msgbox_text", Private)?.GetValue(f) is string message) messages?.Add(f.Text + ": " + message);
				// Only a form owned by a file dialog goes on; any other form is left as it is.
				if(!(f.GetType().GetField("owner", Private)?.GetValue(f) is FileDialog dialog)) return;
				var name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog);
				// One path is typed bare; several are quoted and space-separated, the way the file
				// name box takes more than one file.
				name.Text = paths.Length == 1 ? paths[0] : string.Join(" ", paths.Select(p => "\"" + p + "\""));
				Ui.Click(f, dialog is SaveFileDialog ? "Save" : "Open");
			});
		}

		/// <summary>
		/// This overload passes no list, so message box texts are dropped.
		/// </summary>
		internal static (Type, Action<Form>) PickFiles(params string[] paths) { return PickFiles(null, paths); }

		string File(string name, string text)
		{
			string path = Path.Combine(folder, name);
			System.IO.File.WriteAllText(path, text);
			return path;
		}

		static Template NewTemplate(IObjectSpace os, string name, string text)
		{
			var template = os.CreateObject<Template>();
			template.Name = name;
			// The key is the upper-case name: Welcome card gives WELCOME CARD, which the import
			// test checks.
			template.KeyName = name.ToUpperInvariant();
			template.Author = "Studio";
			// The SNTEXT placeholders name Customer fields.
			template.ObjectTypeName = typeof(Customer).FullName;
			template.SnxBytes = Encoding.UTF8.GetBytes(text);
			return template;
		}

		static string Text(byte[] bytes) { return Encoding.UTF8.GetString(bytes); }

		[Fact]
		public void Template_designer_saves_the_edited_layout_and_a_built_in_template_is_edited_only_when_confirmed()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Template));
			Template card = NewTemplate(os, "Welcome card", "Dear { SNTEXT FirstName },");
			Template builtIn = NewTemplate(os, "Built-in card", "Hello { SNTEXT LastName }");
			builtIn.IsBuiltInTemplate = true;
			os.CommitChanges();

			// The designer opens on the template's layout; its Save command hands the layout back.
			Window window = program.Show(app.CreateDetailView(os, card, true));
			string opened = null;
			using(var dialogs = new Dialogs((typeof(TemplateDesignerForm), f =>
			{
				// The designer's snap control is reached by its field; its text is the layout's
				// plain text.
				var snap = Ui.Field<DevExpress.Snap.SnapControl>(f, "snapControl1");
				opened = f.Text + ": " + snap.Text;
				snap.Text += " welcome to the studio.";
				// FileSave hands the edited layout back to the template, which the next assertion
				// reads from the database.
				snap.ExecuteCommand(RichEditCommandId.FileSave);
			})))
				TheProgram.Action<SimpleAction>(window, "EditTemplate").DoExecute();
			Assert.Equal("Template Designer - Welcome card: Dear { SNTEXT FirstName },", opened);
			Assert.Equal("Dear { SNTEXT FirstName }, welcome to the studio.", Text(app.CreateObjectSpace(typeof(Template)).GetObject(card).SnxBytes));

			// A built-in template warns first; answered No, the designer does not open.
			IObjectSpace builtInSpace = app.CreateObjectSpace(typeof(Template));
			window = program.Show(app.CreateDetailView(builtInSpace, builtInSpace.GetObject(builtIn), true));
			var messages = new System.Collections.Generic.List<string>();
			// Every plain form records its message box text and is answered No; an opened designer
			// would add its caption too, so Single proves it never opened.
			using(var dialogs = new Dialogs((typeof(TemplateDesignerForm), f => messages.Add(f.Text)), (typeof(Form), f => { PickFiles(messages).Item2(f); Ui.Click(f, "No"); })))
				TheProgram.Action<SimpleAction>(window, "EditTemplate").DoExecute();
			// The first 43 characters are the caption plus colon and space (9) and the first 34 of
			// the text.
			Assert.Equal("Warning: Built-in templates are overwritten", messages.Single().Substring(0, 43));
			Assert.Equal("Hello { SNTEXT LastName }", Text(app.CreateObjectSpace(typeof(Template)).GetObject(builtIn).SnxBytes));
		}

		[Fact]
		public void Exported_templates_import_back_for_every_studio()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Template));
			var second = os.CreateObject<Location>();
			second.Name = "Second Studio";
			Template card = NewTemplate(os, "Welcome card", "Dear { SNTEXT FirstName },");
			Template receipt = NewTemplate(os, "Receipt", "Thanks { SNTEXT LastName }");
			var spanish = os.CreateObject<TemplateTranslation>();
			spanish.Template = receipt;
			// A Spanish language row must already exist; FindObject returns null otherwise.
			spanish.Language = os.FindObject<Language>(new BinaryOperator(nameof(Language.Name), "Spanish"));
			spanish.SnxBytes = Encoding.UTF8.GetBytes("Gracias { SNTEXT LastName }");
			os.CommitChanges();

			string[] files = { Path.Combine(folder, "card.xml"), Path.Combine(folder, "receipt.xml") };
			// Each template is exported from its own detail view to its own file.
			foreach(var (template, file) in new[] { (card, files[0]), (receipt, files[1]) })
			{
				Window window = program.Show(app.CreateDetailView(os, template, true));
				using(new Dialogs(PickFiles(file)))
					TheProgram.Action<SimpleAction>(window, "ExportTemplateToXml").DoExecute();
			}
			// Deleted and committed, so the import must create both anew.
			os.Delete(card);
			os.Delete(receipt);
			os.CommitChanges();

			Window list = program.Show(app.CreateListView(os, typeof(Template), true));
			using(new Dialogs(PickFiles(files)))
				TheProgram.Action<SimpleAction>(list, "ImportXmlTemplates").DoExecute();

			IObjectSpace saved = app.CreateObjectSpace(typeof(Template));
			Template imported = saved.FindObject<Template>(new BinaryOperator(nameof(Template.Name), "Welcome card"));
			Assert.Equal("WELCOME CARD", imported.KeyName);
			Assert.Equal(typeof(Customer).FullName, imported.ObjectTypeName);
			Assert.Equal("Dear { SNTEXT FirstName },", Text(imported.SnxBytes));
			// The imported template is linked to every location: the existing one and the one made
			// above.
			Assert.Equal(new[] { "My Studio", "Second Studio" }, imported.Locations.Select(l => l.Name).OrderBy(n => n));
			Template importedReceipt = saved.FindObject<Template>(new BinaryOperator(nameof(Template.Name), "Receipt"));
			Assert.Equal("Thanks { SNTEXT LastName }", Text(importedReceipt.SnxBytes));
			// The translation travels with its template.
			Assert.Equal("Spanish: Gracias { SNTEXT LastName }", importedReceipt.Translations.Select(t => t.Language.Name + ": " + Text(t.SnxBytes)).Single());
		}

		[Fact]
		public void A_malformed_file_among_imported_templates_or_reports_imports_none_of_them()
		{
			string good = Path.Combine(folder, "card.xml");
			IObjectSpace os = app.CreateObjectSpace(typeof(Template));
			Template card = NewTemplate(os, "Welcome card", "Dear { SNTEXT FirstName },");
			os.CommitChanges();
			using(new Dialogs(PickFiles(good)))
				TheProgram.Action<SimpleAction>(program.Show(app.CreateDetailView(os, card, true)), "ExportTemplateToXml").DoExecute();
			os.Delete(card);
			os.CommitChanges();
			// Unclosed XML that the serializer cannot read.
			string broken = File("broken.xml", "<XmlTemplate><Name>Broken");

			var messages = new System.Collections.Generic.List<string>();
			using(new Dialogs(PickFiles(messages, good, broken)))
				TheProgram.Action<SimpleAction>(program.Show(app.CreateListView(os, typeof(Template), true)), "ImportXmlTemplates").DoExecute();
			// Only one message box, for the broken file, yet the good file sent in the same batch
			// is not imported either.
			Assert.StartsWith("ZalnoRo.ExpressApp: There is an error in XML document", messages.Single());
			Assert.Null(app.CreateObjectSpace(typeof(Template)).FindObject<Template>(new BinaryOperator(nameof(Template.Name), "Welcome card")));

			string report = File("sales.repx", "<XtraReportsLayoutSerializer DisplayName=\"Sales\" />");
			// An attribute with no value, which cannot be parsed.
			string brokenReport = File("broken.repx", "<XtraReportsLayoutSerializer DisplayName=");
			IObjectSpace reports = app.CreateObjectSpace(typeof(ReportDataV2));
			using(new Dialogs(PickFiles(report, brokenReport)))
				TheProgram.Action<SimpleAction>(program.Show(app.CreateListView(reports, typeof(ReportDataV2), true)), "ImportReports").DoExecute();
			Assert.Contains(app.ShowViewStrategy.Messages, m => m.Win.Caption == "Importing Report(s) Failed");
			// Again, the valid file from the failed batch is not kept.
			Assert.Empty(app.CreateObjectSpace(typeof(ReportDataV2)).GetObjects<ReportDataV2>().Where(r => r.DisplayName == "Sales"));
		}

		[Fact]
		public void Imported_reports_keep_their_names_and_layouts()
		{
			string[] files =
			{
				File("Sales.repx", "<XtraReportsLayoutSerializer DisplayName=\"Monthly Sales\"><Bands /></XtraReportsLayoutSerializer>"),
				File("Staff.repx", "<XtraReportsLayoutSerializer DisplayName=\"Staff Hours\"><Bands /></XtraReportsLayoutSerializer>"),
			};
			IObjectSpace os = app.CreateObjectSpace(typeof(ReportDataV2));
			using(new Dialogs(PickFiles(files)))
				TheProgram.Action<SimpleAction>(program.Show(app.CreateListView(os, typeof(ReportDataV2), true)), "ImportReports").DoExecute();

			var saved = app.CreateObjectSpace(typeof(ReportDataV2)).GetObjects<ReportDataV2>();
			// The stored content is the file's text unchanged.
			Assert.Equal(System.IO.File.ReadAllText(files[0]), Text(saved.Single(r => r.DisplayName == "Monthly Sales").Content));
			Assert.Single(saved, r => r.DisplayName == "Staff Hours");
		}

		[Fact]
		public void Imported_dashboards_are_titled_after_their_files_and_a_second_import_replaces_the_first()
		{
			string sales = File("Sales.xml", "<Dashboard><Title Text=\"Sales\" /></Dashboard>");
			string staff = File("Staff.xml", "<Dashboard><Title Text=\"Staff\" /></Dashboard>");
			IObjectSpace os = app.CreateObjectSpace(typeof(DashboardData));
			Window list = program.Show(app.CreateListView(os, typeof(DashboardData), true));
			using(new Dialogs(PickFiles(sales, staff)))
				TheProgram.Action<SimpleAction>(list, "ImportDashboard").DoExecute();
			// Same file name, new content: the second import must replace the Sales dashboard
			// rather than add one.
			System.IO.File.WriteAllText(sales, "<Dashboard><Title Text=\"Sales by artist\" /></Dashboard>");
			using(new Dialogs(PickFiles(sales)))
				TheProgram.Action<SimpleAction>(list, "ImportDashboard").DoExecute();

			// Filtered to these titles because the database may hold other dashboards; exactly two
			// rows means the reimport added none.
			var saved = app.CreateObjectSpace(typeof(DashboardData)).GetObjects<DashboardData>().Where(d => d.Title == "Sales" || d.Title == "Staff").OrderBy(d => d.Title).ToList();
			Assert.Equal(new[] { "Sales", "Staff" }, saved.Select(d => d.Title));
			Assert.Equal("<Dashboard><Title Text=\"Sales by artist\" /></Dashboard>", saved[0].Content);
			Assert.False(saved[0].SynchronizeTitle);
		}
	}
}
