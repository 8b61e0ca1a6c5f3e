/*
 * Drives the Windows payment screens end to end for gift-card payments, refunds, voids, no sale,
 * the payment type lookup buttons and payouts. Each test builds objects in an object space, shows
 * them in a window, runs an action or the payment service, and answers the forms that open through
 * Dialogs, whose answers are paired with form types. It then rereads the results through a fresh
 * object space, so only committed data counts. The helpers Pay, PaidInvoice, Refund, Void and
 * Payout hold the run-and-wait steps the tests share. The gateway server's Transactions and
 * Terminals record what reached it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraEditors;
using RENSATIX.CardConnect;
using Stubs.CardConnect;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Win.Services;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Gift-card payments, refunds, voids, no sale and payouts through the payment actions and
	/// PaymentServiceWin, with the card terminal and gateway stand-in on 127.0.0.1.
	/// </summary>
	[Collection("XafApplication")]
	public class PaymentActionTests : CardTerminalTests
	{
		/// <summary>Runs Take Payment on the invoice's window, paying by the method, until the invoice has a payment or a message shows.</summary>
		Dialogs Pay(Window window, CustomerInvoice invoice, string method, params (Type, Action<Form>)[] more)
		{
			// The two default answers come first, choosing the method and clicking Swipe on the
			// terminal read form, and the extras from more follow; a path that never opens a form
			// simply leaves its answer unused, as cash does with the read form.
			var dialogs = new Dialogs(new[] { (typeof(NewPaymentForm), (Action<Form>)(f => Choose(f, method))), (typeof(P2PEDeviceReadCardMethodForm), f => Ui.Click(f, "Swipe")) }.Concat(more).ToArray());
			// The count is taken before the action so the wait below ends only on a message from
			// this run; messages left by earlier steps in the same test would otherwise end it at
			// once.
			int messages = app.ShowViewStrategy.Messages.Count;
			// The payment finishes after this call returns, while the dialogs answer the forms,
			// which is why the wait follows.
			TheProgram.Action<SimpleAction>(window, "P2PEReadCard").DoExecute();
			// Either outcome ends the wait, a payment or a new message, so refused payments return
			// here too and the caller checks which one happened; on a timeout the failure lists
			// the dialog texts seen.
			Assert.True(dialogs.WaitFor(() => invoice.Payments.Count > 0 || app.ShowViewStrategy.Messages.Count > messages), string.Join("; ", dialogs.Texts));
			// The dialogs are returned undisposed so a caller can read their texts; every caller
			// disposes them, either with using or by calling Dispose directly.
			return dialogs;
		}

		/// <summary>The invoice in its window, paid once by the method.</summary>
		(Window, CustomerInvoice) PaidInvoice(IObjectSpace os, decimal price, string method, bool tip = false)
		{
			CustomerInvoice invoice = NewInvoice(os, price, tip);
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			// The dialogs are disposed at once because nothing after the payment needs them.
			Pay(window, invoice, method).Dispose();
			// A refused or doubled payment fails here rather than in the later refund or void
			// step, where the cause would be harder to see.
			Assert.Single(invoice.Payments);
			return (window, invoice);
		}

		/// <summary>The answers that type the gift card number in.</summary>
		static (Type, Action<Form>)[] Typed(string number) => new (Type, Action<Form>)[]
		{
			(typeof(GiftCardReadCardMethodForm), f => Ui.Click(f, "Enter card number")),
			(typeof(XtraForm), f => { f.Controls.OfType<TextBox>().Single().Text = number; Ui.Click(f, "OK"); })
		};

		/// <summary>
		/// The card is created active but not committed; each caller commits it before the payment
		/// flow runs. With no history items its AvailableBalance equals the starting balance, as
		/// the refusal test expects.
		/// </summary>
		static GiftCard NewGiftCard(IObjectSpace os, string number, decimal balance)
		{
			var card = os.CreateObject<GiftCard>();
			card.GiftCardNumber = number;
			card.StartingBalance = balance;
			card.IsActive = true;
			return card;
		}

		/// <summary>
		/// Three attempts run on one invoice of 50: a cancelled number entry, an unknown typed
		/// number and a swipe. Only the swipe pays, and only up to the card's 30.
		/// </summary>
		[Fact]
		public void Gift_card_payment_takes_what_the_swiped_card_holds_after_an_unknown_number()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 50m);
			GiftCard card = NewGiftCard(os, "6023456789012345", 30m);
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));

			// Cancelling the number entry backs out without a word.
			using(new Dialogs((typeof(NewPaymentForm), f => Choose(f, "Gift card")), (typeof(GiftCardReadCardMethodForm), f => Ui.Click(f, "Enter card number")), (typeof(XtraForm), f => Ui.Click(f, "Cancel"))))
				TheProgram.Action<SimpleAction>(window, "P2PEReadCard").DoExecute();
			// The list is still empty, so cancelling the entry showed no message at all.
			Assert.Empty(app.ShowViewStrategy.Messages);
			// The empty using body only disposes the dialogs, because Pay has already waited for
			// the message.
			using(Pay(window, invoice, "Gift card", Typed("7000999999999999"))) { }
			Assert.Empty(invoice.Payments);
			Assert.Equal("Gift card 7000999999999999 could not be found.", app.ShowViewStrategy.Messages.Last().Message);

			(Type, Action<Form>) swipe = (typeof(ZalnoRo.Common.Win.Forms.Invoices.MagstripePaymentCardSwipeForm), f => Ui.Type(f, ZalnoRo.Common.Win.Constants.GIFTCARD_MAGSTRIPE_DEMO + "\r"));
			// The read-method form is answered with Swipe, and the magstripe form then gets the
			// demo track typed in, ended by a carriage return; the Oid check below needs the swipe
			// to resolve to the card created above.
			using(var dialogs = Pay(window, invoice, "Gift card", (typeof(GiftCardReadCardMethodForm), f => Ui.Click(f, "Swipe")), swipe))
				Assert.True(invoice.Payments.Count == 1, string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));

			// A fresh object space reads only what was committed, so these checks prove the
			// payment was saved and not just held in os.
			IObjectSpace saved = app.CreateObjectSpace(typeof(CustomerInvoice));
			var payment = saved.GetObject(invoice).Payments.Single();
			// The payment is lowered to the card's balance; the rest stays due.
			Assert.Equal(new[] { 30m, 20m, 0m }, new[] { payment.Amount ?? 0m, saved.GetObject(invoice).Balance, saved.GetObject(card).AvailableBalance });
			Assert.Equal(PaymentTypeBehaviorType.GiftCard, payment.PaymentType.BehaviorType);
			Assert.Equal(card.Oid, payment.GiftCardPaymentDetail.GiftCard.Oid);
		}

		/// <summary>
		/// Each case starts from the same active card holding 30 and an invoice of 50. The card
		/// parameter either names a state to give the card or is itself the number to type.
		/// </summary>
		[Theory]
		[InlineData("inactive", "Gift card 7000111122223333 has not been activated.")]
		[InlineData("expired", "Gift card 7000111122223333 expired on ")]
		[InlineData("spent", "Gift card 7000111122223333 has no available balance.")]
		[InlineData("4111111111111111", "Swiping credit cards with this device is no longer supported.")]
		[InlineData("70OO", "70OO does not appear to be a valid payment card.")]
		public void Gift_card_that_cannot_pay_is_refused(string card, string message)
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 50m);
			GiftCard giftCard = NewGiftCard(os, "7000111122223333", 30m);
			// Only the "inactive" case turns the card off; all other cases keep it active.
			giftCard.IsActive = card != "inactive";
			// Yesterday's date makes the card expired as of today.
			if(card == "expired") giftCard.ExpirationDate = DateTime.Today.AddDays(-1);
			if(card == "spent")
			{
				// A FundsRemoved item of 30 takes the whole starting balance, leaving an
				// AvailableBalance of 0.
				var spent = os.CreateObject<GiftCardHistoryItem>();
				spent.GiftCard = giftCard;
				spent.HistoryItemType = GiftCardHistoryItemType.FundsRemoved;
				spent.AdjustmentAmount = 30m;
			}
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			// A parameter longer than 8 characters or starting with "7" is typed as it is, so both
			// "4111111111111111" (16 characters) and "70OO" go in directly; "inactive", "expired"
			// and "spent" fall back to the card's own number.
			string number = card.Length > 8 || card.StartsWith("7") ? card : giftCard.GiftCardNumber;

			using(Pay(window, invoice, "Gift card", Typed(number))) { }

			Assert.Empty(invoice.Payments);
			// StartsWith is used because the expired message goes on with the date, whose format
			// depends on the culture.
			Assert.StartsWith(message, app.ShowViewStrategy.Messages.Last().Message);
			// The refused attempt leaves the card balance untouched, 30 in every case except
			// "spent", which was already 0.
			Assert.Equal(card == "spent" ? 0m : 30m, app.CreateObjectSpace(typeof(GiftCard)).GetObject(giftCard).AvailableBalance);
		}

		/// <summary>Refunds the invoice payment through the payment service of the invoice's window and saves.</summary>
		RefundPaymentResult Refund(Window window, Payment payment, decimal amount, params (Type, Action<Form>)[] answers)
		{
			// The service is built on the window's object space and view, so the refund objects it
			// creates land in the space that the commit below saves.
			var service = new PaymentServiceWin(app, window.View.ObjectSpace, window.View, (Control)window.View.Control);
			RefundPaymentResult result = null;
			using(var dialogs = new Dialogs(answers))
			{
				// The casts require an InvoicePayment whose Invoice is a CustomerInvoice; any
				// other payment throws InvalidCastException here. The refund runs as a task while
				// the dialogs answer any form it opens.
				var refund = service.Refund(payment, amount, ((CustomerInvoice)((InvoicePayment)payment).Invoice).Customer, false);
				Assert.True(dialogs.WaitFor(() => refund.IsCompleted), string.Join("; ", dialogs.Texts));
				// Result is read only after IsCompleted is true, so it returns without waiting.
				result = refund.Result;
			}
			// The commit runs after the dialogs close and even when the refund failed, so the
			// failure tests can check that nothing was recorded. Without it the fresh-object-space
			// checks would not see the refund.
			window.View.ObjectSpace.CommitChanges();
			return result;
		}

		[Fact]
		public void Refunding_a_card_payment_refunds_the_transaction_at_the_gateway()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			(Window window, CustomerInvoice invoice) = PaidInvoice(os, 50m, "Credit card");
			Payment payment = invoice.Payments.Single();
			// The original RetRef is kept so the server's transaction can be looked up and
			// compared with the refund's own reference.
			string retRef = payment.CardConnectPaymentDetail.RetRef;

			RefundPaymentResult result = Refund(window, payment, 20m);

			Assert.True(result.Success, result.SuccessReason);
			// \D* accepts any currency symbol before the amount, and the card shows only its last
			// four digits.
			Assert.Matches(@"^Refunded \D*20\.00 back to card xxxx1111$", result.RefundSummary);
			Assert.Equal(20m, server.Transactions[retRef].Refunded);
			IObjectSpace saved = app.CreateObjectSpace(typeof(CustomerInvoice));
			// The refund is the payment running in the Outbound direction; the original stays on
			// the invoice beside it.
			var refund = saved.GetObject(invoice).Payments.Single(p => p.PaymentDirectionType == PaymentDirectionType.Outbound);
			Assert.Equal(20m, refund.Amount);
			Assert.NotEqual(retRef, refund.CardConnectPaymentDetail.RetRef);
			// Of the 50 paid, 20 has been refunded, so 50 - 20 = 30 can still be refunded.
			Assert.Equal(new[] { 20m, 30m }, new[] { saved.GetObject(payment).RefundedAmount, saved.GetObject(payment).RefundableAmount });
		}

		[Fact]
		public void A_card_refund_the_gateway_fails_reports_the_failure_and_records_no_refund()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			(Window window, CustomerInvoice invoice) = PaidInvoice(os, 50m, "Credit card");
			Payment payment = invoice.Payments.Single();
			// The gateway answers the refund with an error status.
			CardConnectManager.CardPointeBaseAddress = server.BaseAddress + "/offline";

			RefundPaymentResult result = Refund(window, payment, 20m);

			Assert.False(result.Success);
			// With no history item and a single payment on the invoice, the failed refund left no
			// record.
			Assert.Null(result.HistoryItem);
			IObjectSpace saved = app.CreateObjectSpace(typeof(CustomerInvoice));
			Assert.Single(saved.GetObject(invoice).Payments);
			// Nothing was refunded, so the whole 50 stays refundable.
			Assert.Equal(new[] { 0m, 50m }, new[] { saved.GetObject(payment).RefundedAmount, saved.GetObject(payment).RefundableAmount });
		}

		/// <summary>
		/// The first refund of 30 leaves 20 on the cash payment of 50. A second request for 80 is
		/// cut down to that 20, and the memo records both the part and the amount asked for.
		/// </summary>
		[Fact]
		public void Refunding_more_than_a_cash_payment_holds_refunds_what_is_left_in_cash()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			(Window window, CustomerInvoice invoice) = PaidInvoice(os, 50m, "Cash");
			Payment payment = invoice.Payments.Single();
			Refund(window, payment, 30m);

			RefundPaymentResult result = Refund(window, payment, 80m);

			Assert.Matches(@"^Refunded \D*20\.00 cash\.$", result.RefundSummary);
			Assert.Equal(20m, result.RefundedAmount);
			IObjectSpace saved = app.CreateObjectSpace(typeof(CustomerInvoice));
			// Ordering by amount puts the 20 refund first, which is the partial one checked
			// through refunds[0] below.
			var refunds = saved.GetObject(invoice).Payments.Where(p => p.PaymentDirectionType == PaymentDirectionType.Outbound).OrderBy(p => p.Amount).ToList();
			Assert.Equal(new[] { 20m, 30m }, refunds.Select(p => p.Amount ?? 0m));
			Assert.All(refunds, p => Assert.Equal(PaymentTypeBehaviorType.Cash, p.PaymentType.BehaviorType));
			Assert.Matches(@"^Partial refund of \D*20\.00/\D*80\.00 Cash on ", refunds[0].Memo);
			// After 50 - 30 - 20, nothing is left to refund.
			Assert.Equal(0m, saved.GetObject(payment).RefundableAmount);
		}

		[Fact]
		public void Refunding_a_payment_whose_type_refunds_as_credit_gives_the_customer_store_credit()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			var barter = os.CreateObject<PaymentType>();
			barter.Name = "Barter";
			barter.AcceptedAsPayment = true;
			// Credit as the refund type is what routes the refund below to store credit instead of
			// an outbound payment.
			barter.PaymentTypeRefundType = PaymentTypeRefundType.Credit;
			CustomerInvoice invoice = NewInvoice(os, 50m);
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			(Type, Action<Form>) other = (typeof(NewPaymentForm), f =>
			{
				var types = Ui.Field<ComboBoxEdit>(f, "comboBoxEditOtherType");
				// The method radio buttons sit inside FlowLayoutPanels on the form, so they are
				// searched there and not among the form's own controls.
				f.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<RadioButton>()).First(r => r.Text == "Other").Checked = true;
				// FindIndex looks up the item by its text; it returns -1 if "Barter" is not
				// listed.
				types.SelectedIndex = types.Properties.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Barter");
				Ui.Click(f, "OK");
			});
			using(var dialogs = new Dialogs(other))
			{
				TheProgram.Action<SimpleAction>(window, "P2PEReadCard").DoExecute();
				Assert.True(dialogs.WaitFor(() => invoice.Payments.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
			}

			RefundPaymentResult result = Refund(window, invoice.Payments.Single(), 50m);

			// No refund payment is made; a DepositCredit of type Credit is created for the
			// invoice's customer instead.
			Assert.Null(result.RefundPayment);
			Assert.Matches(@"^Created in-store credit of \D*50\.00 as a refund for Barter\.$", result.RefundSummary);
			// The credit is visible here because Refund committed the window's object space.
			IObjectSpace saved = app.CreateObjectSpace(typeof(DepositCredit));
			var credit = saved.GetObjects<DepositCredit>().Single();
			Assert.Equal(DepositCreditType.Credit, credit.DepositCreditType);
			Assert.Equal("Lovelace", credit.Customer.LastName);
			Assert.Equal(50m, credit.AvailableBalance);
		}

		[Fact]
		public void Refund_of_a_gift_card_payment_puts_the_amount_back_on_the_card()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			GiftCard card = NewGiftCard(os, "7000111122223333", 80m);
			// The card is committed before the invoice is shown so that the typed number can be
			// found during payment.
			os.CommitChanges();
			CustomerInvoice invoice = NewInvoice(os, 50m);
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			using(Pay(window, invoice, "Gift card", Typed(card.GiftCardNumber))) { }
			// Card 80 paying invoice 50 leaves 30 on the card.
			Assert.Equal(30m, app.CreateObjectSpace(typeof(GiftCard)).GetObject(card).AvailableBalance);

			// Refunding 20 back to the card raises its balance from 30 to 50.
			RefundPaymentResult result = Refund(window, invoice.Payments.Single(), 20m);

			Assert.Matches(@"^Refunded \D*20\.00 to gift card 7000111122223333\.$", result.RefundSummary);
			Assert.Equal(50m, app.CreateObjectSpace(typeof(GiftCard)).GetObject(card).AvailableBalance);
			Assert.Equal(PaymentTypeBehaviorType.GiftCard, result.RefundPayment.PaymentType.BehaviorType);
		}

		[Fact]
		public void Refund_that_the_gateway_declines_records_no_refund()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			(Window window, CustomerInvoice invoice) = PaidInvoice(os, 50m, "Credit card");
			Payment payment = invoice.Payments.Single();
			// Marking the server's transaction voided makes the gateway decline any refund against
			// it.
			server.Transactions[payment.CardConnectPaymentDetail.RetRef].Voided = true;

			RefundPaymentResult result = Refund(window, payment, 20m);

			Assert.False(result.Success);
			// StartsWith is used because the decline reason may go on after this text.
			Assert.StartsWith("Declined: Refund amount exceeds what is left", result.SuccessReason);
			IObjectSpace saved = app.CreateObjectSpace(typeof(CustomerInvoice));
			Assert.Single(saved.GetObject(invoice).Payments);
			// The whole 50 stays refundable and no outbound payment was saved.
			Assert.Equal(50m, saved.GetObject(payment).RefundableAmount);
		}

		[Fact]
		public void Refund_of_a_card_payment_from_the_previous_version_reads_the_card_on_the_terminal()
		{
			// The payment has only a CreditCardPaymentDetail and no gateway reference, so the
			// refund must read a card on the terminal, which is why the Swipe answer is passed in.
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 50m);
			var payment = os.CreateObject<InvoicePayment>();
			payment.Amount = 50m;
			payment.PaymentType = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Visa"));
			payment.CreditCardPaymentDetail = os.CreateObject<CreditCardPaymentDetail>();
			invoice.Payments.Add(payment);
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));

			RefundPaymentResult result = Refund(window, payment, 30m, (typeof(P2PEDeviceReadCardMethodForm), f => Ui.Click(f, "Swipe")));

			Assert.True(result.Success, result.SuccessReason);
			Assert.Matches(@"^Refunded \D*30\.00 back to card xxxx1111$", result.RefundSummary);
			// The refund is a new transaction on the server with a negative amount of 30, not a
			// refund against an earlier reference.
			Assert.Equal(-30m, server.Transactions[result.RefundPayment.CardConnectPaymentDetail.RetRef].Amount);
			Assert.Equal(30m, result.RefundPayment.Amount);
			Assert.Equal("Visa", result.RefundPayment.PaymentType.Name);
		}

		/// <summary>Runs Void on the payment in its own detail view until it is voided or a message shows; the payment of that view.</summary>
		Payment Void(Payment payment)
		{
			// The payment is loaded into its own object space, so the view commits only the void
			// and not the caller's other changes.
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			payment = os.GetObject(payment);
			Window window = program.Show(app.CreateDetailView(os, payment, true));
			int messages = app.ShowViewStrategy.Messages.Count;
			using(var dialogs = new Dialogs())
			{
				TheProgram.Action<SimpleAction>(window, "Void").DoExecute();
				// Because && binds tighter than ||, the wait ends when the payment is voided and
				// saved, or when a new message shows; the 20000 timeout is not asserted, so
				// callers check IsVoided themselves.
				dialogs.WaitFor(() => payment.IsVoided && !os.IsModified || app.ShowViewStrategy.Messages.Count > messages, 20000);
			}
			// This returns the payment's copy in the void view's object space, not the object the
			// caller passed in.
			return payment;
		}

		[Fact]
		public void Void_of_a_card_payment_voids_it_at_the_gateway_and_puts_the_balance_back()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			(_, CustomerInvoice invoice) = PaidInvoice(os, 50m, "Credit card");
			string retRef = invoice.Payments.Single().CardConnectPaymentDetail.RetRef;

			Payment payment = Void(invoice.Payments.Single());

			Assert.True(payment.IsVoided, string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message)));
			Assert.True(server.Transactions[retRef].Voided);
			IObjectSpace saved = app.CreateObjectSpace(typeof(CustomerInvoice));
			Assert.True(saved.GetObject(payment).IsVoided);
			// Voiding the 50 payment puts the whole 50 back on the invoice balance.
			Assert.Equal(50m, saved.GetObject(invoice).Balance);
		}

		[Fact]
		public void Void_of_a_cash_payment_needs_no_gateway_and_void_of_an_unknown_transaction_is_refused()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			(_, CustomerInvoice invoice) = PaidInvoice(os, 50m, "Cash");
			Assert.True(Void(invoice.Payments.Single()).IsVoided);
			// The server holds no transactions, so the cash void never reached the gateway.
			Assert.Empty(server.Transactions);

			var unknown = os.CreateObject<InvoicePayment>();
			unknown.Amount = 20m;
			unknown.PaymentType = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Visa"));
			unknown.CardConnectPaymentDetail = os.CreateObject<CardConnectPaymentDetail>();
			unknown.CardConnectPaymentDetail.MerchID = Merchant;
			// This reference is given to no server transaction, so the gateway's void of it fails.
			unknown.CardConnectPaymentDetail.RetRef = "100000000999";
			invoice.Payments.Add(unknown);
			os.CommitChanges();

			Assert.False(Void(unknown).IsVoided);
			// Last with the "Void" caption picks the void's own message from the messages the
			// earlier steps left.
			Assert.Equal("Txn not found", app.ShowViewStrategy.Messages.Last(m => m.Win.Caption == "Void").Message);
			Assert.False(app.CreateObjectSpace(typeof(Payment)).GetObject(unknown).IsVoided);
		}

		[Fact]
		public void No_sale_records_an_empty_cash_payment_and_opens_the_drawer()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			// No Sale is run from the payments list view, with no invoice involved.
			Window list = program.Show(app.CreateListView(os, typeof(Payment), true));

			Assert.Equal(1, DrawerKicks(() => TheProgram.Action<SimpleAction>(list, "NoSale").DoExecute()));

			// Single holds because the store had no payments before this test.
			Payment noSale = app.CreateObjectSpace(typeof(Payment)).GetObjects<Payment>().Single();
			Assert.Equal((PaymentDirectionType.NoSale, 0m, PaymentTypeBehaviorType.Cash, "No Sale"), (noSale.PaymentDirectionType, noSale.Amount ?? 0m, noSale.PaymentType.BehaviorType, noSale.Memo));
		}

		[Fact]
		public void Print_credit_card_receipt_is_offered_only_on_a_card_payment_of_the_previous_version()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			// The two payments differ only in their detail: CreditCardPaymentDetail on the first,
			// CardConnectPaymentDetail on the second.
			Payment[] payments = new[] { "previous", "current" }.Select(version =>
			{
				var payment = os.CreateObject<Payment>();
				payment.Amount = 50m;
				payment.PaymentType = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Visa"));
				if(version == "previous") payment.CreditCardPaymentDetail = os.CreateObject<CreditCardPaymentDetail>();
				else payment.CardConnectPaymentDetail = os.CreateObject<CardConnectPaymentDetail>();
				return payment;
			}).ToArray();
			os.CommitChanges();

			// Each payment gets its own detail view from the same object space, and the action is
			// read from each view.
			var print = payments.Select(p => TheProgram.Action<SimpleAction>(program.Show(app.CreateDetailView(os, p, true)), "PrintCreditCardReceipt")).ToArray();
			// The action is enabled only for the payment with the CreditCardPaymentDetail.
			Assert.Equal(new[] { true, false }, print.Select(a => (bool)a.Enabled));
		}

		[Fact]
		public void Swipe_Gift_Card_on_the_payment_type_lookup_pays_the_payment_from_the_card_when_the_card_holds_the_amount()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			GiftCard card = NewGiftCard(os, "6023456789012345", 30m);
			os.CommitChanges();
			var payment = os.CreateObject<Payment>();
			payment.Amount = 40m;
			Window window = program.Show(app.CreateDetailView(os, payment, true));
			var lookup = window.View.GetItems<DevExpress.ExpressApp.Win.Editors.LookupPropertyEditor>().Single(e => e.PropertyName == nameof(Payment.PaymentType));
			// The button order matters: index 0 is used below for the gift card swipe, and index 1
			// is the terminal button returned by PaymentWithTerminalButton.
			Assert.Equal(new[] { "Swipe Gift Card", "P2PE" }, lookup.Control.Properties.Buttons.Take(2).Select(b => b.ToolTip));
			(Type, Action<Form>)[] swipe = { (typeof(GiftCardReadCardMethodForm), f => Ui.Click(f, "Swipe")), (typeof(ZalnoRo.Common.Win.Forms.Invoices.MagstripePaymentCardSwipeForm), f => Ui.Type(f, ZalnoRo.Common.Win.Constants.GIFTCARD_MAGSTRIPE_DEMO + "\r")) };

			// Here the amount is not lowered to what the card holds.
			using(new Dialogs(swipe))
				lookup.Control.PerformClick(lookup.Control.Properties.Buttons[0]);
			// The amount of 40 is over the card's 30, so the swipe is refused in full. {0:c} and
			// {1:c} format as currency in the current culture, as the message does.
			Assert.Equal(string.Format("Transaction Failed: Gift card 6023456789012345 does not have an available balance of {0:c}. Balance remaining is {1:c}.", 40m, 30m), app.ShowViewStrategy.Messages.Select(m => m.Win.Caption + ": " + m.Message).Single());
			// The refused payment is still new and unsaved.
			Assert.True(os.IsNewObject(payment));

			// At 25, the amount fits within the card's 30.
			payment.Amount = 25m;
			using(new Dialogs(swipe))
				lookup.Control.PerformClick(lookup.Control.Properties.Buttons[0]);

			IObjectSpace saved = app.CreateObjectSpace(typeof(Payment));
			Payment paid = saved.GetObject(payment);
			Assert.Equal(PaymentTypeBehaviorType.GiftCard, paid.PaymentType.BehaviorType);
			Assert.Equal(card.Oid, paid.GiftCardPaymentDetail.GiftCard.Oid);
			// The card pays 25 of its 30, leaving 30 - 25 = 5.
			Assert.Equal(new[] { 25m, 5m }, new[] { paid.Amount ?? 0m, saved.GetObject(card).AvailableBalance });
		}

		/// <summary>A new payment of the amount in its detail view; the P2PE button of its payment type lookup.</summary>
		(Payment, Action) PaymentWithTerminalButton(IObjectSpace os, decimal amount)
		{
			var payment = os.CreateObject<Payment>();
			payment.Amount = amount;
			Window window = program.Show(app.CreateDetailView(os, payment, true));
			var lookup = window.View.GetItems<DevExpress.ExpressApp.Win.Editors.LookupPropertyEditor>().Single(e => e.PropertyName == nameof(Payment.PaymentType));
			// The returned action clicks button index 1 of the payment type lookup, so a test can
			// press it more than once.
			return (payment, () => lookup.Control.PerformClick(lookup.Control.Properties.Buttons[1]));
		}

		[Fact]
		public void P2PE_on_the_payment_type_lookup_charges_the_card_on_the_terminal_and_saves_the_payment()
		{
			// The terminal is set to read this card number, so the payment type checked below
			// comes from the card read.
			server.Terminals[Hsn].CardNumber = "5555555555554444";
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			// The device is saved for this merchant and terminal before the payment, so the button
			// uses it instead of asking for a merchant.
			var device = os.CreateObject<P2PEDevice>();
			device.Name = "Front desk";
			device.MerchantID = Merchant;
			device.HSN = Hsn;
			os.CommitChanges();
			(Payment payment, Action p2pe) = PaymentWithTerminalButton(os, 40m);

			using(var dialogs = new Dialogs((typeof(P2PEDeviceReadCardMethodForm), f => Ui.Click(f, "Swipe"))))
			{
				p2pe();
				// The wait ends once the payment is saved, which shows the charge was accepted.
				Assert.True(dialogs.WaitFor(() => !os.IsNewObject(payment)), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
			}

			var transaction = server.Transactions.Values.Single();
			Payment paid = app.CreateObjectSpace(typeof(Payment)).GetObject(payment);
			// No tip is asked for here; the type follows the card read.
			Assert.Equal(new object[] { 40m, 0m, "MasterCard", transaction.RetRef, Hsn }, new object[] { paid.Amount ?? 0m, paid.Tip, paid.PaymentType.Name, paid.CardConnectPaymentDetail.RetRef, paid.CardConnectPaymentDetail.HSN });
			Assert.Equal(40m, transaction.Amount);
		}

		[Fact]
		public void P2PE_refuses_a_zero_amount_and_without_a_terminal_at_the_studio_imports_the_merchants_first()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			(Payment payment, Action p2pe) = PaymentWithTerminalButton(os, 0m);
			using(var dialogs = new Dialogs())
				Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => { p2pe(); dialogs.WaitFor(() => false, 500); });

			payment.Amount = 40m;
			// Declining the merchant form leaves a hint; giving the merchant imports its terminal,
			// and the payment waits for the terminal to be picked.
			(Type, Action<Form>) merchant = (typeof(CardConnectListTerminalsForm), f => { Ui.Field<TextEdit>(f, "textEditMerchantId").Text = Merchant; Ui.Click(f, "OK"); });
			// The first run cancels the merchant form and the second gives the merchant. The same
			// p2pe action and payment serve both runs.
			foreach(var answer in new[] { (typeof(CardConnectListTerminalsForm), (Action<Form>)(f => Ui.Click(f, "Cancel"))), merchant })
				using(var dialogs = new Dialogs(answer))
				{
					int messages = app.ShowViewStrategy.Messages.Count;
					p2pe();
					// The run that gives the merchant also waits for a second dialog text before
					// it ends, so the import has finished before the checks.
					Assert.True(dialogs.WaitFor(() => app.ShowViewStrategy.Messages.Count > messages && dialogs.Texts.Count == (answer == merchant ? 2 : 1)), string.Join("; ", dialogs.Texts));
				}

			// The captions come in run order: the hint from the cancel, then the import's message.
			Assert.Equal(new[] { "Payments without Fiserv", "CardConnect" }, app.ShowViewStrategy.Messages.Select(m => m.Win.Caption));
			Assert.Equal("You are now ready to use 1 P2PE device(s).", app.ShowViewStrategy.Messages.Last().Message);
			Assert.Equal(Hsn, app.CreateObjectSpace(typeof(P2PEDevice)).GetObjects<P2PEDevice>().Single().HSN);
			// The payment is still unsaved, and no transaction reached the server.
			Assert.True(os.IsNewObject(payment));
			Assert.Empty(server.Transactions);
		}

		[Fact]
		public void Payout_without_an_employee_is_refused_by_the_payout_rules_and_its_popup_stays_open()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			Window list = program.Show(app.CreateListView(os, typeof(Payment), true));
			foreach(string action in new[] { "CashPayout", "TipPayout" })
			{
				var payout = TheProgram.Action<PopupWindowShowAction>(list, action);
				Window popup = payout.ShowPopupWindow();
				// Validation throws from DoExecute, so the popup is never accepted and stays open.
				var refused = Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => payout.DoExecute(popup));
				Assert.Contains("\"Employee\" must not be empty.", refused.Message);
				Assert.False(popup.IsClosed);
			}
			// Neither payout action saved a payout.
			Assert.Empty(app.CreateObjectSpace(typeof(Payment)).GetObjects<PayoutPayment>());
		}

		/// <summary>Opens the payout action's popup from the payments list, picks the employee and accepts it; the payout saved.</summary>
		PayoutPayment Payout(string action, Employee employee)
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Payment));
			Window list = program.Show(app.CreateListView(os, typeof(Payment), true));
			var payout = TheProgram.Action<PopupWindowShowAction>(list, action);
			Window popup = payout.ShowPopupWindow();
			((dynamic)popup.View.CurrentObject).Employee = popup.View.ObjectSpace.GetObject(employee);
			payout.DoExecute(popup);
			// Single assumes this is the test's only payout in the store.
			return app.CreateObjectSpace(typeof(Payment)).GetObjects<PayoutPayment>().Single();
		}

		[Fact]
		public void Tip_payout_pays_the_employee_the_tip_taken_on_the_terminal()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			(_, CustomerInvoice invoice) = PaidInvoice(os, 50m, "Credit card", tip: true);
			PaymentTip tip = invoice.Payments.Single().Tips.Single();
			// The tip taken on the terminal for the 50 invoice is 9.
			Assert.Equal(9m, tip.Amount);

			PayoutPayment payout = Payout("TipPayout", tip.Employee);

			Assert.Equal(9m, payout.Amount);
			Assert.Equal(tip.Employee.FullName + " payout through " + DateTime.Now.ToShortDateString(), payout.Memo);
			Assert.Equal(PaymentTypeBehaviorType.Cash, payout.PaymentType.BehaviorType);
			// After paying out the 9 tip, its balance left for the employee is 0.
			Assert.Equal(0m, app.CreateObjectSpace(typeof(PaymentTip)).GetObject(tip).EmployeePayoutBalance);
		}

		[Fact]
		public void Cash_payout_pays_the_artist_for_cash_paid_services_and_cash_tips_and_opens_the_drawer()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			var employee = os.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), "Administrator"));
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = os.CreateObject<Customer>();
			invoice.Customer.FirstName = "Ada";
			invoice.Customer.LastName = "Lovelace";
			invoice.Customer.Birthday = new DateTime(1990, 5, 17);
			// A tattoo of 100, 40% of it to the studio and the rest to the artist.
			var service = os.CreateObject<Service>();
			service.Customer = invoice.Customer;
			service.ServiceType = os.GetObjects<ServiceType>().First();
			service.Employee = employee;
			service.StartOn = DateTime.Today.AddHours(12);
			service.LocationCommissionType = CommissionType.Percent;
			service.LocationCommissionPercent = 40m;
			service.EmployeeCommissionType = CommissionType.Remainder;
			service.Amount = 100m;
			invoice.Services.Add(service);
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			// Paying the invoice in cash makes the service's 60 part of the cash payout.
			Pay(window, invoice, "Cash").Dispose();
			// Two payments not linked to the invoice each carry a tip for the same employee: 5 on
			// cash and 7 on Visa.
			foreach((string type, decimal tip) in new[] { ("Cash", 5m), ("Visa", 7m) })
			{
				var payment = os.CreateObject<Payment>();
				payment.PaymentType = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), type));
				payment.Amount = 40m;
				payment.Tip = tip;
				var paymentTip = os.CreateObject<PaymentTip>();
				paymentTip.Employee = employee;
				paymentTip.Amount = tip;
				payment.Tips.Add(paymentTip);
			}
			os.CommitChanges();

			PayoutPayment payout = null;
			Assert.Equal(1, DrawerKicks(() => payout = Payout("CashPayout", employee)));

			// The payout is 60 from the service plus the 5 cash tip; the 7 Visa tip is not
			// included, giving 60 + 5 = 65.
			Assert.Equal(65m, payout.Amount);
			Assert.Equal(employee.FullName + " cash payout through " + DateTime.Now.ToShortDateString(), payout.Memo);
			IObjectSpace saved = app.CreateObjectSpace(typeof(PaymentTip));
			// Ordered by amount, the 5 cash tip is paid out to 0 and the 7 Visa tip still holds 7.
			Assert.Equal(new[] { 0m, 7m }, saved.GetObjects<PaymentTip>().OrderBy(t => t.Amount).Select(t => t.EmployeePayoutBalance));
			Assert.Equal(0m, saved.GetObject(service).AvailableCashPayout);
		}
	}
}
