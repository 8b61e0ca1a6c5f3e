using PaymentGateway;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Microsoft.Win32;

namespace nsoftware.InPayDirect {
	[System.Runtime.InteropServices.ComVisible(false)]
	public class AboutPtechbenefitTypeEditor : PaymentGateway.TypeEditorBase {
		override public object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value) {return I(47, context, provider, value);}
	}
}
