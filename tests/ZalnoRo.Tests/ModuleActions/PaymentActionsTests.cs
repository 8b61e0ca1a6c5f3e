/*
 * Drives the payment and deposit actions through their popups as a user would. Each test seeds
 * records in one object space and commits, then opens a list or detail window and finds the action
 * by its id. It fills the popup's current object, executes the action and reads the outcome back,
 * often from a fresh object space so only committed data counts. Validation rules surface as
 * ValidationException from DoExecute, so a test can show input being refused before it supplies
 * the missing value.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;

namespace ZalnoRo.Tests.ModuleActions
{
	public class PaymentActionsTests : ActionTestsBase
	{
		/// <summary>
		/// Looks the payment type up by name in the object space it is given, so the result belongs
		/// to that space; the popups pass their own space, not the seeding one.
		/// </summary>
		static PaymentType Cash(IObjectSpace os) { return os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Cash")); }

		[Fact]
		public void Check_payout_pays_an_artist_everything_owed_under_one_payment_and_then_owes_nothing()
		{
			// The artist ink has services of 200 and 100 and needle has one of 400; the asserted
			// payouts are 60% of each: 120 + 60 = 180 over two services for ink, and 240 for
			// needle.
			IObjectSpace os = App.CreateObjectSpace(typeof(Payment));
			Employee ink = NewArtist(os, "ink"), needle = NewArtist(os, "needle");
			NewService(os, NewCustomer(os, "Ada", "Lovelace"), ink, 200m);
			NewService(os, NewCustomer(os, "Alan", "Turing"), ink, 100m);
			NewService(os, NewCustomer(os, "Grace", "Hopper"), needle, 400m);
			os.CommitChanges();
			Window window = ShowList<Payment>(os);
			var payout = Action<PopupWindowShowAction>(window, "CheckPayout");

			Window popup = payout.ShowPopupWindow();
			var check = (CheckPayout)popup.View.CurrentObject;
			Assert.Equal(0m, check.PayoutAmount);
			// No artist chosen: the popup's rules refuse it.
			Assert.Throws<ValidationException>(() => payout.DoExecute(popup));
			// The employee and payment type are fetched into the popup's object space because the
			// popup object lives there, not in os.
			check.Employee = check.ObjectSpace.GetObject(ink);
			check.PaymentType = Cash(check.ObjectSpace);
			check.Reference = "1001";
			Assert.Equal((180m, 2), (check.PayoutAmount, check.Services.Count));
			payout.DoExecute(popup);

			// A fresh object space sees only what the action committed: one payout payment for the
			// total and one ServicePayout per service, 60 and 120.
			IObjectSpace saved = App.CreateObjectSpace(typeof(Payment));
			var payment = saved.GetObjects<PayoutPayment>().Single();
			Assert.Equal((180m, "1001"), (payment.Amount, payment.Reference));
			Assert.StartsWith("ink Artist payout through ", payment.Memo);
			Assert.Equal(new[] { 60m, 120m }, saved.GetObjects<ServicePayout>().Select(p => p.Amount).OrderBy(a => a));

			// A second popup finds nothing owed to ink, since both services are now paid out,
			// while needle's 240 is still owed.
			popup = payout.ShowPopupWindow();
			check = (CheckPayout)popup.View.CurrentObject;
			check.Employee = check.ObjectSpace.GetObject(ink);
			Assert.Equal(0m, check.PayoutAmount);
			check.Employee = check.ObjectSpace.GetObject(needle);
			Assert.Equal(240m, check.PayoutAmount);
		}

		[Fact]
		public void Tip_payout_counts_the_tips_again_once_its_start_date_is_cleared()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Payment));
			Employee ink = NewArtist(os, "ink");
			var payment = os.CreateObject<Payment>();
			payment.PaymentType = Cash(os);
			payment.Amount = 40m;
			payment.Tip = 5m;
			var tip = os.CreateObject<PaymentTip>();
			tip.Employee = ink;
			tip.Amount = 5m;
			payment.Tips.Add(tip);
			os.CommitChanges();
			Window popup = Action<PopupWindowShowAction>(ShowList<Payment>(os), "TipPayout").ShowPopupWindow();
			var payout = (TipPayout)popup.View.CurrentObject;

			payout.Employee = payout.ObjectSpace.GetObject(ink);
			Assert.Equal(5m, payout.PayoutAmount);
			// A start date after today leaves the tip out; setting MinValue lifts that bound and
			// the 5 tip counts again.
			payout.StartDate = DateTime.Today.AddDays(1);
			Assert.Equal(0m, payout.PayoutAmount);
			payout.StartDate = DateTime.MinValue;
			Assert.Equal(5m, payout.PayoutAmount);
		}

		[Fact]
		public void Open_payment_origin_opens_the_invoice_of_an_invoice_payment_and_a_payout_itself()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(Payment));
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = NewCustomer(os, "Ada", "Lovelace");
			var paid = os.CreateObject<InvoicePayment>();
			paid.PaymentType = Cash(os);
			paid.Amount = 10m;
			invoice.Payments.Add(paid);
			var payout = os.CreateObject<PayoutPayment>();
			payout.PaymentType = Cash(os);
			payout.Amount = 25m;
			os.CommitChanges();
			// The list opens with the invoice payment selected, whose origin is its invoice; a
			// payout's origin is itself, and an unsaved plain Payment leaves the action disabled.
			Window window = ShowList<Payment>(os, paid);
			var open = Action<SimpleAction>(window, "OpenPaymentOrigin");

			open.DoExecute();
			Assert.Equal(invoice.Oid, ((CustomerInvoice)Shown.CurrentObject).Oid);
			((ListView)window.View).Select(payout);
			open.DoExecute();
			Assert.Equal(payout.Oid, ((PayoutPayment)Shown.CurrentObject).Oid);
			((ListView)window.View).Select(os.CreateObject<Payment>());
			Assert.False(open.Enabled);
		}
	}

	public class DepositActionsTests : ActionTestsBase
	{
		[Fact]
		public void Forfeit_and_apply_as_tip_take_up_to_the_available_balance()
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(DepositCredit));
			var deposit = os.CreateObject<DepositCredit>();
			deposit.Customer = NewCustomer(os, "Ada", "Lovelace");
			deposit.SetStartingBalance(100m);
			os.CommitChanges();
			Window window = ShowDetail(os, deposit);
			var forfeit = Action<PopupWindowShowAction>(window, "ForfeitDeposit");
			var tip = Action<PopupWindowShowAction>(window, "TipDeposit");

			// The forfeit popup proposes the whole 100 balance; 130 exceeds it and is refused, and
			// 30 leaves 70. The tip popup then runs unchanged, takes the remaining 70 and empties
			// the balance, after which a new detail view offers no tip action.
			Window popup = forfeit.ShowPopupWindow();
			var entry = (DepositCreditHistoryItemAdjustmentEntry)popup.View.CurrentObject;
			Assert.Equal(100m, entry.AdjustmentAmount);
			entry.AdjustmentAmount = 130m;
			Assert.Throws<ValidationException>(() => forfeit.DoExecute(popup));
			entry.AdjustmentAmount = 30m;
			forfeit.DoExecute(popup);
			os.CommitChanges();
			Assert.Equal(70m, deposit.AvailableBalance);

			popup = tip.ShowPopupWindow();
			tip.DoExecute(popup);
			os.CommitChanges();
			Assert.Equal(0m, deposit.AvailableBalance);
			var history = deposit.History.Where(h => h.HistoryItemType != DepositCreditHistoryItemType.StartingBalance).OrderBy(h => h.AdjustmentAmount).ToList();
			Assert.Equal(new[] { DepositCreditHistoryItemType.FundsForfeit, DepositCreditHistoryItemType.Tip }, history.Select(h => h.HistoryItemType).ToArray());
			Assert.Equal(100m, history.Last().CommissionPercent);
			Assert.False(Action<PopupWindowShowAction>(ShowDetail(os, deposit), "TipDeposit").Enabled);
		}
	}
}
