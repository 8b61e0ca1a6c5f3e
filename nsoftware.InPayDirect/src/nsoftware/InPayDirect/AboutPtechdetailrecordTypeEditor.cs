/*
 * Editor for the About property of Ptechdetailrecord; it forwards each edit, tagged 51, to an
 * inherited method.
 */
using System.ComponentModel;
using System;

namespace nsoftware.InPayDirect {
[System.Runtime.InteropServices.ComVisible(false)]
public class AboutPtechdetailrecordTypeEditor : PaymentGateway.TypeEditorBase {
public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
{ return I(51, context, provider, value); }
}
}
