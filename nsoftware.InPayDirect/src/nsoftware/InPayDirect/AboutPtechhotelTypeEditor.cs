using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PaymentGateway;

namespace nsoftware.InPayDirect {
[ComVisible(false)]
public class AboutPtechhotelTypeEditor : TypeEditorBase {
  /// <summary>
  /// Property-grid editor that opens the about box.
  /// </summary>
  public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
    // All editing is passed to the base helper.
    return I(56,context,provider,value);
  }
}
}
