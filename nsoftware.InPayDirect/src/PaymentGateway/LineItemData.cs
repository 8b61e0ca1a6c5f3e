/*
 * Holds a list of line items and turns it into a Level3Request2 aggregate. ToAggregateXml copies
 * each item's tax, product, quantity and amount values into level3Data by index, then writes the
 * result to text. ClearItems replaces the list and resets level3Data. The MaxLineItems and
 * ParseAggregate settings act on level3Data directly. Errors reach the owner only when it
 * implements ILineItemHost.
 */
namespace PaymentGateway {
	#region LineItemData
	using System.Security.Cryptography;
	using System.Windows.Forms;

    sealed class LineItemData : ITimeoutSettings
    {
		private ILineItemHost host;
		private Level3Request2 level3Data = new Level3Request2();
		/// <summary>
		/// ClearItems replaces this list rather than emptying it, so a list obtained earlier
		/// through GetItems keeps its old items.
		/// </summary>
		internal ObjectList Items = new ObjectList();

		public LineItemData (object owner, object settings) : base(settings)
		{
			if (owner is ILineItemHost) 
			{
				this.host = (ILineItemHost)owner;
			}
		}

		public override void OnError(int code, string description)
		{
			if(this.host != null)
				this.host.FireError(code, description);
		}

		#region Public Methods
		
		public int ClearItems()
		{
			Items = new ObjectList();
			return this.level3Data.Reset();
		}

		public string ToAggregateXml()
		{

			// The count is set to 0 first, so a null Items list leaves it at 0.
			level3Data.SetLineItemCount(0);
			if (Items != null)
			{
				level3Data.SetLineItemCount(Items.l());
				for (int i = 0; i < Items.l(); i++)
				{
					NativeLineItem io_lineItem = (NativeLineItem)Items.Get(i);

					// Null entries are skipped but still counted, so no values are set for their
					// index in this pass.
					if(io_lineItem == null)
					{
						continue;
					}

					level3Data.SetTaxIncluded(i, io_lineItem.IsTaxIncluded());
					level3Data.SetOtherTax(i, io_lineItem.GetOtherTax());
					level3Data.SetNationalTax(i, io_lineItem.GetNationalTax());
					level3Data.SetCommodityCode(i, io_lineItem.GetCommodityCode());
					level3Data.SetDescription(i, io_lineItem.GetDescription());
					level3Data.SetProductCode(i, io_lineItem.GetProductCode());
					level3Data.SetQuantity(i, io_lineItem.GetQuantity());
					level3Data.SetUnits(i, io_lineItem.GetUnits());
					level3Data.SetUnitCost(i, io_lineItem.GetUnitCost());
					level3Data.SetTotal(i, io_lineItem.GetTotal());
					level3Data.SetDiscountAmount(i, io_lineItem.GetDiscountAmount());
					level3Data.SetTaxAmount(i, io_lineItem.GetTaxAmount());
					level3Data.SetTaxRate(i, io_lineItem.GetTaxRate());
					level3Data.SetTaxType(i, io_lineItem.GetTaxType());
				}
			}

			TextBuffer sw = new TextBuffer();
			level3Data.WriteAggregate(sw);
			return sw.S();
		}

		public int GetLineItemCount()
		{
			return level3Data.CardType();
		}

		public int GetLineItemValue(int value)
		{
			return level3Data.SetCardType(value);
		}

		public ObjectList GetItems()
		{
			return Items;
		}

		protected internal override string ReadSetting(FieldReader reader)
		{
			if(reader.c("MaxLineItems"))
			{
				// When reader.y() is true, the current capacity is returned as text. Otherwise
				// Allocate is called with reader.Q() and an empty string is returned.
				if(reader.y())
				{
					return "" + level3Data.GetCapacity();
				}

				level3Data.Allocate(reader.Q());
			}
			else if(reader.c("ParseAggregate"))
			{
				if(!reader.y())
				{
					level3Data.LoadAggregate(reader.c());
				}
			}
			else
			{
				return base.ReadSetting(reader);
			}
			
			return "";
		}

		#endregion Public Methods
    }

    #endregion LineItemData
}
