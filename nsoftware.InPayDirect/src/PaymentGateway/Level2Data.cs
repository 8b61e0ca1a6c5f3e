/*
 * Keeps three purchase fields (purchase id, sales tax, ship-to zip) in text buffers and moves them
 * between XML and a fixed-width record. Values come in through the constructor, the Format methods
 * or LoadFromXml, which clears the buffers before reading each element path. WriteXml and
 * WriteFixedWidthRecord both write nothing and return 0 when HasData is false.
 */
namespace PaymentGateway {
	using System;
	
	internal sealed class Level2Data : System.ICloneable {
		public Object Clone() {
			return MemberwiseClone();
		}

		private TextBuffer purchaseId = new TextBuffer();
		private TextBuffer salesTax = new TextBuffer();
		private TextBuffer shipToZip = new TextBuffer();
		public StringHelper Formatter = new StringHelper();

		public Level2Data(){
		}
		public Level2Data(string b,string d,string e){
			purchaseId.g(b);
			salesTax.g(d);
			shipToZip.g(e);
		}
		/// <summary>
		/// Each Format method hands its buffer to the shared Formatter with a width of 17 for the
		/// purchase id and 9 for the other two.
		/// </summary>
		public int FormatPurchaseId(string b){
			return Formatter.W(purchaseId, b, 17);
		}
		public int FormatSalesTax(string b){
			return Formatter.W(salesTax, b, 9);
		}
		public int FormatShipToZip(string b){
			return Formatter.W(shipToZip, b, 9);
		}
		public string GetPurchaseId(){
			return purchaseId.S();
		}
		public string GetSalesTax(){
			return salesTax.S();
		}
		public string GetShipToZip(){
			return shipToZip.S();
		}
		public bool HasData(){
			if(purchaseId.v() > 0 || salesTax.v() > 0 || shipToZip.v() > 0){
				return true;
			}else{
				return false;
			}
		}
		public int WriteXml(TextBuffer b){
			int d = 0;
		
			// Writes no wrapper element when HasData is false, and always returns 0.
			if(this.HasData() == false){
				return 0;
			}
			b.f("<Level2Data>");
			FieldWriter2.f(b, "PurchaseId", GetPurchaseId());
			FieldWriter2.f(b, "SalesTax", GetSalesTax());
			FieldWriter2.f(b, "ShipToZip", GetShipToZip());
			b.f("</Level2Data>");
			return d;
		}

		public int LoadFromXml(string b){
			int d = 0;
			XmlFieldReader l;
			XmlDocumentReader e;
			
			// ClearBuffers runs before the empty check, so it also runs for empty input.
			ClearBuffers();
			if(b.Length == 0){
				return 0;
			}
			e = new XmlDocumentReader(this, new System.Object());
			l = new XmlFieldReader();
			e.p(true);
			e.g(b);
			FormatPurchaseId(l.B(e, "/Level2Data/PurchaseId"));
			FormatSalesTax(l.B(e, "/Level2Data/SalesTax"));
			FormatShipToZip(l.B(e, "/Level2Data/ShipToZip"));
			return d;
		}
		public int ClearBuffers(){
			purchaseId.q();
			salesTax.q();
			shipToZip.q();
			return 0;
		}
		public int WriteFixedWidthRecord(RecordWriter2 b){
			int d = 0;
			TextBuffer e;
			
			d = 0;
			if(HasData() == false){
				return 0;
			}
			// The tax is copied into a scratch buffer, so swapping in 0.00 below leaves the stored
			// sales tax unchanged.
			e = new TextBuffer();
			e.g(GetSalesTax());
			// Field order in the record is purchase id at 17 filled with spaces, the flag, eight
			// spaces, zip at 9 filled with spaces, then tax at 9 filled with '0'.
			b.I(GetPurchaseId(), 17, ' ');
			// Flag is '2' for EXEMPT and '0' for the blank or zero forms, and both then write the
			// amount as 0.00. Otherwise flag '1' keeps the tax as given.
			if(e.c("EXEMPT") == true){
				b.f('2');
				e.g("0.00");
			}else{
				if(e.c("") == true || e.c("0") == true || e.c("0.00") == true){
					b.f('0');
					e.g("0.00");
				}else{
					b.f('1');
				}
			}
			((RecordWriter2)b).r("        ");
			b.I(GetShipToZip(), 9, ' ');
			// For example, a stored tax of "0" gives flag '0' and writes 0.00, while "5.25" gives
			// flag '1' and writes 5.25.
			b.N(e.S(), 9, '0');
			return d;
		}
	}
}
