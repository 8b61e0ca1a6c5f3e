/*
 * Tests the invoice actions on an invoice detail view. NewInvoice builds an unsaved invoice for a
 * new customer with one line per price given. Each test opens a popup action, fills in or picks
 * its object, accepts, and checks line subtotals and invoice totals. The actions covered are
 * linking services, adding sale and special-order lines, and a percent discount that skips or
 * overwrites lines already discounted. Refunding a line from the nested item list and backing tax
 * out of a shelf price are covered too.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleActions
{
	public class InvoiceActionsTests : ActionTestsBase
	{
		/// <summary>
		/// Each price becomes an item from ModuleJobTests.SavedItem on a line of quantity 1, so an
		/// undiscounted line's subtotal equals its price.
		/// </summary>
		CustomerInvoice NewInvoice(IObjectSpace os, params decimal[] itemPrices)
		{
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = NewCustomer(os, "Ada", "Lovelace");
			foreach(decimal price in itemPrices)
			{
				var line = os.CreateObject<CustomerInvoiceItem>();
				invoice.Items.Add(line);
				line.InventoryItem = ModuleJobTests.SavedItem(os, price);
				line.Quantity = 1;
			}
			return invoice;
		}

		[Fact]
		public void Link_services_adds_the_chosen_services_to_the_invoice()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os);
			// Two services of 120 and 80 for the invoice's customer, unsaved in the same object
			// space.
			foreach(decimal amount in new[] { 120m, 80m })
			{
				var service = os.CreateObject<Service>();
				service.Customer = invoice.Customer;
				service.ServiceType = os.GetObjects<ServiceType>().First();
				service.Amount = amount;
			}
			Window window = ShowDetail(os, invoice);
			var link = Action<PopupWindowShowAction>(window, "AddServiceToInvoice");
			Window popup = link.ShowPopupWindow();
			var list = (ListView)popup.View;
			// Selects every service the popup offers.
			list.Select(list.CollectionSource.List.Cast<object>().ToArray());
			link.DoExecute(popup);
			// 120 + 80 = 200, so both services were linked.
			Assert.Equal(200m, invoice.Services.Sum(s => s.Amount));
		}

		[Fact]
		public void Add_sale_item_and_special_order_item_put_new_lines_on_a_valid_invoice()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 10m);
			InventoryItem ring = ModuleJobTests.SavedItem(os, 25m);
			Window window = ShowDetail(os, invoice);

			var addItem = Action<PopupWindowShowAction>(window, "AddSaleItem");
			Window popup = addItem.ShowPopupWindow();
			var line = (CustomerInvoiceItem)popup.View.CurrentObject;
			line.InventoryItem = popup.View.ObjectSpace.GetObject(ring);
			line.Quantity = 2;
			addItem.DoExecute(popup);
			// The first line's 10 and the new line's 2 × 25 = 50.
			Assert.Equal(new[] { 10m, 50m }, invoice.Items.Cast<CustomerInvoiceItem>().Select(i => i.Subtotal).OrderBy(s => s));

			var addSpecial = Action<PopupWindowShowAction>(window, "AddSpecialOrderItem");
			popup = addSpecial.ShowPopupWindow();
			var special = (CustomerInvoiceSpecialOrderItem)popup.View.CurrentObject;
			special.ItemName = "Custom gold ring";
			special.ItemPrice = 120m;
			special.Quantity = 1;
			addSpecial.DoExecute(popup);
			os.CommitChanges();
			// 10 + 50 + 120 = 180, read back after saving.
			Assert.Equal(180m, App.CreateObjectSpace(typeof(CustomerInvoice)).GetObject(invoice).Subtotal);

			// An invoice without a customer gets no lines until it is fixed.
			invoice.Customer = null;
			// Validation runs when the popup opens, so neither a popup nor a line results.
			Assert.Throws<ValidationException>(() => addItem.ShowPopupWindow());
		}

		[Fact]
		public void Apply_discount_sets_a_percent_on_undiscounted_lines_unless_told_to_overwrite()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 100m, 50m);
			// The 50 line already has a $5 discount, which leaves 45.
			var discounted = (CustomerInvoiceItem)invoice.Items[1];
			discounted.CustomerDiscountType = DiscountType.Dollar;
			discounted.CustomerDiscountDollar = 5m;
			Window window = ShowDetail(os, invoice);
			var discount = Action<PopupWindowShowAction>(window, "ApplyCustomerInvoiceDiscount");

			Window popup = discount.ShowPopupWindow();
			((CustomerInvoiceDiscountBatch)popup.View.CurrentObject).CustomerDiscountPercent = 10m;
			discount.DoExecute(popup);
			// 10% applies only to the 100 line, giving 90; the 50 line keeps its $5 off at 45.
			Assert.Equal(new[] { 45m, 90m }, invoice.Items.Cast<CustomerInvoiceItem>().Select(i => i.Subtotal).OrderBy(s => s));

			popup = discount.ShowPopupWindow();
			var batch = (CustomerInvoiceDiscountBatch)popup.View.CurrentObject;
			batch.CustomerDiscountPercent = 20m;
			batch.OverwriteExistingDiscounts = true;
			discount.DoExecute(popup);
			// With overwrite, 20% replaces both discounts: 100 becomes 80 and 50 becomes 40.
			Assert.Equal(new[] { 40m, 80m }, invoice.Items.Cast<CustomerInvoiceItem>().Select(i => i.Subtotal).OrderBy(s => s));
		}

		[Fact]
		public void Refund_item_from_the_invoices_item_list_records_the_returned_quantity()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 30m, 12m);
			os.CommitChanges();
			DetailView invoiceView = App.CreateDetailView(os, invoice, true);
			Show(invoiceView);
			ListView items = invoiceView.GetItems<ListPropertyEditor>().Single(i => i.PropertyName == nameof(CustomerInvoice.Items)).ListView;
			// The refund action belongs to the nested item list, so it is looked up on that frame.
			var nested = Program.ShowNested(invoiceView.GetItems<ListPropertyEditor>().Single(i => i.PropertyName == nameof(CustomerInvoice.Items)));
			var ring = (CustomerInvoiceItem)invoice.Items.Single(i => i.ItemPrice == 30m);
			items.Select(ring);
			var refund = Action<PopupWindowShowAction>(nested, "RefundInvoiceItem");

			Window popup = refund.ShowPopupWindow();
			var returned = (InvoiceItemReturnRefundHistoryItem)popup.View.CurrentObject;
			// Accepting without a reason fails validation.
			Assert.Throws<ValidationException>(() => refund.DoExecute(popup));
			// Picks a reason that needs no reason text, so none has to be entered.
			returned.ReturnRefundReason = popup.View.ObjectSpace.GetObjects<ReturnRefundReason>().First(r => !r.RequireReasonText);
			refund.DoExecute(popup);
			os.CommitChanges();
			// The single unit was returned, leaving nothing to refund.
			Assert.Equal(0d, ring.RefundableQuantity);
			items.Select(ring);
			// With nothing left to refund, the action is disabled for that line.
			Assert.False(refund.Enabled);
		}

		[Fact]
		public void Calculate_price_for_tax_backs_the_tax_out_of_the_shelf_price()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(InventoryItem));
			var tax = os.CreateObject<Tax>();
			tax.Name = "Sales";
			tax.Rate = 8.25m;
			// Only ring carries the tax.
			InventoryItem ring = ModuleJobTests.SavedItem(os, 10m, tax);
			InventoryItem untaxed = ModuleJobTests.SavedItem(os, 10m);
			Window window = ShowDetail(os, ring.LocationContext);
			var calculate = Action<PopupWindowShowAction>(window, "SetPriceWithTax");

			Window popup = calculate.ShowPopupWindow();
			((CalculateInventoryItemSalePriceWithTax)popup.View.CurrentObject).SalePrice = 25m;
			calculate.DoExecute(popup);
			// 25 / 1.0825 = 23.0946...
			Assert.Equal(23.09m, ring.LocationContext.SalePrice);

			// With no tax to back out, the action is disabled for the untaxed item.
			Assert.False(Action<PopupWindowShowAction>(ShowDetail(os, untaxed.LocationContext), "SetPriceWithTax").Enabled);
		}
	}
}
