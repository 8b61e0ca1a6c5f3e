/*
 * Exercises gift cards end to end through the Windows Forms application, with each test building
 * its own program, saving cards through an object space, showing a list or detail view and running
 * an action by its id. Swipes are simulated by Dialogs, which answers the reader form by typing a
 * track, and results are read back from the shown view, from the messages collected by
 * ShowViewStrategy or from a fresh object space. Dispose tears the program down after each test.
 * The collection attribute keeps these tests from running in parallel with others in the same
 * collection, which share the application setup.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.Win;
using ZalnoRo.Common.Win;
using ZalnoRo.Common.Win.Forms.Invoices;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Editors;
using ZalnoRo.Tests.CommonWin;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Gift cards through the gift card list's and detail view's actions, read on the magstripe
	/// reader (keyed data, as the reader types it).
	/// </summary>
	[Collection("XafApplication")]
	public class GiftCardTests : IDisposable
	{
		// The number on the demo magstripe card (Constants.GIFTCARD_MAGSTRIPE_DEMO).
		const string DemoNumber = "6023456789012345";
		// A gift card track whose number is on no card.
		const string Unknown = "%B6099999999999999^DEVELOPMENT/RENSATIX^9912023$100$?;6099999999999999=9912023100?";
		/// <summary>
		/// xUnit creates a new class instance for every test, so every test gets a fresh program
		/// and application.
		/// </summary>
		readonly TheProgram program = new TheProgram();
		ExpressAppWindowsFormsApplication app { get { return program.App; } }

		public void Dispose() { program.Dispose(); }

		/// <summary>
		/// Pairs the form type that Dialogs waits for with a handler that types the track; the
		/// trailing carriage return ends the keyed swipe as Enter would.
		/// </summary>
		static (Type, Action<Form>) Swipe(string track) =>
			(typeof(MagstripePaymentCardSwipeForm), f => Ui.Type(f, track + "\r"));

		GiftCard NewCard(IObjectSpace os, string number, decimal balance)
		{
			var card = os.CreateObject<GiftCard>();
			card.GiftCardNumber = number;
			card.StartingBalance = balance;
			// Commits at once, so the card is in the database before a view or another object
			// space looks it up by number.
			os.CommitChanges();
			return card;
		}

		/// <summary>
		/// Joins every shown message as "caption: text" separated by "; ", so an exact assertion
		/// also fails when an extra message was shown.
		/// </summary>
		string Messages() => string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Win.Caption + ": " + m.Message));

		[Fact]
		public void Balance_check_shows_the_swiped_cards_balance_and_says_when_the_card_is_unknown()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(GiftCard));
			NewCard(os, DemoNumber, 75m);
			// A second card with another number makes the lookup pick by number rather than return
			// the only card.
			NewCard(os, "6000000000000001", 20m);
			Window window = program.Show(app.CreateListView(os, typeof(GiftCard), true));
			var check = TheProgram.Action<SimpleAction>(window, "GiftCardBalanceCheck");

			using(new Dialogs(Swipe(Constants.GIFTCARD_MAGSTRIPE_DEMO)))
				check.DoExecute();
			// The expected balance is formatted with the current culture's currency format, so the
			// assertion holds under any test culture.
			Assert.Equal("Gift Card Balance: Available Balance: " + 75m.ToString("c"), Messages());

			// Clearing the first message lets the next assertion see only the unknown card's
			// message.
			app.ShowViewStrategy.Messages.Clear();
			using(new Dialogs(Swipe(Unknown)))
				check.DoExecute();
			Assert.Equal("Gift Card Not Found: Could not find gift card with number 6099999999999999", Messages());
		}

		[Fact]
		public void Find_opens_the_live_card_of_the_swiped_number_and_an_unread_swipe_opens_nothing()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(GiftCard));
			// An erased card with the same number is saved first, so Find has to pass over it and
			// open the live card.
			NewCard(os, DemoNumber, 30m).EraseGiftCard();
			os.CommitChanges();
			GiftCard live = NewCard(os, DemoNumber, 40m);
			Window window = program.Show(app.CreateListView(os, typeof(GiftCard), true));
			var find = TheProgram.Action<SimpleAction>(window, "FindGiftCard");

			// The reader is closed without a swipe.
			using(new Dialogs())
				find.DoExecute();
			// Without a read, the window keeps its list view and only a read error message is
			// shown.
			Assert.IsType<ListView>(window.View);
			Assert.StartsWith("Gift Card Read Error: ", Messages());

			using(new Dialogs(Swipe(Constants.GIFTCARD_MAGSTRIPE_DEMO)))
				find.DoExecute();
			var card = (GiftCard)((DetailView)window.View).CurrentObject;
			Assert.Equal(live.Oid, card.Oid);
			// The found card opens in its own object space, not the list's.
			Assert.NotSame(os, window.View.ObjectSpace);
		}

		[Fact]
		public void Erasing_a_card_closes_it_and_frees_its_number_which_a_live_card_holds()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(GiftCard));
			GiftCard card = NewCard(os, DemoNumber, 50m);
			// While a live card holds the number, saving another card with it fails validation.
			var refused = Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => Order(DemoNumber));
			Assert.Contains("The gift card number must be unique", refused.Message);

			Window window = program.Show(app.CreateDetailView(os, card, true));
			TheProgram.Action<SimpleAction>(window, "EraseGiftCard").DoExecute();
			// Erasing closes the card's detail window.
			Assert.True(window.IsClosed);
			var erased = app.CreateObjectSpace(typeof(GiftCard)).GetObject(card);
			Assert.True(erased.IsErased);
			// Erasing keeps the balance, which is still 50 when read in a fresh object space.
			Assert.Equal(50m, erased.AvailableBalance);

			// Once the first card is erased, the same number saves without a validation error.
			Assert.Equal(DemoNumber, Order(DemoNumber).GiftCardNumber);
		}

		[Fact]
		public void Swiping_a_gift_card_onto_an_invoice_sells_it_then_tops_it_up_and_a_credit_card_is_refused()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = os.CreateObject<Customer>();
			invoice.Customer.FirstName = "Ada";
			invoice.Customer.LastName = "Lovelace";
			invoice.Customer.Birthday = new DateTime(1990, 5, 17);
			os.CommitChanges();
			Window window = program.Show(app.CreateDetailView(os, "CustomerInvoice_DetailView", false, invoice));
			var add = TheProgram.Action<PopupWindowShowAction>(window, "AddGiftCard");
			// Answers the read-method chooser by clicking Swipe, then answers the reader with the
			// track, and returns the popup window the action shows.
			Window Read(string track)
			{
				using(new Dialogs((typeof(ZalnoRo.Common.Win.Forms.GiftCardReadCardMethodForm), f => Ui.Click(f, "Swipe")), Swipe(track)))
					return add.ShowPopupWindow();
			}

			// A credit card track throws before any popup is shown.
			var refused = Assert.Throws<ZalnoRo.ExpressApp.Module.REV23DesktopException>(() => Read(Constants.CREDITCARD_MAGSTRIPE_DEMO));
			Assert.Equal("The swiped card is not a valid RENSATIX Desktop Gift Card.", refused.Message);

			// The first swipe of a number with no card opens the new-card view, filled from the
			// track with the number and a starting balance of 100.
			Window sale = Read(Constants.GIFTCARD_MAGSTRIPE_DEMO);
			var sold = (GiftCard)sale.View.CurrentObject;
			Assert.Equal("GiftCard_DetailView_NewGiftCard", sale.View.Id);
			Assert.Equal(new object[] { DemoNumber, 100m }, new object[] { sold.GiftCardNumber, sold.StartingBalance });
			// Executing with the popup adds the new card to the invoice, and the commit saves
			// both.
			add.DoExecute(sale);
			os.CommitChanges();

			// Swiping the now-saved number again opens a funds-added history item for that same
			// card instead of a new card.
			Window topUp = Read(Constants.GIFTCARD_MAGSTRIPE_DEMO);
			var funds = (GiftCardHistoryItem)topUp.View.CurrentObject;
			Assert.Equal(GiftCardHistoryItemType.FundsAdded, funds.HistoryItemType);
			Assert.Equal(sold.Oid, funds.GiftCard.Oid);
			funds.AdjustmentAmount = 20m;
			add.DoExecute(topUp);
			os.CommitChanges();

			var saved = app.CreateObjectSpace(typeof(GiftCard)).GetObjectByKey<GiftCard>(sold.Oid);
			Assert.Equal(invoice.Oid, saved.CustomerInvoice.Oid);
			// 100 starting balance plus the 20 top-up gives 120.
			Assert.Equal(120m, saved.AvailableBalance);
			// Both the sale and the top-up are recorded in the card's history against this
			// invoice.
			Assert.Equal(2, saved.History.Count(h => h.CustomerInvoice?.Oid == invoice.Oid));
		}

		[Fact]
		public void Deleting_an_invoice_paid_by_gift_card_leaves_the_card_active()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
			GiftCard card = NewCard(os, DemoNumber, 50m);
			card.IsActive = true;
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = os.CreateObject<Customer>();
			invoice.Customer.FirstName = "Ada";
			invoice.Customer.LastName = "Lovelace";
			invoice.Customer.Birthday = new DateTime(1990, 5, 17);
			// What paying 20 of the invoice with the card records on it.
			var spent = os.CreateObject<GiftCardHistoryItem>();
			spent.GiftCard = card;
			spent.HistoryItemType = GiftCardHistoryItemType.FundsRemoved;
			spent.CustomerInvoice = invoice;
			spent.AdjustmentAmount = 20m;
			os.CommitChanges();

			// The invoice is deleted together with the 20 funds-removed item that refers to it.
			os.Delete(invoice);
			os.CommitChanges();
			var saved = app.CreateObjectSpace(typeof(GiftCard)).GetObjectByKey<GiftCard>(card.Oid);
			Assert.True(saved.IsActive);
			// After the deletion the card's balance reads as its starting 50.
			Assert.Equal(50m, saved.AvailableBalance);
		}

		[Fact]
		public void Swipe_button_fills_a_new_cards_number_and_balance_and_refuses_a_credit_card()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(GiftCard));
			var card = os.CreateObject<GiftCard>();
			Window window = program.Show(app.CreateDetailView(os, card, true));
			// The number field uses a button editor whose first button starts the swipe.
			var number = ((DetailView)window.View).GetItems<ButtonPropertyEditor>().Single(e => e.Id == "GiftCardNumber");
			var edit = (DevExpress.XtraEditors.ButtonEdit)number.Control;
			var swipe = edit.Properties.Buttons[0];
			Assert.Equal("Swipe Card", swipe.ToolTip);

			using(new Dialogs(Swipe(Constants.CREDITCARD_MAGSTRIPE_DEMO)))
				Assert.Equal("The swiped card is not a valid RENSATIX Desktop Gift Card.", Assert.Throws<ZalnoRo.ExpressApp.Module.REV23DesktopException>(() => edit.PerformClick(swipe)).Message);
			// A refused swipe leaves the number unset.
			Assert.Null(card.GiftCardNumber);

			using(new Dialogs(Swipe(Constants.GIFTCARD_MAGSTRIPE_DEMO)))
				edit.PerformClick(swipe);
			// A gift card swipe fills the number and a starting balance of 100, as the invoice
			// popup does.
			Assert.Equal(new object[] { DemoNumber, 100m }, new object[] { card.GiftCardNumber, card.StartingBalance });
		}

		/// <summary>Saves a new card with the number from its own detail view (its rules checked).</summary>
		GiftCard Order(string number)
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(GiftCard));
			var card = os.CreateObject<GiftCard>();
			card.GiftCardNumber = number;
			card.StartingBalance = 25m;
			// The card's own detail view is shown before the commit, so the save runs its
			// validation; when the number is taken, that commit throws.
			program.Show(app.CreateDetailView(os, card, true));
			os.CommitChanges();
			return card;
		}
	}
}
