/*
 * Drives the service actions: invoicing a service from its detail view or from the list, paying
 * out the artist's share, refunding from an invoice's nested service list, adding styles and
 * completing services. Each test seeds services through the local NewService, which always passes
 * the artist ink. It checks the result on the seeding space after CommitChanges or through a fresh
 * space. Actions that must not repeat are shown disabled once their work is done.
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

namespace ZalnoRo.Tests.ModuleActions
{
	public class ServiceActionsTests : ActionTestsBase
	{
		/// <summary>
		/// Drops the base helper's artist argument and passes Artist(os, "ink") for every service.
		/// </summary>
		static Service NewService(IObjectSpace os, Customer customer, decimal amount) { return NewService(os, customer, Artist(os, "ink"), amount); }

		[Fact]
		public void Sale_opens_one_invoice_for_a_service_from_its_detail_view_and_from_the_list()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Service));
			Service sleeve = NewService(os, NewCustomer(os, "Ada", "Lovelace"), 300m);
			Service flash = NewService(os, NewCustomer(os, "Alan", "Turing"), 80m);
			Window detail = ShowDetail(os, sleeve);

			// The invoice opens in its own object space; the service points at it only after that
			// space commits.
			Action<SimpleAction>(detail, "CreateInvoice").DoExecute();
			var invoice = (CustomerInvoice)Shown.CurrentObject;
			Assert.Equal(("Ada", 300m), (invoice.Customer.FirstName, invoice.Services.Single().Amount));
			Shown.ObjectSpace.CommitChanges();
			Assert.Equal(invoice.Oid, sleeve.Invoice.Oid);
			// A second sale reopens the same invoice.
			Action<SimpleAction>(detail, "CreateInvoice").DoExecute();
			Assert.Equal(invoice.Oid, ((CustomerInvoice)Shown.CurrentObject).Oid);

			// A fresh list with only the second service selected gives a separate invoice for that
			// service's customer.
			Window list = ShowList<Service>(App.CreateObjectSpace(typeof(Service)));
			((ListView)list.View).Select(list.View.ObjectSpace.GetObject(flash));
			Action<SimpleAction>(list, "CreateInvoiceList").DoExecute();
			Assert.Equal("Alan", ((CustomerInvoice)Shown.CurrentObject).Customer.FirstName);
			Assert.NotEqual(invoice.Oid, ((CustomerInvoice)Shown.CurrentObject).Oid);
		}

		[Fact]
		public void Payout_employee_pays_the_open_balance_once_with_a_chosen_payment_type()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Service));
			Service sleeve = NewService(os, NewCustomer(os, "Ada", "Lovelace"), 300m);
			os.CommitChanges();
			// A 300 service owes its artist 180, a 60% share, and the popup proposes all of it
			// with a memo naming the artist.
			decimal balance = sleeve.EmployeePayoutBalance;
			Assert.Equal(180m, balance);
			Window detail = ShowDetail(os, sleeve);
			var payout = Action<PopupWindowShowAction>(detail, "PayoutEmployee");

			Window popup = payout.ShowPopupWindow();
			var payment = (PayoutPayment)popup.View.CurrentObject;
			Assert.Equal(("Payout for ink Artist", balance), (payment.Memo, payment.Amount));
			// Without a payment type the payout is refused.
			Assert.Throws<ValidationException>(() => payout.DoExecute(popup));
			payment.PaymentType = popup.View.ObjectSpace.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Cash"));
			payout.DoExecute(popup);
			// After the commit the single payout holds the whole balance, leaving zero to pay.
			os.CommitChanges();
			Assert.Equal(balance, sleeve.Payouts.Single().Amount);
			Assert.Equal(0m, sleeve.EmployeePayoutBalance);
			// Nothing is left to pay out.
			Assert.False(Action<PopupWindowShowAction>(ShowDetail(os, sleeve), "PayoutEmployee").Enabled);
		}

		[Fact]
		public void Refund_service_from_the_invoices_service_list_records_the_refund_up_to_the_refundable_amount()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(CustomerInvoice));
			Customer ada = NewCustomer(os, "Ada", "Lovelace");
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = ada;
			invoice.Services.Add(NewService(os, ada, 300m));
			invoice.Services.Add(NewService(os, ada, 50m));
			os.CommitChanges();
			DetailView invoiceView = App.CreateDetailView(os, invoice, true);
			Show(invoiceView);
			// The refund action lives on the nested list's frame, so the service is selected on
			// the editor's list view and the action is taken from the frame Program.ShowNested
			// returns for that editor.
			ListView services = invoiceView.GetItems<ListPropertyEditor>().Single(i => i.PropertyName == nameof(CustomerInvoice.Services)).ListView;
			var nested = Program.ShowNested(invoiceView.GetItems<ListPropertyEditor>().Single(i => i.PropertyName == nameof(CustomerInvoice.Services)));
			Service sleeve = invoice.Services.Single(s => s.Amount == 300m);
			services.Select(sleeve);
			var refund = Action<PopupWindowShowAction>(nested, "RefundService");

			Window popup = refund.ShowPopupWindow();
			var item = (ServiceReturnRefundHistoryItem)popup.View.CurrentObject;
			// The popup proposes the full 300; 400 exceeds it and is refused, while 100 is
			// recorded and leaves 200 refundable.
			Assert.Equal(300m, item.RefundAmount);
			item.ReturnRefundReason = popup.View.ObjectSpace.GetObjects<ReturnRefundReason>().First(r => !r.RequireReasonText);
			item.RefundAmount = 400m;
			Assert.Throws<ValidationException>(() => refund.DoExecute(popup));
			item.RefundAmount = 100m;
			refund.DoExecute(popup);
			os.CommitChanges();
			Assert.Equal(100m, sleeve.ReturnRefundHistoryItems.Single().RefundAmount);
			Assert.Equal(200m, sleeve.RefundableAmount);
		}

		[Fact]
		public void Add_styles_adds_each_chosen_style_once()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Service));
			Service sleeve = NewService(os, NewCustomer(os, "Ada", "Lovelace"), 300m);
			os.CommitChanges();
			Window detail = ShowDetail(os, sleeve);
			var addStyles = Action<PopupWindowShowAction>(detail, "AddStylesToService");

			Window popup = addStyles.ShowPopupWindow();
			// The first two listed styles are added, then the first again; the committed set still
			// holds each of the two once.
			var styles = ((ListView)popup.View).CollectionSource.List.Cast<Style>().Take(2).ToArray();
			((ListView)popup.View).Select(styles);
			addStyles.DoExecute(popup);
			popup = addStyles.ShowPopupWindow();
			((ListView)popup.View).Select(((ListView)popup.View).CollectionSource.List.Cast<Style>().Take(1).ToArray());
			addStyles.DoExecute(popup);
			// The added styles are pending changes in os until the test commits.
			Assert.True(os.IsModified);
			os.CommitChanges();
			Assert.Equal(styles.Select(s => s.Oid).OrderBy(o => o), sleeve.Styles.Select(s => s.Oid).OrderBy(o => o));
		}

		[Fact]
		public void Complete_and_set_end_time_apply_to_every_selected_service_that_needs_them()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Service));
			Service sleeve = NewService(os, NewCustomer(os, "Ada", "Lovelace"), 300m);
			Service flash = NewService(os, NewCustomer(os, "Alan", "Turing"), 80m);
			os.CommitChanges();
			Window list = ShowList<Service>(os, sleeve, flash);

			// The end time is set first, then completion, on both selected services.
			Action<SimpleAction>(list, "Service.SetEndOnTime").DoExecute();
			// The program asks for each service's completion details; they are confirmed as shown.
			using(new ModuleWin.Dialogs((typeof(ZalnoRo.ExpressApp.Module.Win.Forms.ServiceCompletionForm), f => CommonWin.Ui.Click(f, "Complete Service"))))
				Action<SimpleAction>(list, "Service.SetServiceCompleted").DoExecute();
			var saved = App.CreateObjectSpace(typeof(Service));
			Assert.All(new[] { sleeve, flash }.Select(s => saved.GetObject(s)), s =>
			{
				Assert.Equal(ServiceStatus.Completed, s.Status);
				Assert.Equal(DateTime.Today, s.EndOn.Date);
			});
			// Completed services with an end time offer neither action again.
			((ListView)list.View).Select(sleeve, flash);
			Assert.False(Action<SimpleAction>(list, "Service.SetServiceCompleted").Enabled);
			Assert.False(Action<SimpleAction>(list, "Service.SetEndOnTime").Enabled);
		}
	}
}
