using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// Enables the UITypeEditor for property.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class AboutPtechhealthcareTypeEditor : PaymentGateway.TypeEditorBase {
		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value) {
			// Shows the About dialog for this component; the value passed in is handed on to the
			// dialog.
			return I(54, context, provider, value);
		}
	}
}
