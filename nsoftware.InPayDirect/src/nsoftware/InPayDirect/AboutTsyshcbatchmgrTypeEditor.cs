/*
 * Supplies the design-time editor for the About property; editing is delegated to the base class
 * together with the code 76.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace nsoftware.InPayDirect {
  /// <summary>
  ///   Property editor for the About property.
  /// </summary>
  [ComVisible(false)]
  public class AboutTsyshcbatchmgrTypeEditor : PaymentGateway.TypeEditorBase {

    /// <summary>
    /// Passes the context, provider and current value through unchanged and returns whatever the
    /// base helper returns as the new value.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
      return I(76, context, provider, value);
    }
  }
}
