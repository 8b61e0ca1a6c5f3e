/*
 * Models a sale invoice as an XPO persistent object and keeps its subtotal, tax, balance, payment
 * status, bulk discounts, loyalty points and stock counts in step with its child collections.
 * ListChanged handlers are attached as the Services, DepositCreditHistoryItems and
 * GiftCardHistoryItems collections are created, and outside loading and saving they rerun the
 * discount and total calculations. UpdateBalance derives PaymentStatus from the balance, and the
 * OnChanged override reacts to each new status by marking services paid, activating gift cards,
 * and awarding or revoking points. OnSaving lowers on-hand stock once per item, and OnDeleting
 * unwinds payments, services, items and history before the base delete.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
	#region Namespaces

	using DevExpress.Data.Filtering;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.ConditionalAppearance;
	using DevExpress.ExpressApp.DC;
	using DevExpress.ExpressApp.Editors;
	using DevExpress.ExpressApp.Filtering;
	using DevExpress.ExpressApp.Model;
	using DevExpress.ExpressApp.Xpo;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.Validation;
	using DevExpress.Xpo;
	using DevExpress.Xpo.DB;
	using DevExpress.Xpo.Metadata;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using ZalnoRo.ExpressApp.Module.Attributes;
	using ZalnoRo.ExpressApp.Module.Collections;
	using ZalnoRo.ExpressApp.Module.Helpers;
	using ZalnoRo.ExpressApp.Module.HelperEntities;
	using ZalnoRo.ExpressApp.Module.Interfaces;
	using ZalnoRo.ExpressApp.Module.Security;
	using ZalnoRo.ExpressApp.Module.Security.Models;

	#endregion

	/// <summary>
	///     The customer invoice.
	/// </summary>
	#region Attrib Area
	[DefaultClassOptions, VisibleInTemplates, ImageName("BO_CustomerInvoice")]
	[ModelDefault("Caption", "Sale/Invoice")]
	[DeleteObjectConfirmation("Sale/Invoice {0}.", "{0} invoices", "Payments, Gift Card Transactions, Deposit/Credit Transactions, awarded points, and sold gift cards will be deleted. Items sold will be returned to inventory on hand.", null, "INVOICE")]
	[Appearance("CustomerInvoiceDateTimeDisabled", TargetItems = "DateTime", Criteria = "!CanBackdate", Priority = 1, Enabled = false)]
	[Appearance("CustomerInvoce_DisableWhenFullyPaid", Criteria = "!CanEdit And PaymentStatus = 'FullyPaid'", Enabled = false, TargetItems = "*;DateTime;DepositCreditHistoryItems;Items;Services;Notes;Payments;GiftCardHistoryItems")]
	[DateRangeCriteria("[DateTime] Between(?, ?)")]
	[EntityNumberSequenceId("customerInvoiceNumber")]
	[ObjectCaptionFormat("{0:Customer.FullName}")]
	[DefaultProperty("Name")]
	#endregion
	public class CustomerInvoice : Invoice, ISupportZalnoRoNotes {

		#region Constructors

		public CustomerInvoice(Session session)
			: base(session) {
		}

		#endregion

		#region Implementation of Properties

		private bool fReceiptPrinted;
		
		/// <summary>
		/// Exposes ToString as a property so the DefaultProperty attribute has a member to bind to;
		/// its value follows ToString's fallbacks: invoice number, then date and customer name,
		/// else an empty string.
		/// </summary>
		public string Name {
			get { return ToString(); }
		}

		#endregion

		#region Implementation of Methods

		public override void AfterConstruction() {
			base.AfterConstruction();

			// Defaults the sales person to the Employee whose key equals the logged-on user's id,
			// so this relies on the user account and the employee record sharing the same Oid.
			Employee = Session.GetObjectByKey<Employee>(SecuritySystem.CurrentUserId);
		}

		#endregion

		#region Implementation of Fields

		private DepositCredit fCreditRefund;

		private Employee fEmployee;

		private Customer fCustomer;

		/// <summary>
		/// Stored under the column PointsEarned; the public property has no setter, so
		/// CalculatePointsForInvoice writes this field directly and raises the change notification
		/// by hand.
		/// </summary>
		[Persistent("PointsEarned")]
		protected internal double fPointsEarned;

		#endregion

		#region Implementation of Properties

		#region Public
		/// <summary>
		/// An issued DepositCredit that UpdateBalance subtracts from the applied amount; it is
		/// read-only in the UI and hidden in the detail view while unset.
		/// </summary>
		[ModelDefault("LookupProperty", "Amount")]
		[ModelDefault("AllowEdit", "False")]
		[ModelDefault("Caption", "Issued Credit")]
		[Appearance("CustomerInvoice.CreditRefund_HiddenWhenNull", Criteria = "CreditRefund is null", Context = "DetailView", Visibility = ViewItemVisibility.Hide)]
		public DepositCredit CreditRefund {
			get { return fCreditRefund; }
			set {
				SetPropertyValue("CreditRefund", ref fCreditRefund, value);

				// Skipped while the object is being loaded or saved, so the balance is recomputed
				// only for edits made to a live object and stored values are kept as they are
				// during loading.
				if (!IsSaving && !IsLoading) {
					UpdateBalance();
				}
			}
		}

		// We have to override this here to hook into the list changed event.
		protected override XPCollection<T> CreateCollection<T>(XPMemberInfo property) {
			// Each association collection passes through here as it is created, so this is where
			// its ListChanged handler is attached; Items and Payments get no handler here.
			var collection = base.CreateCollection<T>(property);

			if (property.Name == "Services") {
				collection.ListChanged += Services_ListChanged;
			}

			if (property.Name == "DepositCreditHistoryItems") {
				collection.ListChanged += DepositCredits_ListChanged;
			}

			if (property.Name == "GiftCardHistoryItems") {
				collection.ListChanged += GiftCards_ListChanged;
			}

			return collection;
		}

		/// <summary>
		/// Adding or removing a gift card history entry changes the subtotal (starting balances and
		/// added funds count toward it), so amounts and balance are both recomputed; other change
		/// types such as property edits or resets are ignored.
		/// </summary>
		private void GiftCards_ListChanged(Object sender, ListChangedEventArgs e) {
			if (!IsSaving && !IsLoading) {
				if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted) {
					UpdateAmountsAndBalance();
				}
			}
		}

		/// <summary>
		/// Deposit and credit history affects only the balance, not subtotal or tax, so
		/// UpdateBalance alone runs.
		/// </summary>
		private void DepositCredits_ListChanged(Object sender, ListChangedEventArgs e) {
			if (!IsSaving && !IsLoading) {
				if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted) {
					UpdateBalance();
				}
			}
		}

		/// <summary>
		/// For an added service, bulk discounts are first recalculated across all services sharing
		/// its code, then inventory items configured to be invoiced with its service type are
		/// appended to Items, and only then are totals refreshed so they include both. A deletion
		/// only refreshes totals; the discounts of the remaining services are not recalculated
		/// here.
		/// </summary>
		private void Services_ListChanged(Object sender, ListChangedEventArgs e) {
			if (!IsSaving && !IsLoading) {
				if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted) {
					if (e.ListChangedType == ListChangedType.ItemAdded) {
						var addedService = Services[e.NewIndex];
						CalculateBulkDiscountCodesForService(addedService);
						AddInvoicableInventoryItems(addedService);
					}

					UpdateAmountsAndBalance();
				}
			}
		}

		/// <summary>
		/// Applies per-service pricing to an inventory line. For each service on the invoice it
		/// looks for a mapping between that service's type and the line's location inventory entry;
		/// the first mapping with UseServicePrice sets price, commission settings and, if unset,
		/// the employee, then stops. Mappings without it only copy NonTaxable and recompute the
		/// line total, and the loop goes on.
		/// </summary>
		protected internal void CalculateServiceSalePriceForItem(CustomerInvoiceItem savedItem) {
			// This can be null when it's creating a new CustomerInvoiceItem.
			if (savedItem.LocationInventoryItem == null) {
				return;
			}

			foreach (var service in Services) {
				var serviceTypeItem = GetServiceTypeItem(service, savedItem.LocationInventoryItem);
				if (savedItem != null && serviceTypeItem != null) {
					savedItem.NonTaxable = serviceTypeItem.NonTaxable;

					if (serviceTypeItem.UseServicePrice) {
						savedItem.ItemPrice = serviceTypeItem.ServicePrice;

						if (savedItem.Employee == null) {
							// The service's employee is fetched again by Oid in this invoice's
							// session, so the line does not reference an object owned by a
							// different XPO session.
							savedItem.Employee = service.Employee != null ? Session.GetObjectByKey<Employee>(service.Employee.Oid) : null;
						}

						savedItem.EmployeeCommissionType = serviceTypeItem.EmployeeCommissionType;
						savedItem.EmployeeCommissionDollar = serviceTypeItem.EmployeeCommissionDollar;
						savedItem.EmployeeCommissionPercent = serviceTypeItem.EmployeeCommissionPercent;

						savedItem.UpdateTotalAmount();
						return;
					} else {
						savedItem.UpdateTotalAmount();
					}
				}
			}
		}

		/// <summary>
		/// Linear search of the location item's service-type mappings; returns the first whose
		/// service type equals the service's, or null when the item has no mapping for it.
		/// </summary>
		private LocationServiceTypeInventoryItem GetServiceTypeItem(Service service, LocationInventoryItem locationInventoryItem) {
			foreach (LocationServiceTypeInventoryItem i in locationInventoryItem.ServiceTypeInventoryItems) {
				if (i.LocationServiceType.ServiceType == service.ServiceType) {
					return i;
				}
			}

			return null;
		}

		/// <summary>
		/// Predicts which bulk tier a service's code would reach using refundable rather than
		/// original quantities, without changing any service. It gathers services sharing the code,
		/// sums their RefundableQuantity, looks up the active tier at this invoice's location whose
		/// range contains that sum, and returns it only if at least one gathered service would get
		/// a usable discount from it; otherwise null.
		/// </summary>
		public ServiceTypeBulkDiscountTier GetServiceTypeBulkDiscountCodeAfterRefund(Service service) {
			if (service == null || service.LocationServiceType == null || service.LocationServiceType.BulkDiscountCode == null) {
				return null;
			}

			double totalQuantity = 0, tmpQuantity;

			var services = new List<Service>();

			// Sorting the live Services collection also changes the order later readers of
			// Services see. Largest refundable quantity comes first, so with FirstIsFullPrice the
			// single full-price unit is taken from the biggest line.
			Services.Sorting = new SortingCollection(
				new SortProperty("RefundableQuantity", SortingDirection.Descending),
				new SortProperty("CustomerDiscountType", SortingDirection.Ascending)
			);

			// Get the total quantity of all services that has the same bulk discount code.
			var matchCustomer = service.LocationServiceType.BulkDiscountCode.MatchCustomer;
			var matchServiceType = service.LocationServiceType.BulkDiscountCode.MatchServiceType;
			foreach (var itr in Services) {
				if (itr.LocationServiceType != null && itr.LocationServiceType.BulkDiscountCode == service.LocationServiceType.BulkDiscountCode) {
					// When the service passed in is deleted, every service with the same code is
					// gathered without the customer and service-type filters and nothing is
					// summed, so the tier lookup runs with a total of zero.
					if (service.IsDeleted) {
						services.Add(itr);
						continue;
					}

					// With MatchCustomer set only services of the same customer pool their
					// quantities; e.g. 3 units for customer A and 2 for customer B give A a total
					// of 3, not 5.
					if (matchCustomer && itr.Customer.Oid != service.Customer.Oid) {
						continue;
					}

					if (matchServiceType && itr.ServiceType.Oid != service.ServiceType.Oid) {
						continue;
					}

					totalQuantity += itr.RefundableQuantity;
					services.Add(itr);
				}
			}

			// Finds a tier of the same code that is active, enabled at this invoice's location,
			// and whose StartQuantity to EndQuantity range (or open-ended range) includes the sum;
			// e.g. with tiers 1–4 and 5+ a total of 5 selects the 5+ tier. FindObject yields a
			// single object, so overlapping tiers give just one of them.
			var bulkDiscountCode = Session.FindObject<ServiceTypeBulkDiscountTier>(CriteriaOperator.Parse(@"
				ServiceTypeBulkDiscountCode.Oid = ? And
				ServiceTypeBulkDiscountCode.Active = True And
				ServiceTypeBulkDiscountCode.Locations[Oid = ?] And
				([StartQuantity] <= ? And ([EndQuantity] >= ? Or [EndQuantityInfinite] = 'True'))",
				service.LocationServiceType.BulkDiscountCode.Oid, this.Location.Oid, totalQuantity, totalQuantity));

			if (bulkDiscountCode != null) {
				for (Int32 i = 0; i < services.Count; i++) {
					var itr = services[i];
					// With FirstIsFullPrice one unit of the first, largest line is left
					// undiscounted; e.g. a Dollar tier of 2.00 on 3 refundable units gives 2 ×
					// 2.00 = 4.00 instead of 6.00.
					if (bulkDiscountCode.FirstIsFullPrice && i == 0) {
						tmpQuantity = itr.RefundableQuantity - 1;
					} else {
						tmpQuantity = itr.RefundableQuantity;
					}

					decimal tmpTotalDiscountAmount = 0;
					if (bulkDiscountCode.DiscountType == DiscountType.Dollar) {
						tmpTotalDiscountAmount = bulkDiscountCode.DiscountAmount * (Decimal) tmpQuantity;
					} else if (bulkDiscountCode.DiscountType == DiscountType.Percent) {
						// Percent tiers take Amount × percent / 100 × quantity; e.g. Amount 40 at
						// 10% for 2 units gives 40 × 0.10 × 2 = 8.
						tmpTotalDiscountAmount = itr.Amount * (bulkDiscountCode.DiscountPercent / 100) * (Decimal) tmpQuantity;
					}

					var customerManualDiscountAmount = itr.GetManualCustomerDiscountAmount();
					// Without SkipIfManualDiscountIsGreater any positive discount qualifies; with
					// it the bulk discount must be strictly larger than the service's manual
					// customer discount. One qualifying service is enough for the tier to be
					// returned.
					if (!bulkDiscountCode.ServiceTypeBulkDiscountCode.SkipIfManualDiscountIsGreater && tmpTotalDiscountAmount > 0 ||
						bulkDiscountCode.ServiceTypeBulkDiscountCode.SkipIfManualDiscountIsGreater && tmpTotalDiscountAmount > customerManualDiscountAmount) {
						return bulkDiscountCode;
					}
				}

				return null;
			}

			return null;
		}

		/// <summary>
		/// Totals original, refunded and refundable quantities over the customer lines that
		/// currently carry the given applied tier, comparing by reference; other invoice item types
		/// are skipped and all three outputs stay 0 when nothing matches.
		/// </summary>
		public static void GetQuantityForItemsInBulkDiscountTier(CustomerInvoice customerInvoice, BulkDiscountTier bulkDiscountTier, out Double total, out Double refunded, out Double refundable) {
			total = refunded = refundable = 0.0;

			foreach (InvoiceItem invoiceItem in customerInvoice.Items) {
				if (invoiceItem is CustomerInvoiceItem && ((CustomerInvoiceItem) invoiceItem).AppliedBulkDiscountTier == bulkDiscountTier) {
					refunded += invoiceItem.RefundedQuantity;
					refundable += invoiceItem.RefundableQuantity;
					total += invoiceItem.Quantity;
				}
			}
		}

		/// <summary>
		/// Same totals as the item version, taken over services whose applied tier is the given
		/// one.
		/// </summary>
		public static void GetQuantityForServicesInBulkDiscountTier(CustomerInvoice customerInvoice, ServiceTypeBulkDiscountTier bulkDiscountTier, out Double total, out Double refunded, out Double refundable) {
			total = refunded = refundable = 0.0;

			foreach (Service service in customerInvoice.Services) {
				if (service.AppliedBulkDiscountTier == bulkDiscountTier) {
					refunded += service.RefundedQuantity;
					refundable += service.RefundableQuantity;
					total += service.Quantity;
				}
			}
		}

		/// <summary>
		/// Item counterpart of the service prediction with fewer rules: every line sharing the code
		/// contributes its RefundableQuantity, with no customer or type matching, and the covering
		/// tier is returned without checking whether any line would benefit. Null when the line has
		/// no code or no tier covers the sum.
		/// </summary>
		public BulkDiscountTier GetCustomerInvoiceItemBulkDiscountCodeAfterRefund(CustomerInvoiceItem savedItem) {
			double totalQuantity = 0;
			if (savedItem.BulkDiscountCode == null) {
				return null;
			}

			var items = new List<CustomerInvoiceItem>();

			// Get the total quantity of all items that has the same bulk discount code.
			foreach (CustomerInvoiceItem item in Items) {
				if (item != null && item.BulkDiscountCode == savedItem.BulkDiscountCode) {
					totalQuantity += item.RefundableQuantity;

					items.Add(item);
				}
			}

			return Session.FindObject<BulkDiscountTier>(CriteriaOperator.Parse(@"
				BulkDiscountCode.Oid = ? And
				BulkDiscountCode.Active = True And
				BulkDiscountCode.Locations[Oid = ?] And
				([StartQuantity] <= ? And ([EndQuantity] >= ? Or [EndQuantityInfinite] = 'True'))",
				savedItem.BulkDiscountCode.Oid, this.Location.Oid, totalQuantity, totalQuantity));
		}

		/// <summary>
		/// Recalculates and writes the bulk discount for every service sharing the saved service's
		/// code. Quantities are pooled over the group, subject to MatchCustomer and
		/// MatchServiceType, a tier is looked up for the pooled total, and each service then either
		/// receives the tier's discount as a fixed dollar subtotal discount or goes back to its
		/// manual discount; amounts and payouts are refreshed for each.
		/// </summary>
		protected internal void CalculateBulkDiscountCodesForService(Service savedService) {
			// The tier lookup filters by this invoice's location, so without a location nothing is
			// recalculated.
			if (savedService == null || this.Location == null) {
				return;
			}

			if (savedService.ServiceType == null || savedService.LocationServiceType == null || savedService.LocationServiceType.BulkDiscountCode == null) {
				return;
			}

			double totalQuantity = 0;

			var services = new List<Service>();

			// Largest quantity first, so with FirstIsFullPrice the one full-price unit comes from
			// the biggest line; ties are ordered by CustomerDiscountType ascending.
			Services.Sorting = new SortingCollection(
				new SortProperty("Quantity", SortingDirection.Descending),
				new SortProperty("CustomerDiscountType", SortingDirection.Ascending)
			);

			// Get the total quantity of all services that has the same bulk discount code.
			var matchCustomer = savedService.LocationServiceType.BulkDiscountCode.MatchCustomer;
			var matchServiceType = savedService.LocationServiceType.BulkDiscountCode.MatchServiceType;
			foreach (var itr in Services) {
				if (itr.ServiceType != null && itr.LocationServiceType != null && itr.LocationServiceType.BulkDiscountCode != null && itr.LocationServiceType.BulkDiscountCode == savedService.LocationServiceType.BulkDiscountCode) {
					if (savedService.IsDeleted) {
						services.Add(itr);
						continue;
					}

					if (matchCustomer && itr.Customer.Oid != savedService.Customer.Oid) {
						continue;
					}

					if (matchServiceType && itr.ServiceType.Oid != savedService.ServiceType.Oid) {
						continue;
					}

					// e.g. services of 3 and 2 units with the same code pool to 5, and the tier
					// covering 5 is then tried for both.
					totalQuantity += itr.Quantity;
					services.Add(itr);
				}
			}

			var bulkDiscountCode = Session.FindObject<ServiceTypeBulkDiscountTier>(CriteriaOperator.Parse(@"
				ServiceTypeBulkDiscountCode.Oid = ? And
				ServiceTypeBulkDiscountCode.Active = True And
				ServiceTypeBulkDiscountCode.Locations[Oid = ?] And
				([StartQuantity] <= ? And ([EndQuantity] >= ? Or [EndQuantityInfinite] = 'True'))",
				savedService.LocationServiceType.BulkDiscountCode.Oid, this.Location.Oid, totalQuantity, totalQuantity));

			if (bulkDiscountCode != null) {
				for (Int32 i = 0; i < services.Count; i++) {
					var itr = services[i];

					Double tmpQuantity;
					// tmpQuantity is the number of discounted units; e.g. with FirstIsFullPrice a
					// first line of 3 units is discounted on 2.
					if (bulkDiscountCode.FirstIsFullPrice && i == 0) {
						tmpQuantity = itr.Quantity - 1;
					} else {
						tmpQuantity = itr.Quantity;
					}

					decimal tmpTotalDiscountAmount = 0;
					if (bulkDiscountCode.DiscountType == DiscountType.Dollar) {
						tmpTotalDiscountAmount = bulkDiscountCode.DiscountAmount * (Decimal) tmpQuantity;
					} else if (bulkDiscountCode.DiscountType == DiscountType.Percent) {
						tmpTotalDiscountAmount = itr.Amount * (bulkDiscountCode.DiscountPercent / 100) * (Decimal) tmpQuantity;
					}

					var customerManualDiscountAmount = itr.GetManualCustomerDiscountAmount();

					if (!bulkDiscountCode.ServiceTypeBulkDiscountCode.SkipIfManualDiscountIsGreater && tmpTotalDiscountAmount > 0 ||
						bulkDiscountCode.ServiceTypeBulkDiscountCode.SkipIfManualDiscountIsGreater && tmpTotalDiscountAmount > customerManualDiscountAmount) {

						// Percent tiers are converted here too, so the service always stores a
						// Dollar discount equal to tmpTotalDiscountAmount; e.g. a 10% tier on
						// Amount 50 for 2 units stores 10.00.
						itr.CustomerDiscountPayoutAdjustmentType = DiscountPayoutAdjustmentType.Subtotal;
						itr.SetDiscount(DiscountType.Dollar, 0, tmpTotalDiscountAmount, DiscountPayoutAdjustmentType.Subtotal, false);
						itr.AppliedBulkDiscountTier = bulkDiscountCode;

						itr.UpdateDefaultAmount(false);
						itr.UpdatePayouts();
					} else {
						// A service that gains nothing from the tier loses any tier applied
						// earlier and gets its manual discount back.
						itr.AppliedBulkDiscountTier = null;
						itr.RevertToManualDiscount();

						itr.UpdateDefaultAmount(false);
						itr.UpdatePayouts();
					}
				}
			} else {
				// No tier covers the pooled total, for example after a removal drops it below
				// StartQuantity, so each grouped service is reset to its manual discount.
				foreach (var itr in services) {
					itr.AppliedBulkDiscountTier = null;
					itr.RevertToManualDiscount();

					itr.UpdateDefaultAmount(false);
					itr.UpdatePayouts();
				}
			}
		}

		/// <summary>
		/// Item version of the recalculation: lines sharing the code pool their Quantity and the
		/// covering tier is applied as a percent discount. Only lines whose applied tier differs
		/// from the found tier are touched, so lines already on it are not recomputed. A missing or
		/// inactive code returns before anything is read or changed.
		/// </summary>
		protected internal void CalculateBulkDiscountCodesForItem(CustomerInvoiceItem savedItem) {
			if (savedItem.BulkDiscountCode == null || !savedItem.BulkDiscountCode.Active) {
				return;
			}

			double totalQuantity = 0;
			var customerInvoiceItems = new List<CustomerInvoiceItem>();

			// Get the total quantity of all items that has the same bulk discount code.
			foreach (InvoiceItem invoiceItem in Items) {
				// A line that is in the middle of its own deletion is left out, so the pooled
				// total reflects the lines that will remain.
				if (invoiceItem is CustomerInvoiceItem && !((CustomerInvoiceItem) invoiceItem).IsDeleting) {
					if (((CustomerInvoiceItem) invoiceItem).BulkDiscountCode == savedItem.BulkDiscountCode) {
						totalQuantity += invoiceItem.Quantity;
						customerInvoiceItems.Add((CustomerInvoiceItem) invoiceItem);
					}
				}
			}

			var bulkDiscountCode = Session.FindObject<BulkDiscountTier>(CriteriaOperator.Parse(@"
					BulkDiscountCode.Oid = ? And
					BulkDiscountCode.Active = True And
					BulkDiscountCode.Locations[Oid = ?] And
					([StartQuantity] <= ? And ([EndQuantity] >= ? Or [EndQuantityInfinite] = 'True'))",
					savedItem.BulkDiscountCode.Oid, this.Location.Oid, totalQuantity, totalQuantity));

			if (bulkDiscountCode != null) {
				foreach (var itr in customerInvoiceItems) {
					if (itr.AppliedBulkDiscountTier != bulkDiscountCode) {
						var customerManualDiscountAmount = itr.GetManualCustomerDiscountAmount();
						// The candidate discount is a percent of price times quantity via
						// DiscountHelper; with SkipIfManualDiscountIsGreater the bulk discount
						// wins ties here (>=), whereas services need strictly more.
						var totalDiscountAmountInCustomerInvoiceItem = DiscountHelper.GetDiscountAmount(itr.ItemPrice, itr.Quantity, DiscountType.Percent, (bulkDiscountCode.DiscountPercent / 100), 0);
						if (!bulkDiscountCode.BulkDiscountCode.SkipIfManualDiscountIsGreater && totalDiscountAmountInCustomerInvoiceItem > 0 ||
							bulkDiscountCode.BulkDiscountCode.SkipIfManualDiscountIsGreater && totalDiscountAmountInCustomerInvoiceItem >= customerManualDiscountAmount) {
							itr.AppliedBulkDiscountTier = bulkDiscountCode;
							// Items keep the discount as a percent, while services store a
							// converted dollar amount.
							itr.SetDiscount(DiscountType.Percent, bulkDiscountCode.DiscountPercent, 0, DiscountPayoutAdjustmentType.Subtotal);
							itr.UpdateTotalAmount();
							itr.UpdateEmployeePayout();
						} else {
							itr.AppliedBulkDiscountTier = null;
							itr.RevertToManualDiscount();
							itr.UpdateTotalAmount();
							itr.UpdateEmployeePayout();
						}
					}
				}
			} else {
				// With no covering tier, only lines still carrying a tier are reverted to their
				// manual discount.
				foreach (var itr in customerInvoiceItems) {
					if (itr.AppliedBulkDiscountTier != null) {
						itr.AppliedBulkDiscountTier = null;
						itr.RevertToManualDiscount();
						itr.UpdateTotalAmount();
						itr.UpdateEmployeePayout();
					}
				}
			}
		}

		/// <summary>
		/// Adds one customer line for each inventory mapping of the service's type at the service's
		/// location flagged InvoiceToCustomer. Price comes from the mapping's service price or the
		/// location sale price, quantity from the service or a fixed amount per service, and the
		/// employee and commission settings from the service and mapping.
		/// </summary>
		private void AddInvoicableInventoryItems(Service service) {
			if (service != null && service.ServiceType != null) {
				// Query all the items that should be added along with this service.
				using (var xpc = new XPCollection<LocationServiceTypeInventoryItem>(Session, CriteriaOperator.Parse("LocationServiceType.ServiceType = ? AND LocationServiceType.Location = ? AND InvoiceToCustomer = True", service.ServiceType, service.Location))) {
					foreach (LocationServiceTypeInventoryItem triggerItem in xpc) {
						// We now know there is an item mapped who needs to be added. So let's create the invoice item.
						var item = new CustomerInvoiceItem(Session) { InventoryItem = triggerItem.LocationInventoryItem.InventoryItem };

						if (triggerItem.NonTaxable) {
							// A zero tax rate is how a non-taxable mapping is carried onto the
							// line.
							item.ItemTaxRate = 0;
						}

						item.ItemPrice = triggerItem.UseServicePrice ? triggerItem.ServicePrice : triggerItem.LocationInventoryItem.SalePrice;
						// e.g. a service of quantity 2 with UseServiceQuantity adds 2 units;
						// otherwise QuantityUsedInService is used whatever the service quantity
						// is.
						item.Quantity = triggerItem.UseServiceQuantity ? service.Quantity : triggerItem.QuantityUsedInService;

						item.Employee = service.Employee;
						item.EmployeeCommissionType = triggerItem.EmployeeCommissionType;
						item.EmployeeCommissionDollar = triggerItem.EmployeeCommissionDollar;
						item.EmployeeCommissionPercent = triggerItem.EmployeeCommissionPercent;

						this.Items.Add(item);
					}
				}
			}
		}

		#region Entity

		/// <summary>
		/// Choices are limited to active employees with an active assignment at the current
		/// location.
		/// </summary>
		[DataSourceCriteria("Locations[Location.Oid = CurrentLocationId() And IsActive = True] And IsActive = True")]
		[XafDisplayName("Sales Person")]
		[ToolTip("The sales person field acts as the default employee to use when adding a new item to this invoice.", "Sales Person")]
		public Employee Employee {
			get {
				return fEmployee;
			}
			set {
				SetPropertyValue<Employee>("Employee", ref fEmployee, value);
			}
		}

		/// <summary>
		/// A UI change posts back at once, and a customer is required before saving.
		/// </summary>
		[ImmediatePostData, Association("CustomerInvoice")]
		[RuleRequiredField(DefaultContexts.Save)]
		public Customer Customer {
			get {
				return fCustomer;
			}
			set {
				SetPropertyValue<Customer>("Customer", ref fCustomer, value);
			}
		}

		/// <summary>
		/// Only services not yet attached to an invoice are offered when linking.
		/// </summary>
		[Association("CustomerInvoiceService"), DataSourceCriteria("Invoice is null")]
		public XPCollection<Service> Services {
			get {
				return GetCollection<Service>("Services");
			}
		}

		[Association("CustomerInvoiceGiftCardHistoryItem")]
		public XPCollection<GiftCardHistoryItem> GiftCardHistoryItems {
			get {
				return GetCollection<GiftCardHistoryItem>("GiftCardHistoryItems");
			}
		}

		[Association("CustomerInvoiceDepositCreditHistoryItem")]
		public XPCollection<DepositCreditHistoryItem> DepositCreditHistoryItems {
			get {
				return GetCollection<DepositCreditHistoryItem>("DepositCreditHistoryItems");
			}
		}

		#endregion

		#region Alias

		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[PersistentAlias("DepositCreditHistoryItems[DepositCredit.DepositCreditType = 'Deposit'].Sum(RegisterAmount)")]
		public Decimal TotalDeposits {
			get { return Convert.ToDecimal(EvaluateAlias("TotalDeposits")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[PersistentAlias("DepositCreditHistoryItems[DepositCredit.DepositCreditType = 'Credit'].Sum(RegisterAmount)")]
		public Decimal TotalCredits {
			get { return Convert.ToDecimal(EvaluateAlias("TotalCredits")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[PersistentAlias("DepositCreditHistoryItems[].Sum(RegisterAmount)")]
		public Decimal TotalDepositCredits {
			get { return Convert.ToDecimal(EvaluateAlias("TotalDepositCredits")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[PersistentAlias("Services[].Sum(Subtotal)")]
		public Decimal ServicesSubtotal {
			get { return Convert.ToDecimal(EvaluateAlias("ServicesSubtotal")); }
		}
		
		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[PersistentAlias("(Subtotal  + TaxAmount) - Services[].Sum(Subtotal)")]
		public Decimal NonServicesSubtotal {
			get { return Convert.ToDecimal(EvaluateAlias("NonServicesSubtotal")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[PersistentAlias("Items[].Sum(TotalDiscount)")]
		public Decimal TotalItemsDiscount {
			get { return Convert.ToDecimal(EvaluateAlias("TotalItemsDiscount")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[PersistentAlias("Services[].Sum(TotalDiscount)")]
		public Decimal TotalServicesDiscount {
			get { return Convert.ToDecimal(EvaluateAlias("TotalServicesDiscount"));  }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		[Appearance("CustomerInvoice.TotalDiscount_HiddenWhenNoDiscount", Criteria = "TotalDiscount <= 0", Context = "DetailView", Visibility = ViewItemVisibility.Hide)]
		public Decimal TotalDiscount {
			get {
				return TotalItemsDiscount + TotalServicesDiscount;
			}
		}

		/// <summary>
		/// True when any service or any item has at least one return or refund history entry.
		/// </summary>
		[PersistentAlias("[Services][[ReturnRefundHistoryItems][]] Or [Items][[ReturnRefundHistoryItems][]]")]
		public Boolean HasRefunds {
			get { return Convert.ToBoolean(EvaluateAlias("HasRefunds")); }
		}


		[SearchMemberOptions(SearchMemberMode.Include)]
		public Int32 PaymentBehaviorTypesCount {
			get {
				// Counts distinct behavior types over payments that are not voided, a payment
				// without a PaymentType counting as one null type; a count above 1 makes
				// PaymentType report Split.
				return Payments.Where(p => !p.IsVoided).Select(p => p.PaymentType?.BehaviorType).Distinct().Count();
			}
		}

		/// <summary>
		/// Split when more than one behavior type is in use, null when there are no inbound
		/// payments, otherwise the largest behavior type caption among inbound payments.
		/// </summary>
		[PersistentAlias("Iif(PaymentBehaviorTypesCount > 1, 'Split', Iif(Payments[PaymentDirectionType = 'Inbound'].Count() = 0, null, Payments[PaymentDirectionType = 'Inbound'].Max(GetEnumCaption(PaymentType.BehaviorType))))")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public String PaymentType {
			get { return Convert.ToString(EvaluateAlias("PaymentType")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[PersistentAlias("Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'Cash'].Sum(RegisterAmount)")]
		public Decimal TotalCashPayments {
			get { return Convert.ToDecimal(EvaluateAlias("TotalCashPayments")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[PersistentAlias("Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'CreditCard'].Sum(RegisterAmount)")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Decimal TotalCreditCardPayments {
			get { return Convert.ToDecimal(EvaluateAlias("TotalCreditCardPayments")); }
		}

		[ModelDefault("DisplayFormat", "{0:c}")]
		[PersistentAlias("Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'GiftCard'].Sum(RegisterAmount)")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Decimal TotalGiftCardPayments {
			get { return Convert.ToDecimal(EvaluateAlias("TotalGiftCardPayments")); }
		}

		/// <summary>
		/// Floor rounds the sum down to a whole amount; e.g. 12.75 becomes 12.
		/// </summary>
		[ModelDefault("DisplayFormat", "{0:c}")]
		[PersistentAlias("Floor(Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'Default'].Sum(RegisterAmount))")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Decimal TotalOtherPayments {
			get { return Convert.ToDecimal(EvaluateAlias("TotalOtherPayments")); }
		}



		/// <summary>
		/// True only when there is at least one inbound payment and every inbound payment is cash;
		/// counts are compared, not amounts. The three flags below follow the same pattern.
		/// </summary>
		[PersistentAlias("Payments[PaymentDirectionType = 'Inbound'].Count() > 0 And (Payments[PaymentDirectionType = 'Inbound'].Count() = Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'Cash'].Count())")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Boolean IsFullPaymentAmountCash {
			get { return Convert.ToBoolean(EvaluateAlias("IsFullPaymentAmountCash")); }
		}

		[PersistentAlias("Payments[PaymentDirectionType = 'Inbound'].Count() > 0 And (Payments[PaymentDirectionType = 'Inbound'].Count() = Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'CreditCard'].Count())")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Boolean IsFullPaymentAmountCreditCard {
			get { return Convert.ToBoolean(EvaluateAlias("IsFullPaymentAmountCreditCard")); }
		}

		[PersistentAlias("Payments[PaymentDirectionType = 'Inbound'].Count() > 0 And (Payments[PaymentDirectionType = 'Inbound'].Count() = Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'GiftCard'].Count())")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Boolean IsFullPaymentAmountGiftCard {
			get { return Convert.ToBoolean(EvaluateAlias("IsFullPaymentAmountGiftCard")); }
		}

		[PersistentAlias("Payments[PaymentDirectionType = 'Inbound'].Count() > 0 And (Payments[PaymentDirectionType = 'Inbound'].Count() = Payments[PaymentDirectionType = 'Inbound' And PaymentType.BehaviorType = 'Default'].Count())")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Boolean IsFullPaymentAmountOther {
			get { return Convert.ToBoolean(EvaluateAlias("IsFullPaymentAmountOther")); }
		}

		/// <summary>
		/// Takes payments of every direction, not just inbound, and gives 0 when there are none.
		/// </summary>
		[ModelDefault("DisplayFormat", "{0:c}")]
		[PersistentAlias("Iif(Payments[PaymentType.BehaviorType <> 'Cash'].Exists(), Payments[PaymentType.BehaviorType <> 'Cash'].Sum(RegisterAmount), 0)")]
		public Decimal TotalNonCashPayments {
			get { return Convert.ToDecimal(EvaluateAlias("TotalNonCashPayments")); }
		}

		
		/// <summary>
		/// How far non-cash payments fall short of NonServicesSubtotal, never negative; e.g.
		/// NonServicesSubtotal 50 with 30 non-cash gives 20, and with 60 non-cash gives 0.
		/// </summary>
		[ModelDefault("DisplayFormat", "{0:c}")]
		[PersistentAlias("Iif(TotalNonCashPayments >= NonServicesSubtotal, 0, Abs(NonServicesSubtotal - TotalNonCashPayments))")]
		public Decimal ServiceCashPaymentsAdjustment {
			get { return Convert.ToDecimal(EvaluateAlias("ServiceCashPaymentsAdjustment")); }
		}

		/// <summary>
		/// Cash paid minus that shortfall; e.g. 70 cash and a 20 adjustment give 50. Zero when no
		/// cash was paid.
		/// </summary>
		[ModelDefault("DisplayFormat", "{0:c}")]
		[PersistentAlias("Iif(TotalCashPayments > 0, TotalCashPayments - ServiceCashPaymentsAdjustment, 0)")]
		public Decimal TotalServicesCashPayments {
			get { return Convert.ToDecimal(EvaluateAlias("TotalServicesCashPayments")); }
		}

		/// <summary>
		/// Share of TotalAmount paid in cash, in percent; e.g. 25 cash of a 100 total gives 25.
		/// Zero when the total is not positive, which avoids dividing by zero; the three ratios
		/// below work the same way.
		/// </summary>
		[ModelDefault("DisplayFormat", "{0:N}%")]
		[ModelDefault("EditMask", @"##0.##\%")]
		[PersistentAlias("Iif(TotalAmount > 0, (TotalCashPayments / TotalAmount) * 100, 0)")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Double CashPaymentsPercentageOfTotal {
			get { return Convert.ToDouble(EvaluateAlias("CashPaymentsPercentageOfTotal")); }
		}

		[ModelDefault("DisplayFormat", "{0:N}%")]
		[ModelDefault("EditMask", @"##0.##\%")]
		[PersistentAlias("Iif(TotalAmount > 0, (TotalCreditCardPayments / TotalAmount) * 100, 0)")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Double CreditCardPaymentsPercentageOfTotal {
			get { return Convert.ToDouble(EvaluateAlias("CreditCardPaymentsPercentageOfTotal")); }
		}

		[ModelDefault("DisplayFormat", "{0:N}%")]
		[ModelDefault("EditMask", @"##0.##\%")]
		[PersistentAlias("Iif(TotalAmount > 0, (TotalGiftCardPayments / TotalAmount) * 100, 0)")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Double GiftCardPaymentsPercentageOfTotal {
			get { return Convert.ToDouble(EvaluateAlias("GiftCardPaymentsPercentageOfTotal")); }
		}

		[ModelDefault("DisplayFormat", "{0:N}%")]
		[ModelDefault("EditMask", @"##0.##\%")]
		[PersistentAlias("Iif(TotalAmount > 0, (TotalOtherPayments / TotalAmount) * 100, 0)")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Double OtherPaymentsPercentageOfTotal {
			get { return Convert.ToDouble(EvaluateAlias("OtherPaymentsPercentageOfTotal")); }
		}

		/// <summary>
		/// In criteria the alias counts employees with a service on this invoice, while the getter
		/// counts distinct Employee values over Services in memory, where a null employee counts as
		/// one value.
		/// </summary>
		[PersistentAlias("[<Employee>][[<Service>][Employee == ^.This && Invoice == ^.^.This]].Count()")]
		[SearchMemberOptions(SearchMemberMode.Include)]
		public Int32 ServicesEmployeeCount {
			get { return Services.Select(s => s.Employee).Distinct().Count(); }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Rebuilds the subtotal from zero, net of refunds: services add subtotal plus tip less
		/// refunded subtotal and refunded tip, items add subtotal less refunded subtotal, and gift
		/// card history adds only starting balances and added funds. e.g. a 50 service with a 5 tip
		/// and 10 refunded plus a 20 item gives 45 + 20 = 65.
		/// </summary>
		public override void UpdateSubtotal() {
			fSubtotal = 0.0M;

			foreach (Service service in Services) {
				fSubtotal += service.Subtotal + service.Tip - (service.RefundedSubtotal + service.RefundedTipAmount);
			}

			foreach (InvoiceItem invoiceItem in Items) {
				fSubtotal += invoiceItem.Subtotal - invoiceItem.RefundedSubtotal;
			}

			foreach (GiftCardHistoryItem historyItem in GiftCardHistoryItems) {
				if (historyItem.HistoryItemType == GiftCardHistoryItemType.StartingBalance || historyItem.HistoryItemType == GiftCardHistoryItemType.FundsAdded) {
					fSubtotal += historyItem.Subtotal;
				}
			}

			// The backing field is written directly, so the change notification is raised by hand
			// for bound views.
			OnChanged("Subtotal");
		}

		/// <summary>
		/// Net tax over services and items after refunds; gift card history adds no tax.
		/// </summary>
		public override void UpdateTaxAmount() {
			fTaxAmount = 0.0M;

			foreach (Service service in Services) {
				fTaxAmount += service.TaxAmount - service.RefundedTaxAmount;
			}

			foreach (InvoiceItem invoiceItem in Items) {
				fTaxAmount += invoiceItem.TaxAmount - invoiceItem.RefundedTaxAmount;
			}

			OnChanged("TaxAmount");
		}

		/// <summary>
		/// Balance is TotalAmount minus what has been applied. The applied amount collects funds
		/// removed from deposits or credits plus every payment, less funds added, less credit
		/// starting balances and less any issued credit refund; e.g. total 100 with a 30 payment
		/// and 20 taken from a deposit leaves 50. Balance and refunds then decide PaymentStatus.
		/// </summary>
		public override void UpdateBalance() {
			var depositCredits = 0.0M;

			foreach (DepositCreditHistoryItem historyItem in DepositCreditHistoryItems) {
				if (historyItem.HistoryItemType == DepositCreditHistoryItemType.FundsRemoved) {
					depositCredits += historyItem.AdjustmentAmount;
				}

				if (historyItem.HistoryItemType == DepositCreditHistoryItemType.FundsAdded) {
					depositCredits -= historyItem.AdjustmentAmount;
				}

				if (historyItem.HistoryItemType == DepositCreditHistoryItemType.StartingBalance && historyItem.DepositCredit.DepositCreditType == DepositCreditType.Credit) {
					depositCredits -= historyItem.AdjustmentAmount;
				}
			}

			foreach (InvoicePayment payment in Payments) {
				depositCredits += payment.RegisterAmount;
			}

			double totalQuantity = 0;
			double refundedQuantity = 0;
			decimal refundedSubtotal = 0;
			decimal totalTip = 0;

			foreach (Service service in Services) {
				totalQuantity += service.Quantity;
				refundedQuantity += service.RefundedQuantity;
				refundedSubtotal += service.RefundedSubtotal;
				totalTip += service.Tip - service.RefundedTipAmount;
			}

			foreach (InvoiceItem invoiceItem in Items) {
				totalQuantity += invoiceItem.Quantity;
				refundedQuantity += invoiceItem.RefundedQuantity;
			}

			if (CreditRefund != null) {
				// An issued credit is taken off the applied amount; e.g. 100 paid with a 20 credit
				// issued leaves 80 applied.
				depositCredits -= CreditRefund.Amount;
			}

			fBalance = fTotalAmount - depositCredits;
			OnChanged("Balance");

			// Settled with a positive total: any refund gives PartiallyRefunded, otherwise
			// FullyPaid, with PaidDateTime stamped only the first time.
			if (fBalance == 0 && fTotalAmount > 0) {
				if (refundedQuantity > 0 || refundedSubtotal > 0) {
					PaymentStatus = PaymentStatus.PartiallyRefunded;
				} else {
					PaymentStatus = PaymentStatus.FullyPaid;

					if (PaidDateTime == DateTime.MinValue) {
						PaidDateTime = DateTime.Now;
					}
				}
			} else if (fBalance == 0 && fTotalAmount == 0) {
				// A settled zero total is FullyRefunded when refunded quantity reaches the
				// original quantity or refunded subtotal reaches the total, e.g. 3 of 3 units
				// refunded; otherwise it is NotPaid.
				if (refundedQuantity > 0 && refundedQuantity >= totalQuantity || refundedSubtotal > 0 && refundedSubtotal >= TotalAmount) {
					PaymentStatus = PaymentStatus.FullyRefunded;
				} else {
					PaymentStatus = PaymentStatus.NotPaid;
				}
			} else if (fBalance > fTotalAmount) {
				// A balance above the total means the applied amount is negative.
				PaymentStatus = PaymentStatus.RefundPending;
			} else if (fBalance < fTotalAmount && fBalance > 0) {
				// Partly settled: any refunded quantity gives RefundPending, otherwise
				// PartiallyPaid; e.g. total 100 with 40 paid and no refunds leaves 60,
				// PartiallyPaid.
				if (refundedQuantity > 0) {
					PaymentStatus = PaymentStatus.RefundPending;
				} else {
					PaymentStatus = PaymentStatus.PartiallyPaid;
				}
			} else if (fBalance < fTotalAmount && fBalance < 0) {
				// A negative balance means more was applied than is owed.
				PaymentStatus = PaymentStatus.RefundPending;
			} else if (fTotalAmount > 0 && fBalance == fTotalAmount && fBalance == fTotalAmount) {
				// Nothing has been applied to a positive total.
				PaymentStatus = PaymentStatus.NotPaid;
			}
		}

		/// <summary>
		/// Hidden flag stored with the invoice; this class only exposes it.
		/// </summary>
		[Browsable(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
		public bool ReceiptPrinted {
			get { return fReceiptPrinted; }
			set { SetPropertyValue("ReceiptPrinted", ref fReceiptPrinted, value); }
		}

		#endregion

		#region State

		/// <summary>
		/// Runs after the base has recorded the change; while loading, values come from the
		/// database, so the status and location side effects are skipped.
		/// </summary>
		protected override void OnChanged(String propertyName, Object oldValue, Object newValue) {
			base.OnChanged(propertyName, oldValue, newValue);

			if (IsLoading) {
				return;
			}

			switch (propertyName) {
				case "PaymentStatus": {
					PaymentStatusChanged(oldValue, newValue);

					break;
				}

				case "Location": {
					LocationChanged(oldValue, newValue);

					break;
				}
			}
		}

		/// <summary>
		/// When the new location uses the default customer, the customer is replaced by the one
		/// flagged IsDefaultCustomer, overwriting any customer already chosen, and becomes null
		/// when none is flagged.
		/// </summary>
		private void LocationChanged(Object oldValue, Object newValue) {
			if (Location != null && Location.AutomaticallyUseDefaultCustomer) {
				Customer = Session.FindObject<Customer>(new BinaryOperator("IsDefaultCustomer", true));
			}
		}

		/// <summary>
		/// Reaching FullyPaid marks every service Paid, activates cards of starting-balance gift
		/// card entries when the location asks for it, and computes points; PartiallyRefunded also
		/// computes points; moving from FullyPaid to PartiallyPaid or NotPaid revokes them.
		/// </summary>
		private void PaymentStatusChanged(Object oldValue, Object newValue) {
			switch ((PaymentStatus) newValue) {
				case PaymentStatus.FullyPaid: {
					foreach (Service service in Services) {
						service.Status = ServiceStatus.Paid;
					}

					if (Location != null && Location.ActivateGiftCardOnInvoicePaid) {
						foreach (GiftCardHistoryItem historyItem in GiftCardHistoryItems) {
							if (historyItem.HistoryItemType == GiftCardHistoryItemType.StartingBalance) {
								historyItem.GiftCard.IsActive = true;
							}
						}
					}

					if (Location != null && Location.EnablePoints) {
						CalculatePointsForInvoice();
					}

					break;
				}

				case PaymentStatus.PartiallyRefunded: {
						if (Location != null && Location.EnablePoints) {
							CalculatePointsForInvoice();
						}
						break;
					}

				case PaymentStatus.PartiallyPaid:
				case PaymentStatus.NotPaid: {
					// Only a move out of FullyPaid revokes points; other moves into these statuses
					// change nothing.
					if (oldValue != null && (PaymentStatus) oldValue == PaymentStatus.FullyPaid) {
						RevokePoints();
					}
					break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Deletes the points history entry that references this invoice and, if found, a Redeemed
		/// entry for the same customer with an issued credit recorded within 30 seconds after it,
		/// together with that credit. Each lookup removes at most one record.
		/// </summary>
		public void RevokePoints() {
			var existingPointsHistoryItem = Session.FindObject<PointsHistoryItem>(new BinaryOperator("CustomerInvoice", this));
			if (existingPointsHistoryItem != null) {
				// Let's find the sister credit and remove it.
				var existingSisterCredit = Session.FindObject<PointsHistoryItem>(new GroupOperator(
					CriteriaOperator.Parse("IssuedCredit is not null"),
					new BinaryOperator("HistoryItemType", PointsHistoryItemType.Redeemed),
					new BinaryOperator("Customer", existingPointsHistoryItem.Customer),
					CriteriaOperator.Parse("[DateTime] Between (?, AddSeconds(?, 30))", existingPointsHistoryItem.DateTime, existingPointsHistoryItem.DateTime)
				));

				if (existingSisterCredit != null) {
					existingSisterCredit.IssuedCredit.Delete();
					existingSisterCredit.Delete();
				}

				existingPointsHistoryItem.Delete();
			}
		}

		[PersistentAlias("fPointsEarned"), ModelDefault("DisplayFormat", "n0"), ModelDefault("EditMask", "n0")]
		public double PointsEarned {
			get {
				return fPointsEarned;
			}
		}

		/// <summary>
		/// Tax as a fraction of the total, not a percent; e.g. tax 10 on a total of 110 gives about
		/// 0.091. Zero when the total is not positive.
		/// </summary>
		private double GetTaxAmountPercantageOfTotal() {
			if (this.TotalAmount > 0) {
				return Convert.ToDouble(this.TaxAmount / this.TotalAmount);
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Computes loyalty points for the invoice. Money from gift cards whose points do not go to
		/// the redeemer and from reward or credit balances is counted, net of tax, as ineligible;
		/// the remaining share scales points for services and items, while gift card history whose
		/// card awards the purchaser earns points on its starting balance at full rate. A history
		/// entry is created for a positive result and PointsEarned is set.
		/// </summary>
		private void CalculatePointsForInvoice() {
			// Default customers and customers ineligible in their location context get nothing,
			// and PointsEarned is left unchanged.
			if (fCustomer == null || fCustomer.IsDefaultCustomer || fCustomer.LocationContext != null && fCustomer.LocationContext.IneligibleForPoints) {
				return;
			}

			var totalPoints = 0.0;
			var eligibilityPercentage = 1.0;
			decimal eligibilityDeposited = 0;
			var taxPercantageOfTotal = this.GetTaxAmountPercantageOfTotal();
			
			foreach (Payment payment in Payments) {
				if (payment.GiftCardPaymentDetail != null && payment.GiftCardPaymentDetail.GiftCard != null && payment.GiftCardPaymentDetail.GiftCard.PointApplicationType != GiftCardPointApplicationType.Redeemer) {
					eligibilityDeposited += payment.RegisterAmount - (payment.RegisterAmount * (Decimal) taxPercantageOfTotal);
				}
			}

			foreach (DepositCreditHistoryItem historyItem in DepositCreditHistoryItems) {
				if (historyItem.DepositCredit.DepositCreditType == DepositCreditType.Reward || historyItem.DepositCredit.DepositCreditType == DepositCreditType.Credit) {
					eligibilityDeposited += historyItem.AdjustmentAmount - (historyItem.AdjustmentAmount * (Decimal) taxPercantageOfTotal);
				}
			}


			// Total with its tax share removed; e.g. total 110 with tax 10 gives 110 − 110 ×
			// 10/110 = 100.
			var totalAmountObliged = TotalAmount - (Convert.ToDecimal(TotalAmount * (Decimal) GetTaxAmountPercantageOfTotal()));

			// e.g. 25 ineligible against 100 obliged gives 25%, so eligibilityPercentage becomes
			// 0.75; with no ineligible money it stays 1.
			if (eligibilityDeposited > 0 && TotalAmount > 0) {
				var totalEligibleFullPointsPercentage =
					Convert.ToDouble(eligibilityDeposited / totalAmountObliged) * 100;

				eligibilityPercentage = Convert.ToDouble((100 - totalEligibleFullPointsPercentage) / 100);
			}

			// When ineligible funds cover the whole amount the percentage is zero or negative, and
			// no points are earned at all, not even for gift cards.
			if (eligibilityPercentage > 0) {
				foreach (Service service in Services) {
					if (service.LocationServiceType != null && service.LocationServiceType.OverridePoints) {
						// A location service type with OverridePoints uses the service's own
						// points settings; otherwise the location defaults apply. Items below
						// follow the same rule with their location inventory entry.
						totalPoints += GetPoints(service.Subtotal, service.ServicePointsType, service.ServicePointsCustom, service.ServicePointsSubtotalMultiple, eligibilityPercentage);
					} else {
						totalPoints += GetPoints(service.Subtotal, this.Location.DefaultPointsType, this.Location.DefaultPointsCustom, this.Location.DefaultPointsSubtotalMultiple, eligibilityPercentage);
					}
				}

				foreach (InvoiceItem invoiceItem in Items) {
					var item = invoiceItem as CustomerInvoiceItem;

					if (item != null) {
						if (item.LocationInventoryItem != null && item.LocationInventoryItem.OverridePoints) {
							totalPoints += GetPoints(invoiceItem.Subtotal, item.ItemPointsType, item.ItemPointsCustom, item.ItemPointsSubtotalMultiple, eligibilityPercentage);
						} else {
							totalPoints += GetPoints(invoiceItem.Subtotal, this.Location.DefaultPointsType, this.Location.DefaultPointsCustom, this.Location.DefaultPointsSubtotalMultiple, eligibilityPercentage);
						}
					}
				}

				foreach (GiftCardHistoryItem historyItem in GiftCardHistoryItems) {
					if (historyItem.GiftCard.PointApplicationType == GiftCardPointApplicationType.Purchaser) {
						totalPoints += GetPoints(historyItem.GiftCard.StartingBalance, historyItem.GiftCard.GiftCardPointsType, historyItem.GiftCard.GiftCardPointsCustom,
							historyItem.GiftCard.GiftCardPointsSubtotalMultiple);
					}
				}
			}

			// The entry is created in this session and saved with it; nothing is created for zero
			// points.
			if (totalPoints > 0) {
				var historyItem = new PointsHistoryItem(Session);
				historyItem.Points = totalPoints;
				historyItem.Location = this.Location;
				historyItem.Customer = this.Customer;
				historyItem.CustomerInvoice = this;
				historyItem.HistoryItemType = PointsHistoryItemType.Earned;
			}

			this.fPointsEarned = totalPoints;
			this.OnChanged("PointsEarned");
		}

		/// <summary>
		/// Full-rate overload, used where no eligibility scaling applies.
		/// </summary>
		private double GetPoints(decimal subtotal, PointsType pointsType, double pointsCustom, double pointsSubtotalMultiple) {
			return GetPoints(subtotal, pointsType, pointsCustom, pointsSubtotalMultiple, 1);
		}

		/// <summary>
		/// Custom gives a fixed count, Subtotal one point per currency unit and SubtotalMultiple
		/// that times the multiplier, each scaled by percentageOfTotal; e.g. subtotal 40,
		/// multiplier 2 and 0.75 eligible give 40 × 0.75 × 2 = 60.
		/// </summary>
		private double GetPoints(decimal subtotal, PointsType pointsType, double pointsCustom, double pointsSubtotalMultiple, double percentageOfTotal) {
			switch (pointsType) {
				case PointsType.None: {
						return 0;
					}
				case PointsType.Custom: {
						return pointsCustom * percentageOfTotal;
					}
				case PointsType.Subtotal: {
						return Convert.ToDouble(subtotal) * percentageOfTotal;
					}
				case PointsType.SubtotalMultiple: {
						return Convert.ToDouble(subtotal) * percentageOfTotal * pointsSubtotalMultiple;
					}
				default: {
						return 0;
					}
			}
		}

		/// <summary>
		/// Falls back from invoice number to general date plus customer name, then to an empty
		/// string; any exception while reading these yields the type name, so captions never throw.
		/// </summary>
		public override String ToString() {
			try {
				if (!String.IsNullOrEmpty(InvoiceNumber)) {
					return InvoiceNumber;
				}

				if (Customer != null && DateTime > DateTime.MinValue) {
					return string.Format("{0:g} {1}", DateTime, Customer.FullName);
				}

				return String.Empty;
			} catch {
				return GetType().FullName;
			}
		}

		/// <summary>
		/// Tags inventory history raised during an on-hand change as an invoice change linked to
		/// this invoice; it is attached only around the change in
		/// AdjustOnHandQuantityForInvoiceItem.
		/// </summary>
		private void locationItem_HistoryItemAdded(object sender, LocationInventoryItemHistoryItemEventArgs e) {
			e.LocationInventoryItemHistory.ChangeType = InventoryItemHistoryChangeType.Invoice;
			e.LocationInventoryItemHistory.CustomerInvoice = this;
		}

		/// <summary>
		/// Session query of this invoice's inbound payments that also meet the given criteria,
		/// largest Amount first, so refund allocation draws on the biggest payments first.
		/// </summary>
		public XPCollection<InvoicePayment> GetPaymentsByCriteria(CriteriaOperator criteriaOperator) {
			return new XPCollection<InvoicePayment>(Session, new GroupOperator(GroupOperatorType.And, new BinaryOperator("Invoice", this), criteriaOperator, new BinaryOperator("PaymentDirectionType", PaymentDirectionType.Inbound)), new SortProperty("Amount", SortingDirection.Descending));
		}

		/// <summary>
		/// Funds removed from deposits or credits for this invoice, largest first.
		/// </summary>
		public XPCollection<DepositCreditHistoryItem> GetUsedDepositsCredits() {
			return new XPCollection<DepositCreditHistoryItem>(Session, new GroupOperator(GroupOperatorType.And, new BinaryOperator("CustomerInvoice", this), new BinaryOperator("HistoryItemType", DepositCreditHistoryItemType.FundsRemoved)), new SortProperty("AdjustmentAmount", SortingDirection.Descending));
		}

		/// <summary>
		/// Parameterless overload; always returns an empty list.
		/// </summary>
		public IList<RefundInvoicePaymentInfo> GetRefundInvoicePaymentInfos() {
			return new List<RefundInvoicePaymentInfo>();
		}

		/// <summary>
		/// Splits a refund over inbound payments in a fixed order, gift cards first, then credit
		/// cards, then cash, each largest first, asking each payment how much of the remainder it
		/// takes. e.g. a refund of 60 with a 40 gift card payment and a 100 card payment plans 40
		/// then 20 if RequestRefundAmount returns those amounts.
		/// </summary>
		public IList<RefundInvoicePaymentInfo> GetRefundInvoicePaymentInfos(decimal refundAmount) {
			var arr_RefundInvoicePayments = new List<RefundInvoicePaymentInfo>();
			var oids = new List<string>();

			var toBeAccountedFor = refundAmount;

			if (toBeAccountedFor > 0) {
				var invoicePayments = this.GetPaymentsByCriteria(new BinaryOperator("PaymentType.BehaviorType", PaymentTypeBehaviorType.GiftCard));
				foreach (InvoicePayment itr in invoicePayments) {
					// Stops once the refund is fully allocated; a payment that returns zero still
					// gets an entry.
					if (toBeAccountedFor == 0) {
						break;
					}

					var actualRefundAmount = itr.RequestRefundAmount(toBeAccountedFor);
					// Collected Oids keep the final pass from revisiting payments already used.
					oids.Add(itr.Oid.ToString());
					arr_RefundInvoicePayments.Add(new RefundInvoicePaymentInfo(this, itr, actualRefundAmount, itr.PaymentType.PaymentTypeRefundType));
					toBeAccountedFor -= actualRefundAmount;
				}
			}

			if (toBeAccountedFor > 0) {
				var invoicePayments = this.GetPaymentsByCriteria(new BinaryOperator("PaymentType.BehaviorType", PaymentTypeBehaviorType.CreditCard));
				foreach (InvoicePayment itr in invoicePayments) {
					if (toBeAccountedFor == 0) {
						break;
					}

					var actualRefundAmount = itr.RequestRefundAmount(toBeAccountedFor);
					oids.Add(itr.Oid.ToString());
					arr_RefundInvoicePayments.Add(new RefundInvoicePaymentInfo(this, itr, actualRefundAmount, itr.PaymentType.PaymentTypeRefundType));
					toBeAccountedFor -= actualRefundAmount;
				}
			}

			if (toBeAccountedFor > 0) {
				var invoicePayments = this.GetPaymentsByCriteria(new BinaryOperator("PaymentType.BehaviorType", PaymentTypeBehaviorType.Cash));
				foreach (InvoicePayment itr in invoicePayments) {
					if (toBeAccountedFor == 0) {
						break;
					}

					var actualRefundAmount = itr.RequestRefundAmount(toBeAccountedFor);
					oids.Add(itr.Oid.ToString());

					arr_RefundInvoicePayments.Add(new RefundInvoicePaymentInfo(this, itr, actualRefundAmount, itr.PaymentType.PaymentTypeRefundType));
					toBeAccountedFor -= actualRefundAmount;
				}
			}

			// This is not ideal, but if we didn't fully account for the refund, we should add the remaining in any means necessary.
			if (toBeAccountedFor > 0) {
				// Any remainder goes to inbound payments not used yet; this pass has no early
				// stop, so each such payment is asked even after the amount is covered.
				var invoicePayments = this.GetPaymentsByCriteria(new UnaryOperator(UnaryOperatorType.Not, new InOperator("Oid", oids)));
				foreach (InvoicePayment itr in invoicePayments) {
					var actualRefundAmount = itr.RequestRefundAmount(toBeAccountedFor);
					oids.Add(itr.Oid.ToString());

					arr_RefundInvoicePayments.Add(new RefundInvoicePaymentInfo(this, itr, actualRefundAmount, itr.PaymentType.PaymentTypeRefundType));
					toBeAccountedFor -= actualRefundAmount;
				}
			}

			oids = null;

			return arr_RefundInvoicePayments;
		}

		/// <summary>
		/// Aggregated, so notes are owned by the invoice and deleted with it.
		/// </summary>
		[Association("CustomerInvoiceNote"), Aggregated]
		public XPCollection<CustomerInvoiceNote> Notes {
			get { return GetCollection<CustomerInvoiceNote>("Notes"); }
		}

		/// <summary>
		/// Changes the on-hand stock of the line's inventory at this invoice's location by a signed
		/// adjustment, negative to sell. The handler is attached only around the OnHand assignment,
		/// so history raised by that change is tagged with this invoice; nothing happens when no
		/// location inventory record exists.
		/// </summary>
		public void AdjustOnHandQuantityForInvoiceItem(CustomerInvoiceItem customerInvoiceItem, Double adjustment) {
			var locationItem = Session.FindObject<LocationInventoryItem>(CriteriaOperator.Parse("InventoryItem.Oid = ? And Location.Oid = ?", customerInvoiceItem.InventoryItem.Oid, this.Location.Oid));
			if (locationItem != null) {
				locationItem.HistoryItemAdded += locationItem_HistoryItemAdded;
				locationItem.OnHand += adjustment;
				locationItem.HistoryItemAdded -= locationItem_HistoryItemAdded;
			}
		}

		/// <summary>
		/// Deducts stock for each customer line on every save or only once the invoice is fully
		/// paid, per the location's mode. OnHandChanged marks lines already deducted so later saves
		/// skip them; e.g. a 2-unit line lowers on-hand by 2 once.
		/// </summary>
		protected override void OnSaving() {
			base.OnSaving();

			if (Location?.CustomerInvoiceItemRemoveOnHandMode == CustomerInvoiceItemRemoveOnHandMode.OnSaved || 
				this.PaymentStatus == PaymentStatus.FullyPaid && Location?.CustomerInvoiceItemRemoveOnHandMode == CustomerInvoiceItemRemoveOnHandMode.OnPaid) {
				
				// A deleted invoice deducts nothing.
				if (!IsDeleted) {
					foreach (InvoiceItem invoiceItem in Items) {
						var tmpCustomerInvoiceItem = invoiceItem as CustomerInvoiceItem;
						if (tmpCustomerInvoiceItem != null && !tmpCustomerInvoiceItem.OnHandChanged) {
							AdjustOnHandQuantityForInvoiceItem(tmpCustomerInvoiceItem, tmpCustomerInvoiceItem.Quantity * -1);

							tmpCustomerInvoiceItem.OnHandChanged = true;
						}
					}
				}
			}
		}

		[NonPersistent, Browsable(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
		public bool IsDeleting { get; set; }

		/// <summary>
		/// Unwinds the invoice before the base delete: payments and their gift card history,
		/// deposit and credit history, items and gift card history are deleted, services are
		/// detached and reset to WaitingForPayment, cards of starting-balance entries are
		/// deactivated, and points are revoked. Each loop removes element 0 until empty, relying on
		/// Delete or clearing Invoice to take the object out of the collection.
		/// </summary>
		protected override void OnDeleting() {
			IsDeleting = true;

			while (Payments.Count > 0) {
				if (Payments[0].GiftCardPaymentDetail != null && Payments[0].GiftCardPaymentDetail.GiftCardHistoryItem != null) {
					Payments[0].GiftCardPaymentDetail.GiftCardHistoryItem.Delete();
				}

				Payments[0].Delete();
			}

			while (Services.Count > 0) {
				Services[0].Status = ServiceStatus.WaitingForPayment;
				Services[0].Invoice = null;
			}

			while (DepositCreditHistoryItems.Count > 0) {
				DepositCreditHistoryItems[0].Delete();
			}

			while (Items.Count > 0) {
				Items[0].Delete();
			}

			while (GiftCardHistoryItems.Count > 0) {
				if (GiftCardHistoryItems[0].HistoryItemType == GiftCardHistoryItemType.StartingBalance) {
					GiftCardHistoryItems[0].GiftCard.IsActive = false;
				}
				GiftCardHistoryItems[0].Delete();
			}

			RevokePoints();

			base.OnDeleting();

			IsDeleting = false;
		}

		public Type GetZalnoRoNoteType() {
			return typeof(CustomerInvoiceNote);
		}

		/// <summary>
		/// Creates a note already linked to this invoice in the given session.
		/// </summary>
		public ZalnoRoNote CreateZalnoRoNote(Session session) {
			return new CustomerInvoiceNote(session) { CustomerInvoice = this };
		}

		/// <summary>
		/// No notes are shown on load.
		/// </summary>
		public XPCollection<ZalnoRoNote> GetNotesToShowOnLoad(Session session) {
			return null;
		}

		/// <summary>
		/// The invoice customer plus each service's customer with duplicates removed; a null
		/// invoice customer stays in as a null entry.
		/// </summary>
		public ICollection<Customer> GetDepositCustomers() {
			var arr_Customers = new List<Customer>() { this.Customer };
			arr_Customers.AddRange(this.Services.Select(s => s.Customer));

			return arr_Customers.Distinct().ToList();
		}

		[Browsable(false)]
		public CriteriaOperator AvailableDepositsCriteria {
			// Deposits or credits the invoice may draw on: owned by one of GetDepositCustomers, at
			// this location or redeemable anywhere, not expired, with a positive available
			// balance.
			get {
				var availableDepositCriteria = CriteriaOperator.Parse(@"([Location].Oid = ? Or RedeemableAtAnyLocation = True)
																		And (ExpirationDate is null or ExpirationDate > Now())
																		And AvailableBalance > 0", this.Location?.Oid);

				var depositCustomers = this.GetDepositCustomers();

				var customerCriteria = new InOperator("Customer", depositCustomers);

				return new GroupOperator(GroupOperatorType.And, customerCriteria, availableDepositCriteria);
			}
		}

		/// <summary>
		/// Splits the invoice between employees by service subtotals and, unless servicesOnly, item
		/// subtotals; the sales person gets the whole amount when nothing else is attributed.
		/// Entries are grouped per employee, null and built-in accounts dropped, and the percentage
		/// is a fraction of the base; e.g. services of 60 and 40 by two employees on a 100 subtotal
		/// give 0.6 and 0.4.
		/// </summary>
		public ICollection<EmployeeContribution> GetEmployeeContributions(Boolean servicesOnly) {
			var tmpTotalAmount = this.Subtotal;
			if (tmpTotalAmount == 0) {
				// With no subtotal the balance magnitude becomes the base; when both are zero null
				// is returned.
				tmpTotalAmount = Math.Abs(this.Balance);
			}
			if (tmpTotalAmount == 0) {
				return null;
			}

			var contributions = new List<EmployeeContribution>();

			contributions.AddRange(Services.Select(s => new EmployeeContribution() {
				Employee = s.Employee,
				Contribution = s.Subtotal,
			}));

			if (!servicesOnly) {
				contributions.AddRange(this.Items.Where(i => {
					var item = i as CustomerInvoiceItem;
					return item != null && item.Employee != null;
				}).Select(i => {
					var item = i as CustomerInvoiceItem;
					return new EmployeeContribution() {
						Employee = item.Employee,
						Contribution = item.Subtotal
					};
				})
				);

				if (contributions.Count == 0 && this.Employee != null) {
					contributions.Add(new EmployeeContribution() {
						Employee = this.Employee,
						Contribution = tmpTotalAmount
					});
				}
			}


			return contributions
				.GroupBy(e => e.Employee)
				.Select(e => new EmployeeContribution() {
					Employee = e.Key,
					Contribution = e.Sum(ex => ex.Contribution),
					ContributionPercentage = (Double) (e.Sum(ex => ex.Contribution) / tmpTotalAmount)
				})
				.Where(e => e.Employee != null && !e.Employee.IsBuiltInAccount)
				.OrderByDescending(e => e.Contribution)
				.ToList();
		}

		/// <summary>
		/// Read by the appearance rule that locks a fully paid invoice: new invoices and
		/// Administrator users can still edit.
		/// </summary>
		[Browsable(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
		private Boolean CanEdit {
			get {
				var isAdministrator = SecurityHelper.IsCurrentUserInRole("Administrator");
				return Session.IsNewObject(this) || isAdministrator;
			}
		}

		/// <summary>
		/// Read by the appearance rule on DateTime: editable for new invoices, administrators, or
		/// users granted the backdate permission.
		/// </summary>
		[Browsable(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
		private Boolean CanBackdate {
			get {
				var isAdministrator = SecurityHelper.IsCurrentUserInRole("Administrator");
				return Session.IsNewObject(this) || isAdministrator || SecuritySystem.IsGranted(new BackdatePermissionRequest());
			}
		}

		#endregion

		#endregion
	}
}
