using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  [System.Runtime.InteropServices.ComVisible(false)]
	public class AboutPtechhostsettleTypeEditor : TypeEditorBase {
    /// <summary>
    /// Delegates to the shared editor base, passing 55, the same number the license provider passes
    /// to the helper.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
      return I(55, context, provider, value);
    }
	}
}
