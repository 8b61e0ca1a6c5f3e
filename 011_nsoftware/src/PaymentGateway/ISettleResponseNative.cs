namespace PaymentGateway {
    using System;
    using System.Security.Cryptography.X509Certificates;

    internal class ISettleResponseNative : ICloneable {

	    /// <summary>
	    /// Shallow copy is enough: every field is an immutable string or an int, and nothing
	    /// changes after construction.
	    /// </summary>
	    public object Clone() { return this.MemberwiseClone(); }

	
	    /// <summary>
	    /// Leaves the four strings null and size and length zero, so getter callers must handle
	    /// null.
	    /// </summary>
	    public ISettleResponseNative() {
	    }
	
	    /// <summary>
	    /// No setters exist, so these values are fixed for the object's lifetime.
	    /// </summary>
	    public ISettleResponseNative(string name, string path, int size, string label, string category, int length) {
		    this.name = name;
		    this.path = path;
		    this.size = size;
		    this.label = label;
		    this.category = category;
		    this.length = length;
	    }
	
	    // Get
	    public string GetName() {
		    return this.name;
	    }
	
	    // Get
	    public string GetPath() {
		    return this.path;
	    }
	
	    // Get
	    public int GetSize() {
		    return this.size;
	    }
	
	    // Get
	    public int GetLength() {
		    return this.length;
	    }
	
	    // Get
	    public string GetLabel() {
		    return this.label;
	    }
	
	    // Get
	    public string GetCategory() {
		    return this.category;
	    }
	
	    private string name;
	
	    private string path;
	
	    private int size = 0;
	
	    private int length = 0;
	
	    private string label;
	
	    private string category;

    }

}
