/*
 * Wraps a PaymentGateway.Level2Data record holding a purchase id, sales tax and ship-to ZIP as
 * editable string properties. Each getter reads through a Get method on the record and each setter
 * writes through a Format method, and both directions turn EngineException into
 * InPayDirectException.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.ComponentModel;

	[TypeConverter(typeof(ExpandableObjectConverter))] public class PTechLevel2 : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps {
		private PaymentGateway.Level2Data obj = null;
		/// <summary>
		/// Hands the three values straight to the record's constructor, not through the property
		/// setters.
		/// </summary>
		public PTechLevel2(string purchaseId, string salesTax, string shipToZip) { obj = new PaymentGateway.Level2Data(purchaseId, salesTax, shipToZip); }
		public PTechLevel2() { obj = new PaymentGateway.Level2Data(); }

		/// <summary>
		/// Wraps an existing record without copying it.
		/// </summary>
		internal PTechLevel2(PaymentGateway.Level2Data obj) { this.obj = obj; }

		internal PaymentGateway.Level2Data Unwrap() { return obj; }

		[DefaultValue("")]
		public string PurchaseId {
			get { try { return obj.GetPurchaseId(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
			// The value passes through FormatPurchaseId, and a failure there reaches the caller as
			// InPayDirectException.
			set { try { obj.FormatPurchaseId(value); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string SalesTax {
			get { try { return obj.GetSalesTax(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
			set { try { obj.FormatSalesTax(value); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}

		[DefaultValue("")]
		public string ShipToZip {
			get { try { return obj.GetShipToZip(); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
			set { try { obj.FormatShipToZip(value); } catch(PaymentGateway.EngineException ex) { throw (new InPayDirectException(ex)); } }
		}
		/// <summary>
		/// Disposes the record if it is IDisposable and clears the field; properties can't be used
		/// after that.
		/// </summary>
		public void Dispose() {
			if(!(obj == null || !(obj is IDisposable))) { ((IDisposable)(object)obj).Dispose(); }
	 		obj = null;
		}

		/// <summary>
		/// The copy holds whatever Level2Data.Clone returns.
		/// </summary>
		public object Clone() { return new PTechLevel2((PaymentGateway.Level2Data)obj.Clone()); }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
				if(obj is PaymentGateway.IDescriptiveProps) { return ((PaymentGateway.IDescriptiveProps)(object)obj).GetDescriptiveProps(); } else return new string[0];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
				if(obj is PaymentGateway.IDescriptiveProps) { return ((PaymentGateway.IDescriptiveProps)(object)obj).GetShouldSerialize(); } else return false;
		}
	}

}
