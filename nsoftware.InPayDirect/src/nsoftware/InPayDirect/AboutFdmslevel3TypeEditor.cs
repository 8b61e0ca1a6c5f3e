using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
  /// <summary>
  /// Opens the About dialog for the 'About' property. The 18 matches the identifier used by the
  /// license calls in Fdmslevel3.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)] 
  public class AboutFdmslevel3TypeEditor : PaymentGateway.TypeEditorBase {
    // warning: This type editor works with the property named 'About'
    public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
      return I(18, context, provider, value);
    }
  }
}
