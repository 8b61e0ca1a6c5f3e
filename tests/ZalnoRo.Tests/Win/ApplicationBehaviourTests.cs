/*
 * Drives real views through a TheProgram host and checks that actions' Enabled and Active states
 * follow the data and the licence. Each test creates and disposes its own host. The shared
 * collection keeps these tests from running alongside the other application tests.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.Win
{
	/// <summary>How the program's application treats its actions, as XAF does.</summary>
	[Collection("XafApplication")]
	public class ApplicationBehaviourTests
	{
		[Fact]
		public void Apply_discount_is_enabled_once_a_line_is_added_to_the_open_invoice()
		{
			using(var program = new TheProgram())
			{
				IObjectSpace stock = program.App.CreateObjectSpace(typeof(InventoryItem));
				var ring = stock.CreateObject<InventoryItem>();
				ring.Name = "Ring";
				ring.LocationContext.SalePrice = 25m;
				// The item is saved before the invoice's space is created, so the popup's space
				// can load it with GetObject.
				stock.CommitChanges();
				IObjectSpace os = program.App.CreateObjectSpace(typeof(CustomerInvoice));
				var invoice = os.CreateObject<CustomerInvoice>();
				invoice.Customer = os.CreateObject<Customer>();
				invoice.Customer.FirstName = "Ada";
				invoice.Customer.LastName = "Lovelace";
				invoice.Customer.Birthday = new DateTime(1990, 5, 17);
				Window window = program.ShowDetail(os, invoice);
				var discount = TheProgram.Action<PopupWindowShowAction>(window, "ApplyCustomerInvoiceDiscount");
				// An invoice with no lines starts with the discount action disabled.
				Assert.False(discount.Enabled);

				var addItem = TheProgram.Action<PopupWindowShowAction>(window, "AddSaleItem");
				Window popup = addItem.ShowPopupWindow();
				var line = (CustomerInvoiceItem)popup.View.CurrentObject;
				line.InventoryItem = popup.View.ObjectSpace.GetObject(ring);
				line.Quantity = 1;
				// DoExecute with the popup window accepts the new line into the invoice, as
				// pressing OK would.
				addItem.DoExecute(popup);

				Assert.True(discount.Enabled);
			}
		}

		[Fact]
		public void With_a_one_studio_licence_connect_customers_is_inactive()
		{
			using(var program = new TheProgram())
			{
				IObjectSpace os = program.App.CreateObjectSpace(typeof(Customer));
				ListView customers = program.App.CreateListView("Customer_ListView", new CollectionSource(os, typeof(Customer)), false);
				Window window = program.Show(customers);
				var connect = TheProgram.Action<PopupWindowShowAction>(window, "ImportCustomers");

				// Active, not Enabled, is checked: under a one-studio licence the action is
				// expected to be switched off entirely, not just greyed out.
				Assert.False(connect.Active);
			}
		}
	}
}
