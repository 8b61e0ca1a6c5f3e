/*
 * Holds lodging details with range-checked setters and converts them to and from a <HotelInfo> XML
 * fragment. Reset sets the defaults, and LoadFromXml calls it first and then feeds each element
 * through the same setters, so loaded values face the same limits as direct calls. WriteXml writes
 * the elements under the same paths that LoadFromXml reads.
 */
namespace PaymentGateway
{
	   internal class HotelInfo : EngineComponent
	   {
		    int saleCode ;
		    int chargeDescriptor ;
		    int duration ;
		    bool preferredCustomer ;
		    TextBuffer arrivalDate = new TextBuffer();
		    TextBuffer departureDate = new TextBuffer();
		    TextBuffer extraChargeAmount = new TextBuffer();
		    TextBuffer extraChargesCode = new TextBuffer();
		    StringHelper stringHelper =new StringHelper();
		    public HotelInfo()
		    {
			    Reset();
		    }

		    /// <summary>
		    /// Defaults: both dates cleared, extra charge amount "0.00", extra charges code
		    /// "000000", duration, charge descriptor and sale code 1, not a preferred customer.
		    /// </summary>
		    public int Reset()
		    {
			    arrivalDate.q();
			    departureDate.q();
			    extraChargeAmount.g("0.00");
			    extraChargesCode.g("000000");
			    duration = chargeDescriptor = saleCode = 1;
			    preferredCustomer = false;
			    return 0;
		    }

		    /// <summary>
		    /// Accepts 0 through 7 and throws 511 otherwise; SetChargeDescriptor uses the same
		    /// range.
		    /// </summary>
		    public  int SetSaleCode(int b) {
			    if(!(b >= 0 && b < 8))	throw new EngineException(511, "Invalid value for Hotel SaleCode.");
			    saleCode = b;
			    return 0;
		    }

		    public int SetChargeDescriptor(int b)
		    {
			    if (!(b >= 0 && b < 8))
				    throw new EngineException(511, "Invalid value for Hotel SaleCode.");
			    this.chargeDescriptor = b;
			    return 0;
		    }

		    /// <summary>
		    /// Accepts 1 through 99 days and throws 511 for anything else, including 0.
		    /// </summary>
		    public  int SetDuration(int b) {
			    if(!(b >= 1 && b <= 99))	throw new EngineException(511, "The valid hotel duration range is between 1 and 99 days.");
			    duration = b;
			    return 0;
		    }
		    /// <summary>
		    /// The string setters all go through stringHelper.B: the extra charge amount with 8 and
		    /// 4, and the charges code and both dates with 6 and 2.
		    /// </summary>
		    public int SetExtraChargeAmount(string b)
		    {
			    return this.stringHelper.B(this.extraChargeAmount, b, 8, 4);
		    }
		    public int SetExtraChargesCode(string b)
		    {
			    return this.stringHelper.B(this.extraChargesCode, b, 6, 2);
		    }
		    public int SetArrivalDate(string b)
		    {
			    return this.stringHelper.B(this.arrivalDate, b, 6, 2);
		    }
		    public int SetDepartureDate(string b)
		    {
			    return this.stringHelper.B(this.departureDate, b, 6, 2);
		    }
		    public int SetPreferredCustomer(bool b)
		    {
			    this.preferredCustomer=b;
			    return 0;
		    }
		    public int SaleCode()
		    {
			    return this.saleCode;
		    }
		    public int ChargeDescriptor()
		    {
			    return this.chargeDescriptor;
		    }
		    public string ExtraChargeAmount() {return extraChargeAmount.S();}
		    public string ExtraChargesCode() {return extraChargesCode.S();}
		    public string ArrivalDate() {return arrivalDate.S();}
		    public string DepartureDate() {return this.departureDate.S();}
		    public bool IsPreferredCustomer() {return this.preferredCustomer;}
		    public int Duration() {return duration;}

		    /// <summary>
		    /// Integers are written through FieldWriter2.u and strings through FieldWriter2.f,
		    /// inside a &lt;HotelInfo&gt; wrapper. Always returns 0, since count is never
		    /// increased.
		    /// </summary>
		    public int WriteXml(TextBuffer root)
		    {
			    int count = 0;
			    root.f("<HotelInfo>");
			    FieldWriter2.u(root, "SaleCode", SaleCode());
			    FieldWriter2.u(root, "ChargeDescriptor", ChargeDescriptor());
			    FieldWriter2.f(root, "ExtraChargeAmount", ExtraChargeAmount());
			    FieldWriter2.f(root, "ExtraChargesCode", ExtraChargesCode());
			    FieldWriter2.f(root, "ArrivalDate", ArrivalDate());
			    FieldWriter2.f(root, "DepartureDate", DepartureDate());
			    // The flag is written as "Y" or "N" and read back in LoadFromXml through helper.t.
			    FieldWriter2.f(root, "PreferredCustomer", IsPreferredCustomer() ? "Y" : "N");
			    FieldWriter2.u(root, "Duration", Duration());
			    root.f("</HotelInfo>");
			    return count;
		    }

		    /// <summary>
		    /// Returns 0 on every path that doesn't throw, including an empty buffer, which leaves
		    /// all the defaults from Reset in place.
		    /// </summary>
		    public int LoadFromXml(string buffer)
		    {
			    int count = 0;
			    Reset();
			    if (buffer.Length == 0)
				    return 0;
			    XmlDocumentReader xml = new XmlDocumentReader(this, new object());
			    xml.p(true);
			    xml.g(buffer);
			    XmlFieldReader helper = new XmlFieldReader();
			    // Fields are set in this order and a failing setter throws 511 on the spot.
			    // Example: a Duration element of 0 fails SetDuration after the sale code,
			    // descriptor, charges and dates are already set, and PreferredCustomer stays false
			    // from Reset.
			    SetSaleCode(helper.k(xml,"/HotelInfo/SaleCode"));
			    SetChargeDescriptor(helper.k(xml,"/HotelInfo/ChargeDescriptor"));
			    SetExtraChargeAmount(helper.B(xml,"/HotelInfo/ExtraChargeAmount"));
			    SetExtraChargesCode(helper.B(xml,"/HotelInfo/ExtraChargesCode"));
			    SetArrivalDate(helper.B(xml,"/HotelInfo/ArrivalDate"));
			    SetDepartureDate(helper.B(xml,"/HotelInfo/DepartureDate"));
			    SetDuration(helper.k(xml,"/HotelInfo/Duration"));
			    SetPreferredCustomer(helper.t(xml,"/HotelInfo/PreferredCustomer"));
			    return count;
		    }
	}
}
