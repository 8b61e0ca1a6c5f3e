namespace nsoftware.InPayDirect {
    using System;
    using System.ComponentModel;
    using System.Security.Permissions;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class AboutFdmsreversalTypeEditor : PaymentGateway.TypeEditorBase 
    {
        /// <summary>
        /// Opens the About editor for Fdmsreversal in the property grid; the 21 matches the value the
        /// license provider passes to LicenseHelper.GetRuntimeKey.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return I(21, context, provider, value);
        }
    }
}
