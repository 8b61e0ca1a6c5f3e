/*
 * Exposes a PaymentGateway.DeviceFields object as the read-only properties of
 * TSYSHCTerminalResponse, the element type that TSYSHCTerminalResponseList creates around stored
 * items and takes apart again through Unwrap. Each getter forwards to the inner object and
 * rethrows EngineException as InPayDirectException.
 */
namespace nsoftware.InPayDirect {
using System;
using System.ComponentModel;
using PaymentGateway;

[TypeConverter(typeof(ExpandableObjectConverter))]
public class TSYSHCTerminalResponse : ICloneable, IDisposable, PaymentGateway.IDescriptiveProps 
{
  /// <summary>
  /// Set by either constructor and cleared by Dispose. After Dispose, the property getters and
  /// Clone throw NullReferenceException.
  /// </summary>
  private DeviceFields obj = null;

  public TSYSHCTerminalResponse()
  {
    obj = new DeviceFields();
  }

  internal TSYSHCTerminalResponse(DeviceFields obj)
  {
    // Keeps the given object rather than copying it, so this instance and the list it came from
    // see the same data.
    this.obj = obj;
  }

  internal DeviceFields Unwrap()
  {
    return obj;
  }

#region TSYSHCTerminalResponse Properties

	[DefaultValue(0)]
	public int BatchNumber {
		get {
			try {
				return ((ResponseData)obj).GetBatchNumber();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string Code {
		get {
			try {
				return obj.GetCode();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string GenKey {
		get {
			try {
				return obj.Content();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}

	[DefaultValue("")]
	public string Text {
		get {
			try {
				return obj.GetText();
			}
			catch (EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}


#endregion

#region IDisposable Members

  public void Dispose()
  {
    // The inner object is disposed only when it implements IDisposable; the field is cleared in
    // every case.
    if (!(obj == null) && (obj is System.IDisposable)) {
      ((System.IDisposable)obj).Dispose();
    }
    obj = null;
  }

  #endregion

  #region ICloneable Members

  public object Clone()
  {
    // Wraps the clone returned by the inner DeviceFields, not the same object.
    return new TSYSHCTerminalResponse((DeviceFields)obj.Clone());
  }

  #endregion

#region IDescriptiveProps Members

  [EditorBrowsable(EditorBrowsableState.Never)]
  public string[] GetDescriptiveProps()
  {
    // Returns an empty array rather than null, and GetShouldSerialize returns false, when the
    // inner object does not implement IDescriptiveProps.
    if (obj is PaymentGateway.IDescriptiveProps) return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
    else return new string[0];
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool GetShouldSerialize()
  {
    if (obj is PaymentGateway.IDescriptiveProps) return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
    else return false;
  }

  #endregion

}
}
