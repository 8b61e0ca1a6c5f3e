namespace nsoftware.InPayDirect {
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System;
	using PaymentGateway;

  /// <summary>
  /// Design-time editor behind the About property; it only forwards to ShowAbout with this
  /// component's id.
  /// </summary>
  [ComVisible(false)]
	public class AboutFdmsdebitTypeEditor : TypeEditorBase {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			return I(11, context, provider, value);
		}
	}
}
