using System;
using System.ComponentModel;
using System.Drawing.Design;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	[System.Runtime.InteropServices.ComVisible(false)]
	public class AboutTsyshcreversalTypeEditor : TypeEditorBase {
		/// <summary>
		/// Opens the product About dialog from the designer; the value being edited is passed
		/// through.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
			return I(83, context, provider, value);
		}
	}
}
