using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleWin
{
	[Collection("XafApplication")]
	public class InventoryTests : IDisposable
	{
		readonly WinTestApplication app = new WinTestApplication();

		public void Dispose() { app.Dispose(); }

		[Fact]
		public void Received_items_are_counted_by_scan_into_stock()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(InventoryItem));
			InventoryItem ring = ModuleJobTests.SavedItem(os, 25m);
			ring.LocationContext.Barcode = "RING-25";
			os.CommitChanges();
			Window window = app.Show(app.CreateListView(os, typeof(InventoryItem), true));

			using(new Dialogs((typeof(ReceiveOrderItemsForm), f =>
			{
				var form = (ReceiveOrderItemsForm)f;
				form.Receive("RING-25");
				form.Receive(ring.Name);
				Ui.Click(form, "OK");
			})))
				WinTestApplication.Action<SimpleAction>(window, "ReceiveOrderItems").DoExecute();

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
			Window window = app.Show(app.CreateListView("CustomerInvoice_ListView", new CollectionSource(os, typeof(CustomerInvoice)), false));

			string shown = null;
			using(new Dialogs((typeof(PriceCheckForm), f => shown = ((PriceCheckForm)f).CheckPrice(ring.Name))))
				WinTestApplication.Action<SimpleAction>(window, "PriceCheckGlobal").DoExecute();

			Assert.Contains("25.00", shown);
			Assert.Contains("On hand: 3", shown);
		}
	}
}
