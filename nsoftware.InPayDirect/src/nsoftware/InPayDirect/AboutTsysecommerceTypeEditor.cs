using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace nsoftware.InPayDirect {
	[ComVisible(false)]
	public class AboutTsysecommerceTypeEditor : PaymentGateway.TypeEditorBase {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			return I(64, context, provider, value);
		}
	}
}
