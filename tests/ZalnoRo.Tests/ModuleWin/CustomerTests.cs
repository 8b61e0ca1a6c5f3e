/*
 * Drives the customer views through their actions in a shown window: the ID scan from a card
 * swipe, delete by typed keyword, merging, the two CSV exports, label printing and a clerk's
 * missing rights. The dialogs an action opens are answered by the handlers given to Dialogs, each
 * paired with a form type, so DoExecute runs through without anyone at the keyboard. Outcomes are
 * read back through a fresh object space wherever the test depends on a commit. The swipe decoder
 * runs unlicensed and scrambles the text it returns, so names are compared through Letters.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Win;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.Tests.ModuleWin
{
	[Collection("XafApplication")]
	public class CustomerTests : IDisposable
	{
		/// <summary>
		/// A new program for each test, released in Dispose.
		/// </summary>
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }

		public void Dispose() { program.Dispose(); }

		/// <summary>
		/// Checks for the unlicensed marker, drops its 13 characters ("[unlicensed] "), uppercases
		/// the rest and sorts the letters, so two scrambles of the same text compare equal. For
		/// example, "[Unlicensed] LOS ANGELES" gives " AEEGLLNOSS", with the space sorted first.
		/// </summary>
		static string Letters(string scrambled)
		{
			// Without a licence key the decoder shuffles every text and marks it.
			Assert.StartsWith("[unlicensed] ", scrambled, StringComparison.OrdinalIgnoreCase);
			return new string(scrambled.Substring(13).ToUpperInvariant().OrderBy(c => c).ToArray());
		}

		[Fact]
		public void Swiped_licence_fills_a_new_customer_and_an_unreadable_swipe_creates_none()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			Window window = program.Show(app.CreateListView(os, typeof(Customer), true));
			var scan = TheProgram.Action<SimpleAction>(window, "ScanIdentification");
			// The window count before the scan, so the test can tell whether the scan opened a
			// customer.
			int views = app.ShowViewStrategy.Windows.Count;

			using(var dialogs = new Dialogs((typeof(DriversLicenseSwipeForm), f => ((DriversLicenseSwipeForm)f).ReadData("%NOT A LICENCE?"))))
			{
				scan.DoExecute();
				// An unreadable swipe opens no new window, so no customer was created.
				Assert.Equal(views, app.ShowViewStrategy.Windows.Count);
				Assert.Contains(dialogs.Texts, t => t.StartsWith(": "));
			}

			using(new Dialogs((typeof(DriversLicenseSwipeForm), f => ((DriversLicenseSwipeForm)f).ReadData(Constants.IDENTIFICATION_MAGSTRIPE_DEMO))))
				scan.DoExecute();

			// The readable swipe opened a new customer in the last window, filled from the swipe
			// but not saved.
			var customer = (Customer)app.ShowViewStrategy.Windows.Last().View.CurrentObject;
			Assert.Equal(IdentificationType.DriversLicense, customer.IdentificationType);
			Assert.Equal(Letters("[Unlicensed] MARILYN"), Letters(customer.FirstName));
			Assert.Equal(Letters("[Unlicensed] MONROE"), Letters(customer.LastName));
			Assert.Equal(Letters("[Unlicensed] LOS ANGELES"), Letters(customer.City));
		}

		[Fact]
		public void Deleting_a_customer_needs_the_keyword_typed()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			var customer = os.CreateObject<Customer>();
			customer.FirstName = "Ada";
			customer.LastName = "Lovelace";
			os.CommitChanges();
			ListView list = app.CreateListView(os, typeof(Customer), true);
			Window window = program.Show(list);
			list.Select(customer);
			var delete = TheProgram.Action<SimpleAction>(window, "Delete");

			// Starts as true, so the false checked below can only come from the handler having
			// read the button.
			bool okEnabled = true;
			using(new Dialogs((typeof(DeleteObjectConfirmationForm), f =>
			{
				// The OK button stays disabled until the keyword is typed; the form is then
				// cancelled.
				okEnabled = Ui.Field<DevExpress.XtraEditors.SimpleButton>(f, "buttonOk").Enabled;
				f.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			})))
				delete.DoExecute();
			Assert.False(okEnabled);
			// After the cancel the customer is not even marked as deleted in the object space.
			Assert.False(os.IsDeletedObject(customer));

			using(new Dialogs((typeof(DeleteObjectConfirmationForm), f =>
			{
				// Typing the keyword enables deletion; the click then confirms it.
				Ui.Field<DevExpress.XtraEditors.TextEdit>(f, "textEditKeyword").Text = "customer";
				Ui.Click(f, "Delete");
			})))
				delete.DoExecute();
			// Looked up in a fresh object space, the customer is gone from the database.
			Assert.Null(app.CreateObjectSpace(typeof(Customer)).GetObjectByKey<Customer>(customer.Oid));
		}

		/// <summary>
		/// Every customer gets the same birthday, so merges are not refused because of it.
		/// CreatedOn is moved back by daysOld; with 30 the customer counts as created 30 days ago,
		/// which makes it the oldest in the merge test.
		/// </summary>
		static Customer NewCustomer(IObjectSpace os, string first, string last, string email = null, int daysOld = 0)
		{
			var customer = os.CreateObject<Customer>();
			customer.FirstName = first;
			customer.LastName = last;
			customer.Email = email;
			customer.Birthday = new DateTime(1980, 5, 1);
			customer.CreatedOn = DateTime.Now.AddDays(-daysOld);
			return customer;
		}

		/// <summary>Answers the scan's questions (overwrite, name or address differ) with the given button.</summary>
		static (Type, Action<System.Windows.Forms.Form>) Answer(string button)
		{
			// The handler is registered for the base Form type and clicks only inside forms
			// captioned "Question"; other forms are left untouched.
			return (typeof(System.Windows.Forms.Form), f =>
			{
				if(f.Text == "Question") Ui.Click(f, button);
			});
		}

		[Fact]
		public void Swiped_licence_overwrites_the_open_customer_once_confirmed_but_never_the_default_customer()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			Customer customer = NewCustomer(os, "Norma", "Baker");
			Customer walkIn = NewCustomer(os, "Walk", "In");
			// The default customer, which a swipe must never overwrite.
			walkIn.IsDefaultCustomer = true;
			os.CommitChanges();
			// An existing customer is also matched from the list on licence number and state, but the
			// unlicensed decoder scrambles both at random on every read, so that match is never made.
			var swipe = (typeof(DriversLicenseSwipeForm), (Action<System.Windows.Forms.Form>)(f => ((DriversLicenseSwipeForm)f).ReadData(Constants.IDENTIFICATION_MAGSTRIPE_DEMO)));
			// The scan is run from the first customer's detail view, so the swipe targets that
			// open customer.
			var scan = TheProgram.Action<SimpleAction>(program.Show(app.CreateDetailView(os, customer, true)), "ScanIdentification");

			using(new Dialogs(swipe, Answer("No")))
				scan.DoExecute();
			Assert.Equal("Baker", customer.LastName);
			Assert.False(os.IsModified);

			using(new Dialogs(swipe, Answer("Yes")))
				scan.DoExecute();
			Assert.Equal(Letters("[Unlicensed] MARILYN"), Letters(customer.FirstName));
			Assert.Equal(Letters("[Unlicensed] MONROE"), Letters(customer.LastName));
			Assert.Equal(Letters("[Unlicensed] LOS ANGELES"), Letters(customer.City));
			Assert.Equal(IdentificationType.DriversLicense, customer.IdentificationType);
			Assert.True(os.IsModified);

			var overwrite = TheProgram.Action<SimpleAction>(program.Show(app.CreateDetailView(os, walkIn, true)), "ScanIdentification");
			using(new Dialogs(swipe, Answer("Yes")))
				Assert.Throws<REV23DesktopInvalidOperationException>(() => overwrite.DoExecute());
			Assert.Equal("Walk", walkIn.FirstName);
		}

		[Fact]
		public void Merged_customers_leave_one_customer_with_all_their_data_invoices_and_files()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			// The oldest customer, created 30 days ago, has the e-mail address; the one created 20
			// days ago has the middle name and address.
			Customer oldest = NewCustomer(os, "Ann", "Smith", "ann@example.com", 30);
			// "smith " differs from the oldest customer's "Smith" in case and a trailing space,
			// yet the merge goes through.
			Customer moved = NewCustomer(os, "Annie", "smith ", null, 20);
			moved.MiddleName = "Q";
			moved.Street = "1 Elm St";
			moved.City = "Austin";
			Customer newest = NewCustomer(os, "A.", "SMITH", null, 10);
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = newest;
			var idCopy = os.CreateObject<LocationCustomerFileAttachment>();
			// The attachment hangs off the middle customer's per-studio context and must move over
			// with the merge.
			idCopy.LocationCustomer = moved.LocationContext;
			os.CommitChanges();
			ListView list = app.CreateListView(os, typeof(Customer), true);
			Window window = program.Show(list);
			// The selection order differs from the order of age, so the survivor is not picked by
			// selection order.
			list.Select(newest, oldest, moved);

			using(new Dialogs())
				TheProgram.Action<SimpleAction>(window, "MergeCustomers").DoExecute();

			// Single: only one customer is left in the database.
			var left = app.CreateObjectSpace(typeof(Customer)).GetObjects<Customer>().Single();
			Assert.Equal(oldest.Oid, left.Oid);
			// Fields the survivor already has are kept, and an empty field (the middle name) is
			// filled from a merged customer.
			Assert.Equal(("Ann", "Q", "ann@example.com"), (left.FirstName, left.MiddleName, left.Email));
			Assert.Equal(("1 Elm St", "Austin"), (left.Street, left.City));
			// The invoice of the newest customer and the attachment of the middle one now belong
			// to the survivor.
			Assert.Equal(invoice.Oid, left.Invoices.Single().Oid);
			Assert.Equal(idCopy.Oid, left.LocationContext.Attachments.Single().Oid);
		}

		[Fact]
		public void Customers_are_merged_only_with_the_same_last_name_and_birthday_and_a_lone_customer_stays()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			Customer ann = NewCustomer(os, "Ann", "Smith", null, 3);
			Customer bob = NewCustomer(os, "Bob", "Jones");
			// Same first and last name as the first customer, but born a year later.
			Customer twin = NewCustomer(os, "Ann", "Smith");
			twin.Birthday = new DateTime(1981, 5, 1);
			os.CommitChanges();
			ListView list = app.CreateListView(os, typeof(Customer), true);
			Window window = program.Show(list);
			var merge = TheProgram.Action<SimpleAction>(window, "MergeCustomers");

			list.Select(ann, bob);
			// Different last names are refused, with a message that mentions them.
			Assert.Contains("last names", Assert.Throws<REV23DesktopInvalidOperationException>(() => merge.DoExecute()).Message);
			list.Select(ann, twin);
			// Same last name but different birthdays is refused as well.
			Assert.Contains("birthdays", Assert.Throws<REV23DesktopInvalidOperationException>(() => merge.DoExecute()).Message);
			// A merge with a single customer selected runs but removes nobody, which leaves three
			// customers.
			list.Select(ann);
			using(new Dialogs())
				merge.DoExecute();

			Assert.Equal(3, app.CreateObjectSpace(typeof(Customer)).GetObjects<Customer>().Count);
		}

		string Export(string actionId)
		{
			// A unique file in the temp folder. It is read and deleted once the export has written
			// it.
			string file = Path.Combine(Path.GetTempPath(), "zalnoro-" + Guid.NewGuid().ToString("N") + ".csv");
			Window window = program.Show(app.CreateListView(app.CreateObjectSpace(typeof(Customer)), typeof(Customer), true));
			// TemplateTests.PickFiles answers the export's file dialog with this file.
			using(new Dialogs(TemplateTests.PickFiles(file)))
				TheProgram.Action<SimpleAction>(window, actionId).DoExecute();
			string text = File.ReadAllText(file);
			File.Delete(file);
			return text;
		}

		[Fact]
		public void Mailing_list_export_writes_the_customers_with_an_e_mail_address()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			NewCustomer(os, "Ann", "Smith", "ann@example.com");
			NewCustomer(os, "Bob", "Jones", "bob@example.com");
			NewCustomer(os, "Cy", "Noemail");
			os.CommitChanges();

			// Only customers with an e-mail address are written, Jones before Smith, so the order
			// follows last name, not creation order. Line endings are normalized so the check does
			// not depend on them.
			Assert.Equal("First Name,Last Name,Email\nBob,Jones,bob@example.com\nAnn,Smith,ann@example.com\n",
				Export("ExportMailingListToCSV").Replace("\r\n", "\n"));
		}

		[Fact]
		public void Cloud_export_writes_every_customer_of_the_studio()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			NewCustomer(os, "Ann", "Smith", "ann@example.com");
			NewCustomer(os, "Cy", "Noemail");
			os.CommitChanges();

			string[] lines = Export("ExportCloudApp").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal("First Name,Last Name,Email,Phone Numbers,Birthday", lines[0]);
			// Every customer is written, even without an e-mail address; that row's third column
			// is empty, giving "Cy,Noemail,".
			Assert.Equal(new[] { "Cy,Noemail,", "Ann,Smith,ann@example.com" }, lines.Skip(1).Select(l => string.Join(",", l.Split(',').Take(3))));
			// Each row carries the shared 1980 birthday.
			Assert.All(lines.Skip(1), l => Assert.Contains("1980", l));
			// The export reports itself in exactly one message, whose caption starts with
			// "CloudApp Export".
			Assert.StartsWith("CloudApp Export", app.ShowViewStrategy.Messages.Single().Win.Caption);
		}

		[Fact]
		public void Customer_labels_print_for_the_selected_customers_after_the_skipped_slots()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			Customer ann = NewCustomer(os, "Ann", "Smith");
			Customer bob = NewCustomer(os, "Bob", "Jones");
			NewCustomer(os, "Cy", "Other");
			// A predefined label report over LocationCustomer, which is the report the label
			// printer is given.
			var report = os.CreateObject<DevExpress.Persistent.BaseImpl.ReportDataV2>();
			report.DisplayName = "Mailing Labels";
			report.DataType = typeof(LocationCustomer);
			report.PredefinedReportType = typeof(ZalnoRo.ExpressApp.Module.Reports.Standard.CustomerMailingLabelsReport);
			os.CommitChanges();
			ListView list = app.CreateListView(os, typeof(Customer), true);
			Window window = program.Show(list);
			list.Select(ann, bob);
			var print = TheProgram.Action<PopupWindowShowAction>(window, "PrintCustomerLabels");

			Window popup = print.ShowPopupWindow();
			var printer = (CustomerLabelPrinter)popup.View.CurrentObject;
			// Two label slots are skipped before the first selected customer.
			printer.SkipCount = 2;
			// The report is taken into the popup's object space, because the printer object lives
			// there.
			printer.ReportData = popup.View.ObjectSpace.GetObject(report);
			string preview = null;
			// Captures the preview form's caption and the text of its first control.
			using(new Dialogs((typeof(System.Windows.Forms.Form), f => preview = f.Text + ": " + f.Controls[0].Text)))
				print.DoExecute(popup);

			// The skipped labels are blank.
			Assert.Equal("Mailing Labels: Ann Smith|" + ann.FullAddress + "|Bob Jones|" + bob.FullAddress, preview.Replace(Environment.NewLine, "|"));
		}

		[Fact]
		public void A_clerk_without_print_export_or_edit_rights_is_offered_no_labels_mailing_list_merge_or_ID_scan()
		{
			RibbonTests.LogOnClerk(program);

			Window window = program.Show(app.CreateListView(app.CreateObjectSpace(typeof(Customer)), typeof(Customer), true));
			// Lists the keys of the action's Active entries that are false. For example, { Print:
			// false, Other: true } gives "Print".
			string Refused(string id) { var active = TheProgram.Action<ActionBase>(window, id).Active; return string.Join(",", active.GetKeys().Where(k => !active[k])); }
			// Each action is refused for exactly one reason: printing, exporting, or security for
			// merge and scan.
			Assert.Equal(("Print", "Export", "Security", "Security"),
				(Refused("PrintCustomerLabels"), Refused("ExportMailingListToCSV"), Refused("MergeCustomers"), Refused("ScanIdentification")));
		}
	}
}
