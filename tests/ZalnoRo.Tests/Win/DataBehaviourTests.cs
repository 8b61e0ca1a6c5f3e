/*
 * Saves and deletes business objects through the host's object spaces and checks the side effects:
 * audit history, validation rules, and the cascades linking payments, loyalty points and deposit
 * credits. Each test shows a detail view before committing, so saves run the way they do from a
 * user's window. Objects are committed in the order later steps depend on. Outcomes are read from
 * a fresh object space, so only what reached the database counts.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using Xunit;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.ModuleWin;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.Tests.Win
{
	/// <summary>What the program's data does on save and delete: its rules, its change history, nested work and cascades.</summary>
	[Collection("XafApplication")]
	public class DataBehaviourTests
	{
		[Fact]
		public void Change_history_of_a_customer_lists_its_creation_and_the_changed_last_name_and_no_other_customers_changes()
		{
			using(var program = new TheProgram())
			{
				IObjectSpace os = program.App.CreateObjectSpace(typeof(Customer));
				var customer = os.CreateObject<Customer>();
				customer.FirstName = "Ada";
				customer.LastName = "Byron";
				Window window = program.ShowDetail(os, customer);
				// The first commit records a single creation entry; the names set before it don't
				// appear as separate changes.
				os.CommitChanges();
				customer.LastName = "Lovelace";
				// Another customer's changes are not in this customer's history.
				var other = os.CreateObject<Customer>();
				other.FirstName = "Alan";
				other.LastName = "Turing";
				os.CommitChanges();
				other.LastName = "Mathison";
				// The other customer's create and rename go through the same space but must not
				// appear in the first customer's history.
				os.CommitChanges();

				TheProgram.Action<SimpleAction>(window, "ShowAuditTrail").DoExecute();
				// The audit action opens a list view in the host. Its entries are sorted by
				// ModifiedOn, so the creation comes before the change.
				var history = ((ListView)program.Shown).CollectionSource.List.Cast<AuditDataItemPersistent>().OrderBy(a => a.ModifiedOn).ToList();
				Assert.Equal(new[] { "ObjectCreated", "ObjectChanged" }, history.Select(a => a.OperationType));
				// The change entry records the old and new value and the logged-on user, which is
				// Administrator in the host.
				Assert.Equal(("LastName", "Byron", "Lovelace", "Administrator"), (history[1].PropertyName, history[1].OldValue, history[1].NewValue, history[1].UserName));
			}
		}

		[Fact]
		public void A_second_live_gift_card_of_a_number_and_a_tier_over_100_percent_are_refused()
		{
			using(var program = new TheProgram())
			{
				IObjectSpace os = program.App.CreateObjectSpace(typeof(GiftCard));
				var first = os.CreateObject<GiftCard>();
				first.GiftCardNumber = "GC-1001";
				first.StartingBalance = 50m;
				program.ShowDetail(os, first);
				os.CommitChanges();

				IObjectSpace other = program.App.CreateObjectSpace(typeof(GiftCard));
				var second = other.CreateObject<GiftCard>();
				second.GiftCardNumber = "GC-1001";
				second.StartingBalance = 20m;
				program.ShowDetail(other, second);
				// The rule is expected to fail on the second space's save, because only the first
				// card is saved at that point. The message is matched from its start, with both
				// spaces after the colon.
				Assert.StartsWith("Data Validation Error:  - The gift card number must be unique.", Assert.Throws<ValidationException>(() => other.CommitChanges()).Message);

				IObjectSpace space = program.App.CreateObjectSpace(typeof(DynamicCommission));
				var commission = space.CreateObject<DynamicCommission>();
				commission.Name = "Sales ladder";
				var tier = space.CreateObject<DynamicCommissionTier>();
				tier.CommissionPercent = 150m;
				commission.Tiers.Add(tier);
				program.ShowDetail(space, commission);
				// The tier is only added to the commission's collection, yet its 150 percent fails
				// the save. The message names the field by its caption.
				Assert.Contains("Commission Percent", Assert.Throws<ValidationException>(() => space.CommitChanges()).Message);
			}
		}

		[Fact]
		public void Deleting_the_payment_of_an_invoice_that_earned_a_points_reward_revokes_the_points()
		{
			using(var program = new TheProgram())
			{
				IObjectSpace os = program.App.CreateObjectSpace(typeof(CustomerInvoice));
				// The studio is found through the CurrentLocationId() criteria function, and
				// points are switched on before any sale is made.
				var studio = os.FindObject<Location>(CriteriaOperator.Parse("Oid = CurrentLocationId()"));
				studio.EnablePoints = true;
				studio.PointExpirationDays = 365;
				var item = os.CreateObject<InventoryItem>();
				item.Name = "Ring";
				item.LocationContext.SalePrice = 250m;
				item.Category = os.CreateObject<InventoryCategory>();
				item.Category.Name = "Jewellery";
				// The studio settings and the item are saved before the invoice that uses them is
				// built.
				os.CommitChanges();
				var invoice = os.CreateObject<CustomerInvoice>();
				invoice.Customer = os.CreateObject<Customer>();
				invoice.Customer.FirstName = "Ada";
				invoice.Customer.LastName = "Lovelace";
				var line = os.CreateObject<CustomerInvoiceItem>();
				invoice.Items.Add(line);
				line.InventoryItem = item;
				line.Quantity = 1;
				var payment = os.CreateObject<InvoicePayment>();
				payment.PaymentType = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Cash"));
				payment.Amount = 250m;
				invoice.Payments.Add(payment);
				program.ShowDetail(os, invoice);
				os.CommitChanges();
				// Paying the 250 sale in full is expected to leave exactly one DepositCredit: the
				// points reward.
				Assert.Single(os.GetObjects<DepositCredit>());

				// Deleting only the payment must remove both the reward credit and the points
				// history. A fresh space checks what was saved.
				os.Delete(payment);
				os.CommitChanges();
				IObjectSpace saved = program.App.CreateObjectSpace(typeof(CustomerInvoice));
				Assert.Empty(saved.GetObjects<DepositCredit>());
				Assert.Empty(saved.GetObjects<PointsHistoryItem>());
			}
		}

		[Fact]
		public void Revoking_an_invoices_points_leaves_another_customers_reward_of_the_same_moment()
		{
			using(var program = new TheProgram())
			{
				IObjectSpace os = program.App.CreateObjectSpace(typeof(CustomerInvoice));
				var invoice = os.CreateObject<CustomerInvoice>();
				invoice.Customer = os.CreateObject<Customer>();
				invoice.Customer.FirstName = "Ada";
				invoice.Customer.LastName = "Lovelace";
				var earned = os.CreateObject<PointsHistoryItem>();
				earned.Customer = invoice.Customer;
				earned.CustomerInvoice = invoice;
				earned.HistoryItemType = PointsHistoryItemType.Earned;
				earned.Points = 250;
				var other = os.CreateObject<Customer>();
				other.FirstName = "Alan";
				other.LastName = "Turing";
				var reward = os.CreateObject<DepositCredit>();
				reward.Customer = other;
				reward.SetStartingBalance(10m);
				reward.SetDepositCreditType(DepositCreditType.Reward);
				var redeemed = os.CreateObject<PointsHistoryItem>();
				redeemed.Customer = other;
				redeemed.HistoryItemType = PointsHistoryItemType.Redeemed;
				redeemed.IssuedCredit = reward;
				redeemed.Points = 200;
				// Both customers' points records go out in one commit, so they share the same save
				// moment.
				os.CommitChanges();

				// RevokePoints is called directly, with nothing deleted first.
				invoice.RevokePoints();
				os.CommitChanges();
				IObjectSpace saved = program.App.CreateObjectSpace(typeof(CustomerInvoice));
				// Only the invoice's Earned entry goes. The other customer's Redeemed entry and
				// the credit it issued both remain.
				Assert.Equal(other.Oid, saved.GetObjects<DepositCredit>().Single().Customer.Oid);
				Assert.Equal(PointsHistoryItemType.Redeemed, saved.GetObjects<PointsHistoryItem>().Single().HistoryItemType);
			}
		}
	}
}
