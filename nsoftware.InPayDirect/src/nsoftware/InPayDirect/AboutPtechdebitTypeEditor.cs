/*
 * Property editor that forwards each edit, tagged 50, to an inherited method and returns that
 * method's result.
 */
using System.ComponentModel;
using System;

namespace nsoftware.InPayDirect {
[System.Runtime.InteropServices.ComVisible(false)]
public class AboutPtechdebitTypeEditor : PaymentGateway.TypeEditorBase {
public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
{ return I(50, context, provider, value); }
}
}
