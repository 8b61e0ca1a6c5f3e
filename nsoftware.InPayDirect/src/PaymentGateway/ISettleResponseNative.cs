/*
 * Holds the six values of a settlement reply, which are set once through a constructor and only
 * read back afterwards through the getters.
 */
namespace PaymentGateway {
    using System;
    using System.Security.Cryptography.X509Certificates;

    internal class ISettleResponseNative : ICloneable {

	    /// <summary>
	    /// MemberwiseClone makes a shallow copy; because the fields are immutable strings and ints,
	    /// the copy behaves as an independent object.
	    /// </summary>
	    public object Clone() { return this.MemberwiseClone(); }

	
	    /// <summary>
	    /// Leaves the four strings null and number and recordCount zero, so getter callers must handle
	    /// null.
	    /// </summary>
	    public ISettleResponseNative() {
	    }
	
	    /// <summary>
	    /// Stores each argument as given, with no null or range check, so a null string or a
	    /// negative count reaches the getters unchanged.
	    /// </summary>
	    public ISettleResponseNative(string code, string transmissionDate, int number, string netDeposit, string text, int recordCount) {
		    this.code = code;
		    this.transmissionDate = transmissionDate;
		    this.number = number;
		    this.netDeposit = netDeposit;
		    this.text = text;
		    this.recordCount = recordCount;
	    }
	
	    // Get
	    public string GetCode() {
		    return this.code;
	    }
	
	    // Get
	    public string GetTransmissionDate() {
		    return this.transmissionDate;
	    }
	
	    // Get
	    public int GetNumber() {
		    return this.number;
	    }
	
	    // Get
	    public int GetRecordCount() {
		    return this.recordCount;
	    }
	
	    // Get
	    public string GetNetDeposit() {
		    return this.netDeposit;
	    }
	
	    // Get
	    public string GetText() {
		    return this.text;
	    }
	
	    private string code;
	
	    private string transmissionDate;
	
	    private int number = 0;
	
	    private int recordCount = 0;
	
	    private string netDeposit;
	
	    private string text;

    }

}
