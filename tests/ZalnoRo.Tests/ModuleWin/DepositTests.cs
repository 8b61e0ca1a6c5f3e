using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using RENSATIX.CardConnect;
using Stubs.CardConnect;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.Common.Win.Forms.Appointments;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.Tests.CommonWin;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Deposits taken for an appointment through its Take Deposit action and PaymentServiceWin,
	/// refunded, printed and signed for through the deposit's actions, with the card stand-in on
	/// 127.0.0.1 and no signature pad.
	/// </summary>
	[Collection("XafApplication")]
	public class DepositTests : CardTerminalTests
	{
		/// <summary>Runs Take Deposit on the appointment, paying by the method; the deposit made.</summary>
		DepositCredit TakeDeposit(IObjectSpace os, Appointment appointment, string method)
		{
			// The deposit is taken from the appointment's own detail view.
			Window window = program.Show(app.CreateDetailView(os, appointment, true));
			// The payment form is answered with the method. The card-read form only appears for
			// card payments, and there it answers Swipe.
			using(var dialogs = new Dialogs(
				(typeof(NewPaymentForm), f => Choose(f, method)),
				(typeof(P2PEDeviceReadCardMethodForm), f => Ui.Click(f, "Swipe"))))
			{
				TheProgram.Action<SimpleAction>(window, "TakeDeposit").DoExecute();
				// Waits for the deposit to appear, since the payment may finish after DoExecute
				// returns; on failure, the messages and dialog texts explain why.
				Assert.True(dialogs.WaitFor(() => appointment.DepositsCredits.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
			}
			// Exactly one deposit is expected on the appointment.
			return appointment.DepositsCredits.Single();
		}

		[Fact]
		public void Show_payment_on_a_deposit_opens_the_payment_that_took_it()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			DepositCredit deposit = TakeDeposit(os, NewAppointment(os), "Cash");
			// The deposit is opened in its own object space, apart from the appointment's.
			IObjectSpace depositSpace = app.CreateObjectSpace(typeof(DepositCredit));
			Window window = program.Show(app.CreateDetailView(depositSpace, depositSpace.GetObject(deposit), true));

			TheProgram.Action<SimpleAction>(window, "ShowDepositCreditPayment").DoExecute();

			var payment = Assert.IsType<DepositPayment>(program.Shown.CurrentObject);
			// The shown payment is the one that took the deposit, for the full 100 recommended for
			// the artist; a null amount counts as 0.
			Assert.Equal((deposit.Payment.Oid, 100m), (payment.Oid, payment.Amount ?? 0m));
		}

		/// <summary>An appointment of Ada's with one artist, whose recommended deposit is 100.</summary>
		Appointment NewAppointment(IObjectSpace os)
		{
			var location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			// Switches off the tip prompt, the signature and the receipt printer prompt, so taking
			// a deposit runs through without them.
			location.DepositCreditCardTipPromptMode = DepositCreditCardTipPromptMode.Never;
			location.RequireDepositCustomerSignature = false;
			location.DepositCreditPrinterPromptMode = PrinterPromptMode.Skip;
			// The card device carries the base class's merchant and HSN, so card payments go to
			// the server the test checks.
			var device = os.CreateObject<P2PEDevice>();
			device.Name = "Front desk";
			device.MerchantID = Merchant;
			device.HSN = Hsn;
			device.Location = location;
			var artist = os.CreateObject<Employee>();
			artist.UserName = "ink";
			artist.FirstName = "Ink";
			artist.LastName = "Artist";
			// The recommended deposit is 100, which is the amount every deposit in these tests is
			// taken for.
			artist.LocationContext.RecommendedDepositAmount = 100m;
			var appointment = os.CreateObject<Appointment>();
			appointment.Customer = os.CreateObject<Customer>();
			appointment.Customer.FirstName = "Ada";
			appointment.Customer.LastName = "Lovelace";
			appointment.Customer.Birthday = new DateTime(1990, 5, 17);
			appointment.Subject = "Sleeve";
			// Tomorrow from 14:00 to 16:00.
			appointment.StartOn = DateTime.Today.AddDays(1).AddHours(14);
			appointment.EndOn = appointment.StartOn.AddHours(2);
			// The artist is recorded on the deposit as its employee ("ink").
			appointment.Employees.Add(artist);
			os.CommitChanges();
			return appointment;
		}

		/// <summary>A new appointment of the customer's with the first appointment's artist, unsaved in its detail view.</summary>
		(IObjectSpace, Appointment) NewUnsavedAppointment(Appointment first, Customer customer)
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			var appointment = os.CreateObject<Appointment>();
			// The customer is brought into this appointment's own object space before it is
			// assigned.
			appointment.Customer = os.GetObject(customer);
			appointment.Subject = "Touch-up";
			// The day after tomorrow from 11:00 to 12:00.
			appointment.StartOn = DateTime.Today.AddDays(2).AddHours(11);
			appointment.EndOn = appointment.StartOn.AddHours(1);
			// Removes any employee the new appointment starts with, enumerating a copy so the
			// collection can change meanwhile, then adds the first appointment's artist. Deposit
			// suggestions depend on having the same artist.
			foreach(Employee employee in appointment.Employees.ToList()) appointment.Employees.Remove(employee);
			appointment.Employees.Add(os.GetObject(first.Employees.Single()));
			// The appointment is shown but not saved; the caller commits the returned object
			// space.
			program.Show(app.CreateDetailView(os, appointment, true));
			return (os, appointment);
		}

		/// <summary>Saves the new appointment, answering the deposit suggestion if it comes; whether it came.</summary>
		static bool SaveSuggested(IObjectSpace os, string answer)
		{
			using(var dialogs = new Dialogs((typeof(DepositSuggestionForm), f => Ui.Click(f, answer))))
			{
				// The commit is what brings up the suggestion, and it is answered with the given
				// button.
				os.CommitChanges();
				// The suggestion counts as shown when a dialog text starts with "Deposit:".
				return dialogs.Texts.Any(t => t.StartsWith("Deposit:"));
			}
		}

		[Fact]
		public void Saving_a_new_appointment_suggests_a_deposit_and_taking_it_saves_both_together()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment first = NewAppointment(os);
			(IObjectSpace space, Appointment next) = NewUnsavedAppointment(first, first.Customer);
			using(var dialogs = new Dialogs(
				(typeof(DepositSuggestionForm), f => Ui.Click(f, "Take deposit")),
				(typeof(NewPaymentForm), f => Choose(f, "Cash"))))
			{
				// The save opens the suggestion; taking it runs the cash payment before the save
				// ends.
				space.CommitChanges();
				Assert.True(dialogs.WaitFor(() => next.DepositsCredits.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
			}
			// The cash deposit is taken at once, so the save goes on and stores both.
			Appointment saved = app.CreateObjectSpace(typeof(Appointment)).GetObject(next);
			// The saved appointment has exactly one deposit for the full 100, belonging to the
			// appointment's customer.
			DepositCredit deposit = saved.DepositsCredits.Single();
			Assert.Equal(100m, deposit.AvailableBalance);
			Assert.Equal("Lovelace", deposit.Customer.LastName);
			Assert.Equal(PaymentTypeBehaviorType.Cash, deposit.Payment.PaymentType.BehaviorType);
		}

		[Fact]
		public void Taking_the_suggested_deposit_by_card_saves_the_appointment_and_the_deposit_once_the_card_is_paid()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment first = NewAppointment(os);
			(IObjectSpace space, Appointment next) = NewUnsavedAppointment(first, first.Customer);
			using(var dialogs = new Dialogs(
				(typeof(DepositSuggestionForm), f => Ui.Click(f, "Take deposit")),
				(typeof(NewPaymentForm), f => Choose(f, "Credit card")),
				(typeof(P2PEDeviceReadCardMethodForm), f => Ui.Click(f, "Swipe"))))
			{
				// Taking a card deposit lets this commit return before the card has been paid.
				space.CommitChanges();
				// The card is paid after this save has returned.
				Assert.True(dialogs.WaitFor(() => next.DepositsCredits.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
				// Gives the appointment up to 5000 ms to be saved once the card is paid; the
				// asserts below tell whether it happened.
				dialogs.WaitFor(() => !space.IsNewObject(next), 5000);
			}
			// Nothing is left pending: the appointment and the deposit were stored together.
			Assert.False(space.IsModified);
			Appointment saved = app.CreateObjectSpace(typeof(Appointment)).GetObject(next);
			DepositCredit deposit = saved.DepositsCredits.Single();
			Assert.Equal(100m, deposit.AvailableBalance);
			// The deposit's payment carries the reference of the single transaction the server
			// holds.
			Assert.Equal(server.Transactions.Values.Single().RetRef, deposit.Payment.CardConnectPaymentDetail.RetRef);
		}

		[Fact]
		public void No_deposit_is_suggested_while_the_customer_holds_one_or_once_told_never_unless_always()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment first = NewAppointment(os);
			// The first customer now holds a cash deposit with the artist.
			TakeDeposit(os, first, "Cash");
			var grace = os.CreateObject<Customer>();
			grace.FirstName = "Grace";
			grace.LastName = "Hopper";
			grace.Birthday = new DateTime(1980, 12, 9);
			os.CommitChanges();

			// Ada holds a deposit with the artist.
			Assert.False(SaveSuggested(NewUnsavedAppointment(first, first.Customer).Item1, "Take deposit"));
			// Grace holds none; she asks never to be asked again.
			Assert.True(SaveSuggested(NewUnsavedAppointment(first, grace).Item1, "Never"));
			// "Never" is stored on the customer's per-studio context, so it still applies to later
			// saves.
			Assert.Equal(CustomerDepositSuggestionType.Never, app.CreateObjectSpace(typeof(Customer)).GetObject(grace).LocationContext.DepositSuggestionType);
			Assert.False(SaveSuggested(NewUnsavedAppointment(first, grace).Item1, "Take deposit"));
			// Set to always, Ada is asked though she holds a deposit.
			first.Customer.LocationContext.DepositSuggestionType = CustomerDepositSuggestionType.Always;
			// Committed so that the next save sees the first customer set to Always.
			os.CommitChanges();
			Assert.True(SaveSuggested(NewUnsavedAppointment(first, first.Customer).Item1, "Not now"));
			// Five appointments: the first plus the four saved here. Each save went through,
			// whatever the answer to the suggestion.
			Assert.Equal(5, app.CreateObjectSpace(typeof(Appointment)).GetObjects<Appointment>().Count);
		}

		[Fact]
		public void Cancelling_an_appointment_offers_to_forfeit_its_deposit_up_to_its_balance()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			DepositCredit deposit = TakeDeposit(os, NewAppointment(os), "Cash");
			// A separate object space, so changing the status in the detail view does not touch
			// the space the deposit was taken in.
			IObjectSpace space = app.CreateObjectSpace(typeof(Appointment));
			Appointment appointment = space.GetObject(deposit.Appointment);
			program.Show(app.CreateDetailView(space, appointment, true));

			// A no-show that forfeits nothing: the offer is declined.
			using(var dialogs = new Dialogs((typeof(Form), f => Ui.Click(f, "No"))))
			{
				// Setting the status alone brings up the offer to cancel deposits.
				appointment.AppointmentServiceStatus = AppointmentServiceStatus.NoShow;
				Assert.Contains(dialogs.Texts, t => t.StartsWith("Cancel Deposits"));
			}
			// Declining the offer opens no window.
			Assert.Empty(app.ShowViewStrategy.Windows);

			using(new Dialogs((typeof(Form), f => Ui.Click(f, "Yes"))))
				appointment.AppointmentServiceStatus = AppointmentServiceStatus.Canceled;
			// Accepting the offer opens a single window with the deposit canceler.
			Window cancel = app.ShowViewStrategy.Windows.Single();
			DepositCancelerItem item = ((DepositCanceler)cancel.View.CurrentObject).Deposits.Single();
			// The appointment's own deposit is forfeited by default, and no more than it holds.
			Assert.Equal(DepositCancelerAction.Forfeit, item.Action);
			// 150 is more than the 100 the deposit holds.
			item.ForfeitAmount = 150m;
			cancel.GetController<DevExpress.ExpressApp.SystemModule.DialogController>().AcceptAction.DoExecute();
			// Committing the appointment's space saves the cancelled status.
			space.CommitChanges();
			DepositCredit saved = app.CreateObjectSpace(typeof(DepositCredit)).GetObject(deposit);
			// The balance ends at 0 and not at -50: the forfeit was capped at what the deposit
			// held.
			Assert.Equal(0m, saved.AvailableBalance);
			Assert.Equal(AppointmentServiceStatus.Canceled, saved.Appointment.AppointmentServiceStatus);
		}

		[Fact]
		public void Cash_deposit_for_an_appointment_gives_the_customer_a_deposit_credit()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment appointment = NewAppointment(os);
			TakeDeposit(os, appointment, "Cash");

			var saved = app.CreateObjectSpace(typeof(Appointment)).GetObject(appointment);
			var deposit = saved.DepositsCredits.Single();
			Assert.Equal(DepositCreditType.Deposit, deposit.DepositCreditType);
			Assert.Equal(saved.Customer, deposit.Customer);
			// The deposit records the appointment's artist as its employee.
			Assert.Equal("ink", deposit.Employee.UserName);
			Assert.Equal(100m, deposit.AvailableBalance);
			Assert.Equal(PaymentTypeBehaviorType.Cash, deposit.Payment.PaymentType.BehaviorType);
			Assert.Equal(100m, deposit.Payment.Amount);
		}

		[Fact]
		public void Refunding_a_card_deposit_refunds_the_card_through_the_gateway()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment appointment = NewAppointment(os);
			DepositCredit deposit = TakeDeposit(os, appointment, "Credit card");
			// The original card transaction's reference, used to find the refund payment and to
			// check the server afterwards.
			string retRef = deposit.Payment.CardConnectPaymentDetail.RetRef;

			IObjectSpace depositSpace = app.CreateObjectSpace(typeof(DepositCredit));
			deposit = depositSpace.GetObject(deposit);
			Window window = program.Show(app.CreateDetailView(depositSpace, deposit, true));
			var refund = TheProgram.Action<PopupWindowShowAction>(window, "RefundDeposit");
			Window popup = refund.ShowPopupWindow();
			var item = (DepositCreditReturnRefundHistoryItem)popup.View.CurrentObject;
			// The refundable subtotal starts at the full 100; only 40 of it is refunded.
			Assert.Equal(100m, item.RefundSubtotal);
			item.RefundAmount = 40m;
			IObjectSpace popupSpace = popup.View.ObjectSpace;
			// Takes an existing reason that needs no reason text, or creates one, so the refund is
			// not stopped for a missing reason.
			item.ReturnRefundReason = popupSpace.GetObjects<ReturnRefundReason>().FirstOrDefault(r => !r.RequireReasonText);
			if(item.ReturnRefundReason == null)
			{
				item.ReturnRefundReason = popupSpace.CreateObject<ReturnRefundReason>();
				item.ReturnRefundReason.Name = "Changed mind";
			}
			using(var dialogs = new Dialogs())
			{
				refund.DoExecute(popup);
				// The refund finishes when a message captioned "Refund" appears, which may be
				// after DoExecute returns.
				Assert.True(dialogs.WaitFor(() => app.ShowViewStrategy.Messages.Any(m => m.Win.Caption == "Refund")), string.Join("; ", dialogs.Texts));
			}
			// The message reports the refund back to the card with its number masked.
			Assert.Contains("back to card xxxx", app.ShowViewStrategy.Messages.Last(m => m.Win.Caption == "Refund").Message);

			IObjectSpace savedSpace = app.CreateObjectSpace(typeof(DepositCredit));
			// 100 - 40 leaves 60 on the deposit.
			Assert.Equal(60m, savedSpace.GetObject(deposit).AvailableBalance);
			// The refund payment is the card payment whose reference differs from the original
			// transaction's.
			var refundPayment = savedSpace.GetObjects<Payment>().Single(p => p.CardConnectPaymentDetail != null && p.CardConnectPaymentDetail.RetRef != retRef);
			Assert.Equal(40m, refundPayment.Amount);
			// The gateway refunded the deposit's own transaction.
			Assert.Equal(40m, server.Transactions[retRef].Refunded);
		}

		[Fact]
		public void Deposit_needing_a_signature_stops_at_the_missing_pad_and_takes_no_money()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment appointment = NewAppointment(os);
			// Turns the customer signature back on for this test only.
			os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId).RequireDepositCustomerSignature = true;
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, appointment, true));
			using(var dialogs = new Dialogs((typeof(NewPaymentForm), f => Choose(f, "Cash"))))
			{
				TheProgram.Action<SimpleAction>(window, "TakeDeposit").DoExecute();
				// The deposit stops at the message about the missing signature pad.
				Assert.True(dialogs.WaitFor(() => dialogs.Texts.Any(t => t.StartsWith("Signature Pad Not Connected:"))), string.Join("; ", dialogs.Texts));
			}
			Assert.Empty(app.ShowViewStrategy.Messages);
			Assert.Empty(appointment.DepositsCredits);
			// No payment was stored, so no money was taken.
			Assert.Empty(app.CreateObjectSpace(typeof(Payment)).GetObjects<Payment>());
			// What the abandoned deposit did stays out of the appointment's object space: it still saves.
			appointment.Subject = "Sleeve, first session";
			// The appointment's own object space still commits after the deposit was abandoned.
			os.CommitChanges();
			Assert.Equal("Sleeve, first session", app.CreateObjectSpace(typeof(Appointment)).GetObject(appointment).Subject);
		}

		[Fact]
		public void Deposit_receipt_needs_a_receipt_set_and_goes_to_the_receipt_printer()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			DepositCredit deposit = TakeDeposit(os, NewAppointment(os), "Cash");
			// The studio starts with the shipped receipt.
			DevExpress.Persistent.BaseImpl.ReportData receipt = deposit.Location.DepositCreditReceipt;
			// The receipt is removed and committed, so the first print finds none.
			deposit.Location.DepositCreditReceipt = null;
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, deposit, true));
			var print = TheProgram.Action<SimpleAction>(window, "PrintDepositCredit");
			// Settings.Default is shared with every later test, so the printer name is restored in
			// the finally block.
			var settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default;
			string printer = settings.DefaultDepositCreditPrinterName;
			settings.DefaultDepositCreditPrinterName = "Receipt";
			var shown = new System.Collections.Generic.List<string>();
			try
			{
				// Records each dialog's caption and the non-public "msgbox_text" field where the
				// form has one, or an empty string where it does not.
				using(new Dialogs((typeof(Form), f => shown.Add(f.Text + ": " + (f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f) ?? "")))))
				{
					// The first print has no receipt set; the second runs after the original
					// receipt is put back and committed.
					print.DoExecute();
					deposit.Location.DepositCreditReceipt = receipt;
					os.CommitChanges();
					print.DoExecute();
				}
			}
			finally
			{
				settings.DefaultDepositCreditPrinterName = printer;
			}
			// No printer is installed here: the receipt printer is refused and the print dialog offered.
			Assert.Equal(3, shown.Count);
			// Three dialogs in order: the missing-receipt message, the refused "Receipt" printer,
			// and the print dialog offered after it.
			Assert.EndsWith(": No Deposit/Credit receipt has been defined. Please set a receipt in Studio Options.", shown[0]);
			Assert.StartsWith("Error: Settings to access printer 'Receipt' are not valid.", shown[1]);
			Assert.StartsWith("Print: ", shown[2]);
		}

		[Fact]
		public void Deposit_refunds_in_cash_and_opens_the_drawer_but_not_while_its_type_refunds_as_store_credit()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			DepositCredit deposit = TakeDeposit(os, NewAppointment(os), "Cash");
			IObjectSpace depositSpace = app.CreateObjectSpace(typeof(DepositCredit));
			deposit = depositSpace.GetObject(deposit);
			PaymentType cash = deposit.Payment.PaymentType;
			// With the cash payment type set to refund as credit, the popup refuses before it
			// opens.
			cash.PaymentTypeRefundType = PaymentTypeRefundType.Credit;
			depositSpace.CommitChanges();
			Window window = program.Show(app.CreateDetailView(depositSpace, deposit, true));
			var refund = TheProgram.Action<PopupWindowShowAction>(window, "RefundDeposit");
			var refused = Assert.Throws<ZalnoRo.ExpressApp.Module.REV23DesktopInvalidOperationException>(() => refund.ShowPopupWindow());
			Assert.StartsWith("This deposit cannot be refunded because the refund would result in an in-store credit.", refused.Message);

			// With the default refund type restored, the same popup opens.
			cash.PaymentTypeRefundType = PaymentTypeRefundType.Default;
			depositSpace.CommitChanges();
			Window popup = refund.ShowPopupWindow();
			var item = (DepositCreditReturnRefundHistoryItem)popup.View.CurrentObject;
			item.ReturnRefundReason = popup.View.ObjectSpace.CreateObject<ReturnRefundReason>();
			item.ReturnRefundReason.Name = "Changed mind";
			// DrawerKicks counts the drawer openings during the callback; a cash refund opens the
			// drawer once.
			Assert.Equal(1, DrawerKicks(() =>
			{
				using(var dialogs = new Dialogs())
				{
					refund.DoExecute(popup);
					Assert.True(dialogs.WaitFor(() => app.ShowViewStrategy.Messages.Any(m => m.Win.Caption == "Refund")), string.Join("; ", dialogs.Texts));
				}
			}));
			// The amount is formatted as currency in the current culture, so in en-US the message
			// reads "Refunded $100.00 cash.".
			Assert.Equal("Refunded " + 100m.ToString("c") + " cash.", app.ShowViewStrategy.Messages.Last().Message);
			IObjectSpace savedSpace = app.CreateObjectSpace(typeof(DepositCredit));
			// The refund amount was left at its default, so the full 100 is refunded and the
			// balance drops to 0.
			Assert.Equal(0m, savedSpace.GetObject(deposit).AvailableBalance);
			// The refund payment is the one that isn't the deposit's own, and it is paid in cash.
			var refundPayment = savedSpace.GetObjects<Payment>().Single(p => p.Oid != deposit.Payment.Oid);
			Assert.Equal(PaymentTypeBehaviorType.Cash, refundPayment.PaymentType.BehaviorType);
		}

		[Fact]
		public void Signing_for_a_deposit_without_a_pad_leaves_it_unsigned()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			DepositCredit deposit = TakeDeposit(os, NewAppointment(os), "Cash");
			// The deposit opens in the DepositCredit_DetailView_NewDeposit view, which offers the
			// signature action.
			Window window = program.Show(app.CreateDetailView(os, "DepositCredit_DetailView_NewDeposit", true, deposit));
			using(var dialogs = new Dialogs())
			{
				TheProgram.Action<SimpleAction>(window, "SignatureCaptureDeposit").DoExecute();
				// Exactly one dialog reports that the signature pad is not connected.
				Assert.Single(dialogs.Texts, t => t.StartsWith("Signature Pad Not Connected:"));
			}
			Assert.Empty(app.ShowViewStrategy.Messages);
			Assert.Null(deposit.CustomerSignatureImage);
			// No image was stored and nothing is pending, so the deposit stays unsigned.
			Assert.False(os.IsModified);
		}
	}
}
