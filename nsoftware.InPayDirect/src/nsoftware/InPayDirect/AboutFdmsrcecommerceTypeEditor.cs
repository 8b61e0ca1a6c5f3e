using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace nsoftware.InPayDirect {
  [System.Runtime.InteropServices.ComVisible(false)]
  public class AboutFdmsrcecommerceTypeEditor : PaymentGateway.TypeEditorBase {
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
      // Delegates to the base editor, which shows the about box; the value is whatever it returns.
      return I(32, context, provider, value);
    }
  }
}
