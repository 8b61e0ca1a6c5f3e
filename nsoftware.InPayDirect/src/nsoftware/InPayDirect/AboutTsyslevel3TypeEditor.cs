using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;

namespace nsoftware.InPayDirect {

	using System;
	using System.ComponentModel;

	/// <summary>Property editor for the About property.</summary>
	/// <exclude />
	[ComVisible(false)]
	public class AboutTsyslevel3TypeEditor : PaymentGateway.TypeEditorBase
	{
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) 
		{ 
			// The same number 68 is used in every license call, so the About dialog and the
			// license checks refer to one product.
			return I(68, context, provider, value); 
		}
	}
}
