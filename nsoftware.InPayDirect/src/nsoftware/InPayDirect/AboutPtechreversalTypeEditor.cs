namespace nsoftware.InPayDirect {
    using System;
    using System.ComponentModel;
    using System.Security.Permissions;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class AboutPtechreversalTypeEditor : PaymentGateway.TypeEditorBase 
    {
        /// <summary>
        /// Opens the About editor for Ptechreversal in the property grid; the 59 matches the value the
        /// license provider passes to LicenseHelper.GetRuntimeKey.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return I(59, context, provider, value);
        }
    }
}
