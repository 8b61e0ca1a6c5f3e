/*
 * Prints the module's shipped receipts, labels, time sheet and piercing forms against a new
 * database, and reads back what their previews show. Preview registers a Dialogs answerer for the
 * length of one action: any form holding a TextBox counts as the preview and its title and text
 * are recorded, while every other form goes to the supplied answer. PreviewWithShift holds Shift
 * down around that, so the print action offers a preview. The host is created with false, so each
 * test logs on itself; the time sheet test does so while its prompt is being answered.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.BaseImpl;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.ModuleWin;

namespace ZalnoRo.Tests.Win
{
	/// <summary>
	/// The receipts, labels, time sheet and service forms that ship with the module, on the new
	/// database the program sets up.
	/// </summary>
	[Collection("XafApplication")]
	public class ShippedLayoutsTests : IDisposable
	{
		// Logged on in each test; the time sheet is offered at logon.
		readonly TheProgram program = new TheProgram(false);

		public void Dispose() { program.Dispose(); }

		/// <summary>
		/// The fixed city and country let the label output be matched line by line. The birthday is
		/// set thirty years back.
		/// </summary>
		static Customer NewCustomer(IObjectSpace os, string first, string last, string street)
		{
			var customer = os.CreateObject<Customer>();
			customer.FirstName = first;
			customer.LastName = last;
			customer.Birthday = DateTime.Today.AddYears(-30);
			customer.Street = street;
			customer.City = "Springfield";
			customer.Country = "USA";
			return customer;
		}

		/// <summary>
		/// The price and barcode go on the item's LocationContext; the barcode may be null.
		/// </summary>
		static InventoryItem NewItem(IObjectSpace os, string name, decimal price, string barcode)
		{
			var item = os.CreateObject<InventoryItem>();
			item.Name = name;
			item.LocationContext.SalePrice = price;
			item.LocationContext.Barcode = barcode;
			return item;
		}

		/// <summary>Runs the action with Shift held, as a user asks for a preview; answers Yes and returns the preview's title and lines.</summary>
		static string PreviewWithShift(Action print)
		{
			// Mono reads Control.ModifierKeys from its keyboard state table.
			var keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			var keys = (byte[])keyboard.GetType().GetField("key_state_table", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(keyboard);
			// The flag is set with |= so the other bits in the slot stay. The finally clears
			// exactly that bit, so Shift never stays down for later tests.
			keys[(int)Keys.ShiftKey] |= 0x80;
			try
			{
				// Yes accepts the question about previewing; the preview form that follows is then
				// caught by Preview.
				return Preview(print, f => Ui.Click(f, "Yes"));
			}
			finally
			{
				keys[(int)Keys.ShiftKey] &= 0x7f;
			}
		}

		/// <summary>The title and lines of the preview that the action shows; other dialogs get the answer.</summary>
		static string Preview(Action print, Action<Form> answer = null)
		{
			// The preview stays null unless a form with a TextBox appears. If none does, the
			// assert message lists every dialog's text.
			string preview = null;
			using(var dialogs = new Dialogs((typeof(Form), f =>
			{
				TextBox text = f.Controls.OfType<TextBox>().FirstOrDefault();
				// Only the first TextBox is read.
				if(text != null) preview = f.Text + ": " + text.Text;
				else answer?.Invoke(f);
			})))
			{
				print();
				Assert.True(preview != null, string.Join("; ", dialogs.Texts));
			}
			// Newlines become '|', so a whole layout can be matched as one line.
			return preview.Replace(Environment.NewLine, "|");
		}

		[Fact]
		public void Print_Receipt_previews_the_invoice_lines_and_totals_with_the_shipped_receipt()
		{
			program.LogOn();
			IObjectSpace os = program.App.CreateObjectSpace(typeof(CustomerInvoice));
			// The items are committed before the invoice lines refer to them.
			InventoryItem[] items = { NewItem(os, "Ring", 25m, null), NewItem(os, "Stud", 9m, null) };
			os.CommitChanges();
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = NewCustomer(os, "Ada", "Lovelace", "1 Main St");
			foreach(InventoryItem item in items)
			{
				var line = os.CreateObject<CustomerInvoiceItem>();
				invoice.Items.Add(line);
				line.InventoryItem = item;
				line.Quantity = 1;
			}
			os.CommitChanges();
			// The action sits on the invoice's detail view where it is nested (in the dashboard).
			Window window = program.Show(program.App.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));

			string preview = PreviewWithShift(() => TheProgram.Action<SimpleAction>(window, "PrintReceipt").DoExecute());

			Assert.StartsWith("Preview: My Studio|Sales Receipt|", preview);
			// Worked example: Ring at 25, quantity 1, prints '1 x' with its price and then the
			// line total, and Stud follows. The subtotal is 25 + 9 = 34.
			Assert.Contains("|Ada Lovelace|Ring  1 x " + 25m.ToString("c") + "  " + 25m.ToString("c") + "|Stud  1 x ", preview);
			Assert.Contains("|Subtotal: " + 34m.ToString("c") + "|", preview);
			// The total is taken from the invoice's own TotalAmount, whatever that computes.
			Assert.Contains("|Total: " + invoice.TotalAmount.ToString("c") + "|", preview);
		}

		[Fact]
		public void My_Studio_s_receipt_lookups_offer_the_shipped_receipt_of_their_kind()
		{
			program.LogOn();
			var navigation = program.App.MainWindow.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
			navigation.DoExecute(navigation.Items.SelectMany(g => g.Items).Single(i => i.Id == "MyStudio_DetailView"));
			// My Studio opens in a window of its own, taken here as the last window shown.
			Form studio = ((WinWindow)program.App.ShowViewStrategy.Windows.Last()).Form;
			foreach(var (member, receipt) in new[] { (nameof(Location.CustomerInvoiceReceipt), "Invoice Receipt"), (nameof(Location.DepositCreditReceipt), "Deposit Credit Receipt") })
			{
				var lookup = studio.Controls.Find(member, true).OfType<ComboBox>().Single();
				// Each lookup must offer exactly one entry, the receipt of its own kind, compared
				// by display text.
				Assert.Equal(new[] { receipt }, lookup.Items.Cast<object>().Select(lookup.GetItemText));
			}
		}

		[Fact]
		public void The_deposit_receipt_previews_the_customers_balance()
		{
			program.LogOn();
			IObjectSpace os = program.App.CreateObjectSpace(typeof(DepositCredit));
			var credit = os.CreateObject<DepositCredit>();
			credit.Customer = NewCustomer(os, "Ada", "Lovelace", "1 Main St");
			// A starting balance of 100 with nothing spent gives both Amount and Balance as 100.
			credit.SetStartingBalance(100m);
			os.CommitChanges();
			Window window = program.ShowDetail(os, credit);

			string preview = PreviewWithShift(() => TheProgram.Action<SimpleAction>(window, "PrintDepositCredit").DoExecute());

			Assert.StartsWith("Preview: My Studio|Deposit Receipt|", preview);
			Assert.EndsWith("|Ada Lovelace|Amount: " + 100m.ToString("c") + "|Balance: " + 100m.ToString("c"), preview);
		}

		[Fact]
		public void Print_time_sheet_on_the_clock_in_prompt_previews_the_weeks_entries_and_total()
		{
			// The data is set up before logon, through a space taken straight from the provider.
			using(IObjectSpace os = program.App.ObjectSpaceProvider.CreateObjectSpace())
			{
				var administrator = os.FindObject<LocationEmployee>(new BinaryOperator("Employee.UserName", "Administrator"));
				administrator.UseTimeEntry = true;
				// Only the week's first day is needed; the other out value is discarded.
				administrator.Location.GetWeeklyHoursForDate(DateTime.Now, out DateTime firstDayInWeek, out DateTime _, false);
				var entry = os.CreateObject<EmployeeTimeEntry>();
				entry.Employee = administrator.Employee;
				entry.Location = administrator.Location;
				entry.ClockInDateTime = firstDayInWeek.AddHours(9);
				// 9:00 to 11:30 on the week's first day is 2.5 hours.
				entry.ClockOutDateTime = firstDayInWeek.AddHours(11.5);
				os.CommitChanges();
			}

			// The preview opens over the prompt; a second answerer takes it.
			string preview = null;
			// The answerer acts only on TimeEntryPromptForm. It clicks Print time sheet, and a
			// nested Preview takes the preview form.
			using(new Dialogs((typeof(ZalnoRo.Common.Win.Forms.TimeEntryPromptForm), prompt => preview = Preview(() => Ui.Click(prompt, "Print time sheet")))))
				program.LogOn();

			Assert.StartsWith("Preview: Time Clock|", preview);
			// The single 2.50-hour entry appears both as its own line and as the total.
			Assert.EndsWith("2.50|Total hours: 2.50", preview);
		}

		[Fact]
		public void Customer_labels_and_barcodes_preview_the_chosen_records_with_the_shipped_label_layouts()
		{
			program.LogOn();
			IObjectSpace os = program.App.CreateObjectSpace(typeof(Customer));
			Customer ann = NewCustomer(os, "Ann", "Smith", "1 Main St"), bob = NewCustomer(os, "Bob", "Jones", "2 Oak Ave");
			NewItem(os, "Ring", 25m, "RING-25");
			NewItem(os, "Stud", 9m, "STUD-9");
			os.CommitChanges();

			// The customer list is shown with both new customers, and they are what gets printed.
			var labels = TheProgram.Action<PopupWindowShowAction>(program.ShowList<Customer>(os, ann, bob), "PrintCustomerLabels");
			Window popup = labels.ShowPopupWindow();
			// Without a layout the popup's rules refuse it.
			Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => labels.DoExecute(popup));
			var labelPrinter = (CustomerLabelPrinter)popup.View.CurrentObject;
			// The layout is loaded through the popup's own space, so the popup's object refers to
			// an object that space holds.
			labelPrinter.ReportData = popup.View.ObjectSpace.GetObject(os.FindObject<ReportDataV2>(new BinaryOperator(nameof(ReportDataV2.DisplayName), "Customer Mailing Labels")));
			// Each customer prints a name line and then an address line of street, city and
			// country.
			Assert.Equal("Customer Mailing Labels: Ann Smith|1 Main St Springfield USA|Bob Jones|2 Oak Ave Springfield USA",
				Preview(() => labels.DoExecute(popup)));

			var barcodes = TheProgram.Action<PopupWindowShowAction>(program.ShowList<InventoryItem>(os), "PrintBarcodes");
			popup = barcodes.ShowPopupWindow();
			Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => barcodes.DoExecute(popup));
			var barcodePrinter = (BarcodePrinter)popup.View.CurrentObject;
			barcodePrinter.ReportData = popup.View.ObjectSpace.GetObject(os.FindObject<ReportDataV2>(new BinaryOperator(nameof(ReportDataV2.DisplayName), "Inventory Barcode Labels")));
			// One label per item, so each item appears once.
			barcodePrinter.QuantityOfEach = 1;
			Assert.Equal("Inventory Barcode Labels: Ring|" + 25m.ToString("c") + "|RING-25|Stud|" + 9m.ToString("c") + "|STUD-9",
				Preview(() => barcodes.DoExecute(popup)));
		}

		[Fact]
		public void Print_Consent_Form_and_Print_Aftercare_Form_fill_in_the_shipped_piercing_forms_up_to_the_print_dialog()
		{
			program.LogOn();
			IObjectSpace os = program.App.CreateObjectSpace(typeof(Service));
			var service = os.CreateObject<Service>();
			service.Customer = NewCustomer(os, "Ada", "Lovelace", "1 Main St");
			service.Employee = os.GetObjectByKey<Employee>(SecuritySystem.CurrentUserId);
			service.ServiceType = os.FindObject<ServiceType>(new BinaryOperator(nameof(ServiceType.Name), "Tragus"));
			service.StartOn = DateTime.Now;
			os.CommitChanges();
			Window window = program.ShowDetail(os, service);

			using(var dialogs = new Dialogs())
			{
				foreach(string id in new[] { "PrintConsentForm", "PrintAftercareForm" })
				{
					var print = TheProgram.Action<SimpleAction>(window, id);
					// Both actions must be visible and usable on a saved service that has an
					// artist, a type and a start time.
					Assert.True(print.Enabled && print.Active, id);
					print.DoExecute();
				}
				// Only the dialog texts are checked: two start with Print, one for each action.
				Assert.Equal(2, dialogs.Texts.Count(t => t.StartsWith("Print")));
			}
			// A printer named in the options that is not installed is refused by name.
			var settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default;
			string printer = settings.DefaultConsentFormAftercarePrinterName;
			// Settings.Default is shared, so the finally puts the old printer name back whatever
			// happens.
			settings.DefaultConsentFormAftercarePrinterName = "Front Desk";
			try
			{
				// The missing printer is expected to raise InvalidPrinterException with its name
				// quoted in the message.
				Assert.Contains("'Front Desk'", Assert.Throws<System.Drawing.Printing.InvalidPrinterException>(() => TheProgram.Action<SimpleAction>(window, "PrintAftercareForm").DoExecute()).Message);
			}
			finally
			{
				settings.DefaultConsentFormAftercarePrinterName = printer;
			}
		}
	}
}
