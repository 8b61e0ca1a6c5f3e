/*
 * Tests the inventory actions of the Windows Forms application: receiving items by scan, the
 * global price check, barcode label printing and scanning items onto an invoice. Each test saves
 * items with ModuleJobTests.SavedItem, sets their barcode or stock on the location context, shows
 * a view and runs an action by its id, while Dialogs drives the form the action opens. Results are
 * checked in a fresh object space, in the text the form returns, in the preview form's text or in
 * the invoice's items.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleWin
{
	[Collection("XafApplication")]
	public class InventoryTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own program, which
		/// Dispose releases.
		/// </summary>
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }

		public void Dispose() { program.Dispose(); }

		[Fact]
		public void Received_items_are_counted_by_scan_into_stock()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(InventoryItem));
			InventoryItem ring = ModuleJobTests.SavedItem(os, 25m);
			// The barcode is set on the location context, which is where the scans below match it.
			ring.LocationContext.Barcode = "RING-25";
			os.CommitChanges();
			Window window = program.Show(app.CreateListView(os, typeof(InventoryItem), true));

			using(new Dialogs((typeof(ReceiveOrderItemsForm), f =>
			{
				var form = (ReceiveOrderItemsForm)f;
				// Scanning the barcode and then the name counts the same item twice, so 2 are on
				// hand.
				form.Receive("RING-25");
				form.Receive(ring.Name);
				Ui.Click(form, "OK");
			})))
				TheProgram.Action<SimpleAction>(window, "ReceiveOrderItems").DoExecute();

			// A fresh object space reads the stock from the database rather than from the test's
			// cached object.
			Assert.Equal(2d, app.CreateObjectSpace(typeof(InventoryItem)).GetObject(ring).LocationContext.OnHand);
		}

		[Fact]
		public void Price_check_shows_the_price_and_stock_at_the_studio()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			InventoryItem ring = ModuleJobTests.SavedItem(os, 25m);
			ring.LocationContext.OnHand = 3;
			os.CommitChanges();
			// The global price check sits on the invoice list where it is nested (in the dashboard).
			Window window = program.Show(app.CreateListView("CustomerInvoice_ListView", new CollectionSource(os, typeof(CustomerInvoice)), false));

			string shown = null;
			// CheckPrice returns the text the form shows, and it is kept for the assertions below.
			using(new Dialogs((typeof(PriceCheckForm), f => shown = ((PriceCheckForm)f).CheckPrice(ring.Name))))
				TheProgram.Action<SimpleAction>(window, "PriceCheckGlobal").DoExecute();

			Assert.Contains("25.00", shown);
			Assert.Contains("On hand: 3", shown);
		}

		[Fact]
		public void Barcodes_print_as_many_labels_as_asked_for_each_item_and_none_without_a_quantity()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(InventoryItem));
			ModuleJobTests.SavedItem(os, 25m).LocationContext.Barcode = "RING-25";
			ModuleJobTests.SavedItem(os, 9m).LocationContext.Barcode = "STUD-9";
			// The third item gets no barcode and no quantity, so it prints no label.
			ModuleJobTests.SavedItem(os, 5m);
			var report = os.CreateObject<DevExpress.Persistent.BaseImpl.ReportDataV2>();
			report.DisplayName = "Barcodes";
			report.DataType = typeof(LocationInventoryItem);
			report.PredefinedReportType = typeof(ZalnoRo.ExpressApp.Module.Reports.Standard.InventoryBarcodeLabelsReport);
			os.CommitChanges();
			var print = TheProgram.Action<PopupWindowShowAction>(program.Show(app.CreateListView(os, typeof(InventoryItem), true)), "PrintBarcodes");

			Window popup = print.ShowPopupWindow();
			var printer = (BarcodePrinter)popup.View.CurrentObject;
			// The report is fetched into the popup's object space so the printer can reference it.
			printer.ReportData = popup.View.ObjectSpace.GetObject(report);
			// With no quantities set, executing throws instead of printing.
			Assert.Throws<REV23DesktopInvalidOperationException>(() => print.DoExecute(popup));

			// The first popup is not reused; a new popup is shown for the second attempt.
			popup = print.ShowPopupWindow();
			printer = (BarcodePrinter)popup.View.CurrentObject;
			printer.ReportData = popup.View.ObjectSpace.GetObject(report);
			// With SkipCount 1, the first label position stays blank before the labels print.
			printer.SkipCount = 1;
			printer.InventoryItems.Single(i => i.LocationInventoryItem.Barcode == "RING-25").Quantity = 2;
			printer.InventoryItems.Single(i => i.LocationInventoryItem.Barcode == "STUD-9").Quantity = 1;
			string preview = null;
			// The preview is caught as a plain Form, and its first control's text holds the
			// printed labels.
			using(new Dialogs((typeof(Form), f => preview = f.Text + ": " + f.Controls[0].Text)))
				print.DoExecute(popup);

			// The skipped label is blank.
			string ring = "Ring 25|" + 25m.ToString("c") + "|RING-25|";
			// Newlines become "|" so the whole sheet compares as one line: the ring label twice
			// for quantity 2, then the stud label once.
			Assert.Equal("Barcodes: " + ring + ring + "Ring 9|" + 9m.ToString("c") + "|STUD-9", preview.Replace(Environment.NewLine, "|"));
		}

		[Fact]
		public void Scanned_items_are_added_to_the_invoice_and_an_unknown_code_is_reported()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			InventoryItem ring = ModuleJobTests.SavedItem(os, 25m);
			ring.LocationContext.Barcode = "RING-25";
			InventoryItem stud = ModuleJobTests.SavedItem(os, 9m);
			var invoice = os.CreateObject<CustomerInvoice>();
			os.CommitChanges();
			// The action sits on the invoice's detail view where it is nested (in the dashboard).
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));

			string notFound = null;
			using(new Dialogs((typeof(CustomerInvoiceScanBarcodeForm), f =>
			{
				var barcode = Ui.Field<DevExpress.XtraEditors.TextEdit>(f, "textEditBarcode");
				// Each scan gets its own Dialogs, which catches a message box and reads its text
				// from a non-public field; the unknown code is the scan expected to show one.
				foreach(string code in new[] { "RING-25", "NO-SUCH-CODE", ring.Name, stud.Name })
				using(new Dialogs((typeof(Form), m => notFound = m.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(m) as string)))
				{
					barcode.Text = code;
					// OnKeyDown is protected, so it is invoked by reflection to deliver Enter as
					// the field would receive it.
					typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(barcode, new object[] { new KeyEventArgs(Keys.Enter) });
				}
				Ui.Click(f, "OK");
			})))
				TheProgram.Action<SimpleAction>(window, "ScanItems").DoExecute();

			Assert.Contains("Could not find item with UPC or Barcode of NO-SUCH-CODE", notFound);
			// The ring scanned by barcode and by name becomes one line with quantity 2, and
			// sorting by quantity fixes the order for the comparison.
			Assert.Equal(new[] { (ring.Name, 2d), (stud.Name, 1d) }, invoice.Items.Cast<CustomerInvoiceItem>().Select(i => (i.InventoryItem.Name, (double)i.Quantity)).OrderByDescending(i => i.Item2));
		}
	}
}
