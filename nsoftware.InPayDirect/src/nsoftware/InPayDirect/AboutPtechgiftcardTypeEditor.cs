using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Security.Permissions;
using PaymentGateway;
namespace nsoftware.InPayDirect {
/// <summary>
/// About Dialog
/// </summary>
[ComVisible(false)]
public class AboutPtechgiftcardTypeEditor : TypeEditorBase
	{
	/// <summary>
	/// Displays the custom form that allows the user to set the About Dialog.
	/// <para>Overrides <see cref='System.Drawing.Design.UITypeEditor.EditValue(ITypeDescriptorContext,IServiceProvider,Object)'/>. </para>
	/// </summary> 
	public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
		// The product number 53 matches the one used by the license lookup for this component.
		return I(53, context, provider, value);
		}
	}
}
