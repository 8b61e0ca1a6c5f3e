using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using Settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Scanned attachments (the TWAIN stand-in has no scanner) and employee signatures (the pad
	/// stand-in has no pad): each job is followed up to the device's refusal.
	/// </summary>
	[Collection("XafApplication")]
	public class AttachmentTests : IDisposable
	{
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }

		public void Dispose() { program.Dispose(); }

		[Fact]
		public void Scanning_an_attachment_stops_at_the_missing_scanner_and_forgets_its_name()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			var customer = os.CreateObject<Customer>();
			customer.FirstName = "Ann";
			customer.LastName = "Smith";
			os.CommitChanges();
			// The customer's attachments, as listed inside its studio record.
			DetailView record = app.CreateDetailView(os, customer.LocationContext, true);
			program.Show(record);
			NestedFrame attachments = program.ShowNested((ListPropertyEditor)record.FindItem("Attachments"));
			Settings.Default.DefaultScannerName = "Desk Scanner";

			var refused = Assert.Throws<REV23DesktopException>(() => TheProgram.Action<SimpleAction>(attachments, "AddZalnoRoFileAttachment").DoExecute());

			Assert.Equal("The scanner 'Desk Scanner' was not found.", refused.Message);
			Assert.True(string.IsNullOrEmpty(Settings.Default.DefaultScannerName));
			Assert.Empty(customer.LocationContext.Attachments);
			Assert.False(os.IsModified);
		}

		[Fact]
		public void Adding_an_employee_signature_without_a_pad_leaves_the_employee_unsigned()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Employee));
			Employee employee = os.CreateObject<Employee>();
			employee.FirstName = "Ink";
			employee.LastName = "Artist";
			employee.UserName = "ink";
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, employee, true));
			// The pad stand-in refuses: the capture form closes and the pad's error form shows.
			var dialogs = new Dialogs();
			using(dialogs)
				TheProgram.Action<SimpleAction>(window, "AddUserSignature").DoExecute();

			Assert.Single(dialogs.Texts, t => t.StartsWith("Signature Pad Not Connected:"));
			Assert.Null(employee.SignatureImage);
			Assert.False(os.IsModified);
		}
	}
}
