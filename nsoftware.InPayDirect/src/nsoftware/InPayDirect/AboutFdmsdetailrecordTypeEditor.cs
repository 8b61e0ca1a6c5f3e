namespace nsoftware.InPayDirect {
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System;
	using PaymentGateway;

  /// <summary>
  /// About editor for the detail record; id 12 selects this component's information.
  /// </summary>
  [ComVisible(false)]
	public class AboutFdmsdetailrecordTypeEditor : TypeEditorBase {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			return I(12, context, provider, value);
		}
	}
}
