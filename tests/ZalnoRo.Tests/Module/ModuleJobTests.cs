/*
 * Drives the module's behaviour through TheProgram: seeding a new database, save validation, logon
 * and the current location, invoice arithmetic, service payouts, refunds, loyalty points, business
 * hours, invoice numbering and the location licence. Each test builds and disposes its own
 * TheProgram. The security system and the current location are process-wide, so the tests share a
 * collection with the other XAF tests. The parameterless constructor leaves the tests able to use
 * CurrentLocationId() without calling LogOn, while TheProgram(false) is used where the logon
 * itself is under test.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Validation;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Services;
using ZalnoRo.Tests.Win;

namespace ZalnoRo.Tests.Module
{
	// The jobs of the module in the program (TheProgram), through its updater, logon and entities.
	// The security system and the current location are process-wide, as in the program.
	[Collection("XafApplication")]
	public class ModuleJobTests
	{
		/// <summary>A stocked item on sale at the current studio, saved so that invoice lines find its price.</summary>
		internal static InventoryItem SavedItem(IObjectSpace os, decimal price, Tax tax = null)
		{
			// LocationContext holds the item's values for the current location, so price and tax
			// apply at the studio that is logged on.
			var item = os.CreateObject<InventoryItem>();
			item.Name = "Ring " + price;
			item.LocationContext.SalePrice = price;
			item.LocationContext.Tax = tax;
			// Commits the whole object space, so objects the caller created before this call, such
			// as a Tax, are saved as well.
			os.CommitChanges();
			return item;
		}

		[Fact]
		public void Update_of_a_new_database_seeds_the_studio_roles_built_in_users_and_defaults()
		{
			using(var program = new TheProgram())
			using(IObjectSpace os = program.App.CreateObjectSpace(typeof(Location)))
			{
				// Single also proves the update seeded exactly one location.
				var studio = os.GetObjects<Location>().Single();
				Assert.Equal("My Studio", studio.Name);
				// Sorting makes the comparison independent of the order in which roles were
				// seeded.
				Assert.Equal(new[] { "Administrator", "Default", "Inventory Manager" }, os.GetObjects<ZalnoRoRole>().Select(r => r.Name).OrderBy(n => n));
				var admin = os.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), "Administrator"));
				Assert.True(admin.IsBuiltInAccount && !admin.IsServiceAccount && admin.ComparePassword(""));
				Assert.True(os.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), "WorkflowService")).IsServiceAccount);
				// Roles are granted on the employee-at-location link, not on the employee alone.
				var link = os.FindObject<LocationEmployee>(CriteriaOperator.Parse("Location = ? And Employee = ?", studio, admin));
				Assert.Contains(link.Roles, r => r.Name == "Administrator");

				var cash = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Cash"));
				Assert.Equal(PaymentTypeBehaviorType.Cash, cash.BehaviorType);
				Assert.True(cash.OpenCashDrawer && cash.IsBuiltInPaymentType);
				Assert.Equal(PaymentTypeBehaviorType.GiftCard, os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Gift Card")).BehaviorType);
				// Every seeded service type got its settings row at the studio.
				Assert.NotEmpty(os.GetObjects<ServiceType>());
				// Each service type has exactly one settings row for this studio.
				Assert.All(os.GetObjects<ServiceType>(), t => Assert.Single(t.Locations, l => l.Location == studio));
				Assert.NotEmpty(os.GetObjects<PaymentType>().Where(p => p.BehaviorType == PaymentTypeBehaviorType.CreditCard));
				Assert.NotEmpty(os.GetObjects<AppointmentLabel>());
				Assert.NotEmpty(os.GetObjects<Gauge>());
				Assert.NotEmpty(os.GetObjects<JewelryGemConfiguration>());
				Assert.NotNull(studio.WorkflowOptions);
			}
		}

		[Fact]
		public void Save_rules_from_attributes_and_from_the_database_are_checked()
		{
			using(var program = new TheProgram())
			{
				XafApplication app = program.App;
				IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
				var customer = os.CreateObject<Customer>();
				customer.FirstName = "Ada";
				// A root view refreshes the rules stored in the database.
				app.CreateDetailView(os, customer, true);
				// Validate throws when any save rule fails, and the result identifies the failed
				// rule by its Id.
				var error = Assert.Throws<ValidationException>(() => Validator.RuleSet.Validate(os, customer, ContextIdentifier.Save));
				Assert.Contains(error.Result.Results, r => !r.IsValid && r.Rule.Id == "BuiltIn_Customer.LastName");
				customer.LastName = "Lovelace";
				// Passing means no exception, now that the last name is filled in.
				Validator.RuleSet.Validate(os, customer, ContextIdentifier.Save);

				var employee = os.CreateObject<Employee>();
				employee.UserName = "needle";
				employee.PasswordExpirationDays = 0;
				// Only asserts that some save rule rejects an expiration of zero days.
				Assert.Throws<ValidationException>(() => Validator.RuleSet.Validate(os, employee, ContextIdentifier.Save));
			}
		}

		[Fact]
		public void Administrator_logs_on_at_the_studio_which_becomes_the_current_location()
		{
			using(var program = new TheProgram(false))
			{
				XafApplication app = program.App;
				// A bad password throws and leaves nobody authenticated.
				Assert.Throws<AuthenticationException>(() => program.LogOn("wrong"));
				Assert.False(SecuritySystem.IsAuthenticated);

				program.LogOn();
				IObjectSpace os = app.CreateObjectSpace(typeof(Location));
				var studio = os.FindObject<Location>(new BinaryOperator(nameof(Location.Name), "My Studio"));
				Assert.Equal("Administrator", SecuritySystem.CurrentUserName);
				// Logging on sets the process-wide current location to the studio's Oid.
				Assert.Equal(studio.Oid, ZalnoRoSecuritySystem.CurrentLocationId);
				// Criteria see the current location through CurrentLocationId().
				Assert.Same(studio, os.FindObject<Location>(CriteriaOperator.Parse("Oid = CurrentLocationId()")));
				Assert.True(SecurityHelper.IsCurrentUserBuiltInAdmin());

				app.Logoff();
				// Logging off clears the current location.
				Assert.Null(ZalnoRoSecuritySystem.CurrentLocationId);
			}
		}

		[Fact]
		public void Invoice_line_discount_tax_with_its_rounding_mode_and_payments_give_balance_and_status()
		{
			using(var program = new TheProgram())
			{
				XafApplication app = program.App;
				IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
				var tax = os.CreateObject<Tax>();
				tax.Name = "Sales";
				// Rate is a percentage: 10 gives 10% of 12.45, which is 1.245.
				tax.Rate = 10m;
				tax.CalculationType = TaxCalculationType.Subtotal;
				tax.MidpointRoundingType = TaxMidpointRoundingType.AwayFromZero;
				// Because SavedItem commits the object space, the tax above is saved along with
				// the item.
				var ring = SavedItem(os, 7.00m, tax);

				var invoice = os.CreateObject<CustomerInvoice>();
				var line = os.CreateObject<CustomerInvoiceItem>();
				invoice.Items.Add(line);
				// Assigning the item fills in its price of 7.00 for the current studio.
				line.InventoryItem = ring;
				line.Quantity = 2;
				line.CustomerDiscountType = DiscountType.Dollar;
				line.CustomerDiscountDollar = 1.55m;
				// 2 x 7.00 less 1.55 is 12.45; 10% of it is 1.245, away from zero 1.25 (to even 1.24).
				Assert.Equal(12.45m, line.Subtotal);
				Assert.Equal(1.25m, line.TaxAmount);
				// 12.45 subtotal plus 1.25 tax.
				Assert.Equal(13.70m, invoice.TotalAmount);
				Assert.Equal(PaymentStatus.NotPaid, invoice.PaymentStatus);

				// Tax before discounts is taken on 14.00.
				tax.CalculationType = TaxCalculationType.Total;
				// Reassigning the same quantity makes the line recompute under the changed tax
				// type.
				line.Quantity = 2;
				Assert.Equal(1.40m, line.TaxAmount);

				var cash = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Cash"));
				var first = os.CreateObject<InvoicePayment>();
				first.PaymentType = cash;
				first.Amount = 10m;
				invoice.Payments.Add(first);
				// Adding a payment does not recompute the balance; UpdateBalance must be called.
				invoice.UpdateBalance();
				// The total is now 12.45 plus 1.40, which is 13.85; after paying 10 the balance is
				// 3.85.
				Assert.Equal(3.85m, invoice.Balance);
				Assert.Equal(PaymentStatus.PartiallyPaid, invoice.PaymentStatus);

				var second = os.CreateObject<InvoicePayment>();
				second.PaymentType = cash;
				second.Amount = 3.85m;
				invoice.Payments.Add(second);
				invoice.UpdateBalance();
				Assert.Equal(0m, invoice.Balance);
				// A zero balance gives FullyPaid.
				Assert.Equal(PaymentStatus.FullyPaid, invoice.PaymentStatus);
				os.CommitChanges();
			}
		}

		[Fact]
		public void Service_payout_splits_commission_between_location_and_employee_by_discount_rule()
		{
			decimal location, employee, remaining;
			// 100 x 2, location 40%, employee takes the rest.
			Service.GetPayoutAmounts(100m, 2, CommissionType.Percent, 0.40m, 0, CommissionType.Remainder, 0, 0, 0, DiscountPayoutAdjustmentType.Subtotal, out location, out employee, out remaining);
			// 200 gross: the location takes 40%, which is 80, and the remainder of 120 goes to the
			// employee, leaving nothing.
			Assert.Equal((80m, 120m, 0m), (location, employee, remaining));
			// A 20 discount shrinks both shares in proportion: the location's 40% of 180 and a 30
			// fixed fee per unit cut by the 10% the customer saved.
			Service.GetPayoutAmounts(100m, 2, CommissionType.Percent, 0.40m, 0, CommissionType.Dollar, 0, 30m, 20m, DiscountPayoutAdjustmentType.Subtotal, out location, out employee, out remaining);
			// 180 less 72 and 54 leaves 54 unassigned, which is returned as remaining.
			Assert.Equal((72m, 54m, 54m), (location, employee, remaining));
			// The employee absorbs the whole discount.
			Service.GetPayoutAmounts(100m, 2, CommissionType.Percent, 0.40m, 0, CommissionType.Remainder, 0, 0, 20m, DiscountPayoutAdjustmentType.Employee, out location, out employee, out remaining);
			// The location still takes 40% of the full 200; the employee gets 120 less the 20
			// discount.
			Assert.Equal((80m, 100m, 0m), (location, employee, remaining));
		}

		[Fact]
		public void Refund_of_an_invoice_line_by_quantity_and_by_amount_takes_its_share_of_discount_and_tax()
		{
			using(var program = new TheProgram())
			{
				XafApplication app = program.App;
				IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
				var invoice = os.CreateObject<CustomerInvoice>();
				var line = os.CreateObject<CustomerInvoiceItem>();
				invoice.Items.Add(line);
				line.InventoryItem = SavedItem(os, 20m);
				// Price and tax rate are set on the line itself, so no Tax object is involved.
				line.ItemPrice = 20m;
				line.Quantity = 3;
				line.ItemTaxRate = 10m;
				line.CustomerDiscountType = DiscountType.Percent;
				line.CustomerDiscountPercent = 10;
				// 3 x 20 is 60, less 10%, which is 54.
				Assert.Equal(54m, line.Subtotal);

				// One of three units: 20 less 10% is 18, and 10% tax on it.
				CustomerInvoiceItem.GetRefundAmountsByQuantity(line, 1, out decimal subtotal, out decimal tax, out decimal total, out _, out _);
				Assert.Equal((18m, 1.80m, 19.80m), (subtotal, tax, total));
				// An amount of 15 is refunded as one unit with its 10% discount.
				CustomerInvoiceItem.GetRefundAmountsByAmount(line, 15m, out subtotal, out tax, out total, out _, out _);
				// 15 less 10% is 13.50, tax 1.35, total 14.85.
				Assert.Equal((13.50m, 1.35m, 14.85m), (subtotal, tax, total));
				// More units than were sold refunds nothing.
				CustomerInvoiceItem.GetRefundAmountsByQuantity(line, 4, out subtotal, out tax, out total, out _, out _);
				Assert.Equal(0m, total);
			}
		}

		[Fact]
		public void A_paid_invoice_earns_points_and_whole_rewards_are_redeemed_into_a_credit()
		{
			using(var program = new TheProgram())
			{
				XafApplication app = program.App;
				IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
				// With points on, the studio's defaults give a point per unit of subtotal and 5% back
				// in steps of 5.00.
				var studio = os.FindObject<Location>(CriteriaOperator.Parse("Oid = CurrentLocationId()"));
				studio.EnablePoints = true;
				studio.PointExpirationDays = 365;
				var customer = os.CreateObject<Customer>();
				customer.FirstName = "Ada";
				customer.LastName = "Lovelace";
				var invoice = os.CreateObject<CustomerInvoice>();
				invoice.Customer = customer;
				var line = os.CreateObject<CustomerInvoiceItem>();
				invoice.Items.Add(line);
				line.InventoryItem = SavedItem(os, 250m);
				line.Quantity = 1;
				var payment = os.CreateObject<InvoicePayment>();
				payment.PaymentType = os.FindObject<PaymentType>(new BinaryOperator(nameof(PaymentType.Name), "Cash"));
				payment.Amount = 250m;
				invoice.Payments.Add(payment);
				invoice.UpdateBalance();
				// Earning and redemption are asserted only after this commit.
				os.CommitChanges();

				// One point per unit of the 250 subtotal.
				Assert.Equal(250d, invoice.PointsEarned);
				// 250 points at 5% are 12.50, two whole rewards of 5.00; 200 points are redeemed.
				var reward = os.GetObjects<DepositCredit>(new BinaryOperator(nameof(DepositCredit.Customer), customer)).Single();
				Assert.Equal(10m, reward.AvailableBalance);
				// Redemptions are recorded as negative points, so the sum is -200.
				Assert.Equal(-200d, os.GetObjects<PointsHistoryItem>(new BinaryOperator(nameof(PointsHistoryItem.HistoryItemType), PointsHistoryItemType.Redeemed)).Sum(p => p.RegisterPoints));
			}
		}

		[Fact]
		public void Studio_hours_that_close_after_midnight_end_on_the_next_day()
		{
			using(var program = new TheProgram())
			using(IObjectSpace os = program.App.CreateObjectSpace(typeof(Location)))
			{
				var studio = os.GetObjects<Location>().Single();
				// A Friday at noon; only its date and weekday matter.
				var friday = new DateTime(2026, 12, 18, 12, 0, 0);
				// Without business-hours filtering a day runs from midnight to midnight.
				Assert.Equal(friday.Date, studio.GetLocationOpenTimeForDate(friday));
				studio.UseBusinessHoursFiltering = true;
				studio.OpenOnFriday = true;
				// Only the time of day is used; the result lands on the requested date.
				studio.FridayOpen = new DateTime(2000, 1, 1, 18, 0, 0);
				// A close time earlier than the open time is taken as being on the next day.
				studio.FridayClose = new DateTime(2000, 1, 1, 2, 0, 0);
				Assert.Equal(new DateTime(2026, 12, 18, 18, 0, 0), studio.GetLocationOpenTimeForDate(friday));
				Assert.Equal(new DateTime(2026, 12, 19, 2, 0, 0), studio.GetLocationCloseTimeForDate(friday));
				studio.FridayClose = new DateTime(2000, 1, 1, 23, 30, 0);
				// A close time after the open time stays on the same day.
				Assert.Equal(new DateTime(2026, 12, 18, 23, 30, 0), studio.GetLocationCloseTimeForDate(friday));
			}
		}

		[Fact]
		public void Invoice_numbers_count_separately_at_each_studio()
		{
			using(var program = new TheProgram())
			{
				XafApplication app = program.App;
				using(IObjectSpace os = app.CreateObjectSpace(typeof(Location)))
				{
					// A second location is created while logged on at the first one.
					os.CreateObject<Location>().Name = "Second Studio";
					os.CommitChanges();
				}
				// Each call uses a new object space and never commits, yet the second call gets 2,
				// so the counter advances when the invoice is created.
				string NewInvoiceNumber()
				{
					IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
					return os.CreateObject<CustomerInvoice>().InvoiceNumber;
				}
				Assert.Equal(new[] { "1", "2" }, new[] { NewInvoiceNumber(), NewInvoiceNumber() });
				app.Logoff();

				program.LogOn(locationName: "Second Studio");
				// The new studio's count starts again at 1.
				Assert.Equal("1", NewInvoiceNumber());
				using(IObjectSpace os = app.CreateObjectSpace(typeof(Location)))
				{
					os.FindObject<Location>(CriteriaOperator.Parse("Oid = CurrentLocationId()")).InvoiceNumberGenerationType = InvoiceNumberGenerationType.DateTime;
					os.CommitChanges();
				}
				// Date-time mode prefixes the date as yyyyMMdd, and the studio's counter goes on
				// to 2.
				Assert.Equal(DateTime.Today.ToString("yyyyMMdd") + "-2", NewInvoiceNumber());
			}
		}

		[Fact]
		public void A_one_studio_licence_allows_no_further_studio()
		{
			using(var program = new TheProgram())
			{
				XafApplication app = program.App;
				IObjectSpace os = app.CreateObjectSpace(typeof(Location));
				var studio = os.GetObjects<Location>().Single();
				// The multi-studio fields are hidden by this criteria.
				Assert.True(os.IsObjectFitForCriteria(studio, CriteriaOperator.Parse("LicensedLocationCount() <= 1")));

				// Showing the list opens a view whose controllers provide the New action.
				Window window = program.ShowList<Location>(os);
				var newAction = window.GetController<NewObjectViewController>().NewObjectAction;
				// Picks the New item for Location and runs it, and the licence check throws.
				var error = Assert.Throws<REV23DesktopInvalidOperationException>(() => newAction.DoExecute(newAction.Items.First(i => (Type)i.Data == typeof(Location))));
				Assert.Contains("1 studio location", error.Message);
				// A fresh object space confirms that no second location was saved.
				Assert.Single(app.CreateObjectSpace(typeof(Location)).GetObjects<Location>());
			}
		}
	}
}
