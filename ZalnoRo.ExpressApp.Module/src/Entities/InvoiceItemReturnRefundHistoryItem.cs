/*
 * Records one return or refund against a single invoice line, measured either by quantity or by
 * amount according to ReturnRefundHistoryItemType. On a new record, choosing the invoice item or
 * switching the type pre-fills the refund quantity or amount from the item's refundable values.
 * UpdateAmounts then hands those figures to static calculators on CustomerInvoiceItem or
 * CustomerInvoiceSpecialOrderItem to derive the subtotal, tax and employee payback. On save it
 * recalculates the parent CustomerInvoice. For a new record it also adds ReturnedToInventoryOnHand
 * back to location stock and tags the resulting inventory history as a return. OnHandChanged
 * prevents that stock increase from being applied twice.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Attributes;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.Drawing;
using DevExpress.ExpressApp.Utils;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[ModelDefault("Caption", "Item Return/Refund")]
	[ImageName("Action_Invoice_RefundCustomer")]
	public class InvoiceItemReturnRefundHistoryItem : ReturnRefundHistoryItem
	{
		public InvoiceItemReturnRefundHistoryItem(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// New records start in quantity mode with stock not yet adjusted.
			OnHandChanged = false;
			ReturnRefundHistoryItemType = ReturnRefundHistoryItemType.Quantity;
		}


		// InvoiceItem
		private InvoiceItem fInvoiceItem;
		[Association("InvoiceItemReturnRefundHistoryItem")]
		public InvoiceItem InvoiceItem
		{
			get { return fInvoiceItem; }
			set
			{
				// The field is assigned first, because the pre-fill below and UpdateAmounts both
				// read fInvoiceItem.
				SetPropertyValue<InvoiceItem>(nameof(InvoiceItem), ref fInvoiceItem, value);

				// Runs only for a new object being edited, not during load or save, so the refund
				// figures of an existing record are never overwritten when it is read back.
				if (!IsSaving && !IsLoading && Session.IsNewObject(this))
				{
					if (value != null)
					{
						if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
						{
							// The refund fields are written directly and OnChanged is raised by
							// hand so bound editors refresh without going through the property
							// setters. Example: an item with RefundableQuantity 3 in quantity mode
							// gives RefundQuantity 3 and RefundAmount 0.
							fRefundQuantity = fInvoiceItem.RefundableQuantity;
							OnChanged(nameof(RefundQuantity));

							fRefundAmount = 0.00M;
							OnChanged(nameof(RefundAmount));
						}
						else // ReturnRefundHistoryItemType.Amount
						{
							fRefundQuantity = 0D;
							OnChanged(nameof(RefundQuantity));

							fRefundAmount = fInvoiceItem.RefundableAmount;
							OnChanged(nameof(RefundAmount));
						}
					}
					
					// This also runs when the item is cleared. Null matches neither type check in
					// UpdateAmounts, so the subtotal, tax and payback all fall back to zero.
					UpdateAmounts();
				}
			}
		}


		// ReturnedToInventoryOnHand
		private double fReturnedToInventoryOnHand;
		/// <summary>
		/// Stored as a double but edited and displayed as a whole number.
		/// </summary>
		[ModelDefault("EditMask", "n0")]
		[ModelDefault("DisplayFormat", "n0")]
		public double ReturnedToInventoryOnHand
		{
			get { return fReturnedToInventoryOnHand; }
			set { SetPropertyValue<double>(nameof(ReturnedToInventoryOnHand), ref fReturnedToInventoryOnHand, value); }
		}

		/// <summary>
		/// Each result starts at zero, so an item that is neither a CustomerInvoiceItem nor a
		/// CustomerInvoiceSpecialOrderItem produces a zero refund.
		/// </summary>
		protected override void UpdateAmounts()
		{
			decimal tempRefundSubtotalResult = 0.00M;
			decimal tempRefundTaxAmountResult = 0.00M;
			decimal tempAppliedCustomerCreditAmountResult = 0.00M;
			decimal tempEmployeePaybackAmountResult = 0.00M;
			decimal tempAutomaticDiscountAmountResult = 0.00M;

			// The calculator is chosen by the concrete item type. Quantity mode passes
			// RefundQuantity and Amount mode passes RefundAmount, and the same five results come
			// back either way.
			if (fInvoiceItem is CustomerInvoiceItem)
			{
				if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
				{
					CustomerInvoiceItem.GetRefundAmountsByQuantity(
						fInvoiceItem as CustomerInvoiceItem,
						RefundQuantity,
						out tempRefundSubtotalResult,
						out tempRefundTaxAmountResult,
						out tempAppliedCustomerCreditAmountResult,
						out tempEmployeePaybackAmountResult,
						out tempAutomaticDiscountAmountResult
					);
				}
				else // ReturnRefundHistoryItemType.Amount
				{
					CustomerInvoiceItem.GetRefundAmountsByAmount(
						fInvoiceItem as CustomerInvoiceItem,
						RefundAmount,
						out tempRefundSubtotalResult,
						out tempRefundTaxAmountResult,
						out tempAppliedCustomerCreditAmountResult,
						out tempEmployeePaybackAmountResult,
						out tempAutomaticDiscountAmountResult
					);
				}
			}
			else if (fInvoiceItem is CustomerInvoiceSpecialOrderItem)
			{
				if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
				{
					CustomerInvoiceSpecialOrderItem.GetRefundAmountsByQuantity(
						fInvoiceItem as CustomerInvoiceSpecialOrderItem,
						RefundQuantity,
						out tempRefundSubtotalResult,
						out tempRefundTaxAmountResult,
						out tempAppliedCustomerCreditAmountResult,
						out tempEmployeePaybackAmountResult,
						out tempAutomaticDiscountAmountResult
					);
				}
				else // ReturnRefundHistoryItemType.Amount
				{
					CustomerInvoiceSpecialOrderItem.GetRefundAmountsByAmount(
						fInvoiceItem as CustomerInvoiceSpecialOrderItem,
						RefundAmount,
						out tempRefundSubtotalResult,
						out tempRefundTaxAmountResult,
						out tempAppliedCustomerCreditAmountResult,
						out tempEmployeePaybackAmountResult,
						out tempAutomaticDiscountAmountResult
					);
				}
			}

			// The computed payback is kept only when RequireEmployeePayback is set; otherwise it
			// is forced to 0.00.
			if (RequireEmployeePayback)
			{
				EmployeePaybackAmount = tempEmployeePaybackAmountResult;
			}
			else
			{
				EmployeePaybackAmount = 0.00M;
			}

			SetRefundSubtotal(
				tempRefundSubtotalResult
			);
			SetRefundTaxAmount(
				tempRefundTaxAmountResult,
				0.00M
			);
		}



		// OnHandChanged
		private bool fOnHandChanged;
		/// <summary>
		/// Hidden everywhere. It is set once OnSaving has added the returned quantity to stock, so
		/// a repeated OnSaving on the still-new object does not add it again.
		/// </summary>
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[Browsable(false)]
		public bool OnHandChanged
		{
			get { return fOnHandChanged; }
			set { SetPropertyValue(nameof(OnHandChanged), ref fOnHandChanged, value); }
		}



		// IsRefundAmountValid
		[RuleFromBoolProperty(DefaultContexts.Save, UsedProperties = nameof(RefundSubtotal), CustomMessageTemplate = "The refund amount is greater than the refundable amount for this item.", TargetCriteria = "IsNewObject(@This)")]
		[Browsable(false)]
		protected bool IsRefundAmountValid
		{
			// Checked only when saving a new object. Example: with RefundableAmount 50.00, a
			// RefundSubtotal of 60.00 fails the rule and blocks the save with the message above.
			get { return RefundSubtotal <= fInvoiceItem.RefundableAmount; }
		}

		protected override void ReturnRefundHistoryItemTypeChanged()
		{
			// Nothing can be pre-filled until an invoice item is chosen.
			if (fInvoiceItem == null)
			{
				return;
			}

			// An amount that has already been entered is kept when the type is switched, so a
			// figure the user typed is not replaced by the refundable default.
			if (fRefundAmount > 0.00M)
			{
				return;
			}

			// This uses the same pre-fill as the InvoiceItem setter. Example: switching to Amount
			// on an item with RefundableAmount 25.00 gives RefundQuantity 0 and RefundAmount
			// 25.00.
			if (ReturnRefundHistoryItemType == ReturnRefundHistoryItemType.Quantity)
			{
				fRefundQuantity = fInvoiceItem.RefundableQuantity;
				OnChanged(nameof(RefundQuantity));

				fRefundAmount = 0.00M;
				OnChanged(nameof(RefundAmount));
			}
			else // ReturnRefundHistoryItemType.Amount
			{
				fRefundQuantity = 0D;
				OnChanged(nameof(RefundQuantity));

				fRefundAmount = fInvoiceItem.RefundableAmount;
				OnChanged(nameof(RefundAmount));
			}
		}


		protected override void OnSaving()
		{
			base.OnSaving();

			// Without an item or its invoice there is no invoice to recalculate or stock to
			// adjust.
			if (fInvoiceItem == null || fInvoiceItem.Invoice == null)
			{
				return;
			}

			CustomerInvoice customerInvoice = fInvoiceItem.Invoice as CustomerInvoice;
			if (customerInvoice != null)
			{
				if (fInvoiceItem is CustomerInvoiceItem)
				{
					// Bulk discount codes are recalculated first, so UpdateAmountsAndBalance then
					// works from the current discounts for this line.
					customerInvoice.CalculateBulkDiscountCodesForItem(fInvoiceItem as CustomerInvoiceItem);
				}

				customerInvoice.UpdateAmountsAndBalance();

				// Stock is returned only once: on a new record, with a positive quantity, and
				// before OnHandChanged is set. It also requires a CustomerInvoiceItem that is
				// linked to a LocationInventoryItem.
				if (Session.IsNewObject(this) && ReturnedToInventoryOnHand > 0 && !fOnHandChanged)
				{
					CustomerInvoiceItem customerInvoiceItem = fInvoiceItem as CustomerInvoiceItem;
					if (customerInvoiceItem != null && customerInvoiceItem.LocationInventoryItem != null)
					{
						// The handler is attached only around the OnHand increment, so just the
						// history entry raised by this change is tagged as a Return. It is
						// detached straight after, so later stock changes are left untouched.
						customerInvoiceItem.LocationInventoryItem.HistoryItemAdded += item_HistoryItemAdded_Location;
						customerInvoiceItem.LocationInventoryItem.OnHand += ReturnedToInventoryOnHand;
						fOnHandChanged = true;
						customerInvoiceItem.LocationInventoryItem.HistoryItemAdded -= item_HistoryItemAdded_Location;
					}
				}
			}
		}

		/// <summary>
		/// Marks the inventory history entry as a return and links it to the invoice of this
		/// record's item.
		/// </summary>
		private void item_HistoryItemAdded_Location(object sender, LocationInventoryItemHistoryItemEventArgs e)
		{
			e.LocationInventoryItemHistory.ChangeType = InventoryItemHistoryChangeType.Return;
			e.LocationInventoryItemHistory.CustomerInvoice = InvoiceItem.Invoice as CustomerInvoice;
		}
	}
}
