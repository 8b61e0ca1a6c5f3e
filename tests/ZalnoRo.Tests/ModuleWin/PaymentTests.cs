/*
 * Tests taking payment on an invoice by card with a tip, by cash and from deposit credits, and the
 * terminal setup: importing terminals from a merchant listing and testing a terminal when it is
 * saved. Each test answers forms through Dialogs, waits on a condition, and then checks a fresh
 * object space together with the server's Transactions and Terminals. Configure wraps the
 * terminal-list action, counting messages first so it returns only the messages that run added.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using RENSATIX.CardConnect;
using Stubs.CardConnect;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Payments through the invoice's Take Payment action and PaymentServiceWin, with the card
	/// terminal and gateway stand-in on 127.0.0.1.
	/// </summary>
	[Collection("XafApplication")]
	public class PaymentTests : CardTerminalTests
	{
		[Fact]
		public void Card_payment_on_the_terminal_pays_the_invoice_with_the_chosen_tip()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 50m, tip: true);
			// The action targets the invoice detail view where it is nested (in the dashboard).
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));

			using(var dialogs = new Dialogs(
				(typeof(NewPaymentForm), f => Choose(f, "Credit card")),
				(typeof(P2PEDeviceReadCardMethodForm), f => Ui.Click(f, "Swipe"))))
			{
				TheProgram.Action<SimpleAction>(window, "P2PEReadCard").DoExecute();
				// The wait ends once the payment appears; on a timeout the failure lists the
				// messages and the dialog texts.
				Assert.True(dialogs.WaitFor(() => invoice.Payments.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
			}

			var payment = invoice.Payments.Single();
			var transaction = server.Transactions.Values.Single();
			// The first tip preset (18%) was chosen on the terminal.
			Assert.Equal(9m, payment.Tip);
			Assert.Equal(transaction.RetRef, payment.CardConnectPaymentDetail.RetRef);
			// The server transaction includes the tip, 50 + 9 = 59, while the payment's Amount
			// stays 50 and Tip holds the 9.
			Assert.Equal(59m, transaction.Amount);
			// Saved with the invoice.
			var saved = app.CreateObjectSpace(typeof(CustomerInvoice)).GetObject(invoice);
			Assert.Equal(new[] { 50m, 9m, 0m }, new[] { saved.Payments.Single().Amount ?? 0m, saved.Payments.Single().Tip, saved.Balance });
		}

		[Fact]
		public void Cash_payment_pays_the_invoice_and_opens_the_drawer()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 50m, tip: true);
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			// The drawer-kick count must be 1 around the whole payment run.
			Assert.Equal(1, DrawerKicks(() =>
			{
				using(var dialogs = new Dialogs((typeof(NewPaymentForm), f => Choose(f, "Cash"))))
				{
					TheProgram.Action<SimpleAction>(window, "P2PEReadCard").DoExecute();
					Assert.True(dialogs.WaitFor(() => invoice.Payments.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
				}
			}));
			var saved = app.CreateObjectSpace(typeof(CustomerInvoice)).GetObject(invoice);
			Assert.Equal(PaymentTypeBehaviorType.Cash, saved.Payments.Single().PaymentType.BehaviorType);
			Assert.Equal(new[] { 50m, 0m }, new[] { saved.Payments.Single().Amount ?? 0m, saved.Balance });
			// A cash payment sends nothing to the gateway.
			Assert.Empty(server.Transactions);
		}

		[Fact]
		public void Take_Payment_with_deposit_credits_uses_the_checked_ones_in_turn_until_the_invoice_is_paid()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			CustomerInvoice invoice = NewInvoice(os, 100m);
			foreach(decimal amount in new[] { 60m, 70m })
			{
				var credit = os.CreateObject<DepositCredit>();
				credit.Customer = invoice.Customer;
				// Two credits of 60 and 70 together cover more than the invoice of 100.
				credit.SetStartingBalance(amount);
			}
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			var listed = new System.Collections.Generic.List<DepositCredit>();
			using(var dialogs = new Dialogs((typeof(NewPaymentForm), f =>
			{
				var deposits = Ui.Field<CheckedListBox>(f, "listDeposits");
				// The callback runs after the "Deposits/credits" choice, once the list is filled,
				// and it checks every item.
				Choose(f, "Deposits/credits", () =>
				{
					for(int i = 0; i < deposits.Items.Count; i++) deposits.SetItemChecked(i, true);
					// Each list item holds its credit in a Value property, read through reflection
					// in listed order, so the checks below follow the order the form used.
					listed.AddRange(deposits.Items.Cast<object>().Select(i => (DepositCredit)i.GetType().GetProperty("Value").GetValue(i)));
				});
			})))
			{
				TheProgram.Action<SimpleAction>(window, "P2PEReadCard").DoExecute();
				// Credits are used through history items, not payments, so the wait watches
				// DepositCreditHistoryItems or any message.
				Assert.True(dialogs.WaitFor(() => invoice.DepositCreditHistoryItems.Count > 0 || app.ShowViewStrategy.Messages.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
			}

			// The 60, listed first, covers 60 of the 100; the 70, the 40 left, so 30 stays on it.
			IObjectSpace saved = app.CreateObjectSpace(typeof(CustomerInvoice));
			Assert.Equal(new[] { 60m, 70m }, listed.Select(d => d.Amount));
			Assert.Equal(new[] { 0m, 30m }, listed.Select(d => saved.GetObject(d).AvailableBalance));
			Assert.Equal((0m, PaymentStatus.FullyPaid), (saved.GetObject(invoice).Balance, saved.GetObject(invoice).PaymentStatus));
			// Paying from credits created no Payment rows.
			Assert.Empty(saved.GetObject(invoice).Payments);
		}

		/// <summary>Runs Configure CardPointe on the terminals list, answering the merchant form, until a message shows or the terminals saved change; the messages.</summary>
		string[] Configure(string merchant, string displayText = null)
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(P2PEDevice));
			Window list = program.Show(app.CreateListView(os, typeof(P2PEDevice), true));
			int messages = app.ShowViewStrategy.Messages.Count;
			// The snapshot joins each device's HSN and DisplayText, so any added, removed or
			// relabelled device changes it.
			Func<string> saved = () => string.Join(";", app.CreateObjectSpace(typeof(P2PEDevice)).GetObjects<P2PEDevice>().Select(d => d.HSN + d.DisplayText));
			string before = saved();
			(Type, Action<Form>) answer = (typeof(CardConnectListTerminalsForm), f =>
			{
				// A null merchant cancels the form.
				if(merchant == null) { Ui.Click(f, "Cancel"); return; }
				Ui.Field<DevExpress.XtraEditors.TextEdit>(f, "textEditMerchantId").Text = merchant;
				Ui.Field<DevExpress.XtraEditors.TextEdit>(f, "textEditDisplayText").Text = displayText;
				Ui.Click(f, "OK");
			});
			using(var dialogs = new Dialogs(answer))
			{
				TheProgram.Action<SimpleAction>(list, "ConfigureCloverConnect").DoExecute();
				// The wait ends on a new message or a change to the saved devices; its 5000
				// timeout is not asserted, so callers check the returned messages and devices.
				dialogs.WaitFor(() => app.ShowViewStrategy.Messages.Count > messages || saved() != before, 5000);
			}
			// Skip drops the messages shown before this run, leaving only its own, as "caption:
			// message".
			return app.ShowViewStrategy.Messages.Skip(messages).Select(m => m.Win.Caption + ": " + m.Message).ToArray();
		}

		[Fact]
		public void Configure_CardPointe_imports_the_merchants_terminals_and_shows_the_display_text_on_them()
		{
			// A second terminal on the server means the listing returns one known and one new
			// terminal.
			server.Terminals["17101PP00000002"] = new Terminal { Hsn = "17101PP00000002" };
			IObjectSpace os = app.CreateObjectSpace(typeof(P2PEDevice));
			var known = os.CreateObject<P2PEDevice>();
			known.Name = "Front desk";
			known.MerchantID = "800000000009";
			known.HSN = Hsn;
			os.CommitChanges();

			// A successful import shows no message at all.
			Assert.Empty(Configure(Merchant, "Welcome"));

			var devices = app.CreateObjectSpace(typeof(P2PEDevice)).GetObjects<P2PEDevice>().OrderBy(d => d.HSN).ToList();
			// The known terminal is updated, keeping its merchant; the other is added.
			Assert.Equal(new[] { Hsn, "17101PP00000002" }, devices.Select(d => d.Name));
			Assert.Equal(new[] { "800000000009", Merchant }, devices.Select(d => d.MerchantID));
			Assert.All(devices, d => Assert.Equal("Welcome", d.DisplayText));
			// The display text was sent to every terminal on the server as well.
			Assert.All(server.Terminals.Values, t => Assert.Equal("Welcome", t.Display));
		}

		[Fact]
		public void Configure_CardPointe_needs_a_merchant_imports_none_for_an_unknown_one_and_reports_a_failed_listing()
		{
			// OK without a merchant keeps the form open; closing it leaves the hint.
			Assert.Equal(new[] { "Payments without Fiserv: To process credit cards without integrated credit card processing, click the 'Other' tile when selecting the payment type." }, Configure(" "));
			// A merchant with no listed terminals imports nothing and shows no message.
			Assert.Empty(Configure("800000000009"));
			Assert.Empty(app.CreateObjectSpace(typeof(P2PEDevice)).GetObjects<P2PEDevice>());

			// A listing the gateway answers with an error.
			CardConnectManager.BoltBaseAddress = server.BaseAddress + "/offline";
			Assert.Equal(new[] { "Fiserv: Not found" }, Configure(Merchant));
			Assert.Empty(app.CreateObjectSpace(typeof(P2PEDevice)).GetObjects<P2PEDevice>());
		}

		[Fact]
		public void Saving_a_terminal_first_tests_the_connection_and_reports_an_unknown_terminal()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(P2PEDevice));
			var device = os.CreateObject<P2PEDevice>();
			device.Name = "Front desk";
			device.MerchantID = Merchant;
			device.HSN = Hsn;
			device.DisplayText = "Hello from the studio";
			// The device is given the current location before it is saved.
			device.Location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			program.Show(app.CreateDetailView(os, device, true));
			using(var dialogs = new Dialogs())
			{
				// CommitChanges returns before the save is done, since the connection test has to
				// answer first.
				os.CommitChanges();
				// Not saved until the terminal has answered.
				Assert.True(os.IsNewObject(device));
				Assert.True(dialogs.WaitFor(() => !os.IsNewObject(device)));
			}
			Assert.Equal("Hello from the studio", server.Terminals[Hsn].Display);
			// After the test the server terminal keeps no SessionKey.
			Assert.Null(server.Terminals[Hsn].SessionKey);

			// The server has no terminal with this HSN, so the connection test fails.
			device.HSN = "UNKNOWN";
			using(var dialogs = new Dialogs())
			{
				os.CommitChanges();
				Assert.True(dialogs.WaitFor(() => app.ShowViewStrategy.Messages.Any(m => m.Win.Caption == "CardPointe connection error")));
			}
			// The failed test leaves the change unsaved, so the object space is still modified.
			Assert.True(os.IsModified);
		}
	}
}
