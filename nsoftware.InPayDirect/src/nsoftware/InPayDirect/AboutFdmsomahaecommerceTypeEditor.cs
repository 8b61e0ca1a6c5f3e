namespace nsoftware.InPayDirect {
    using System;
    using System.ComponentModel;
    using System.Security.Permissions;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class AboutFdmsomahaecommerceTypeEditor : PaymentGateway.TypeEditorBase 
    {
        /// <summary>
        /// Opens the About editor for Fdmsomahaecommerce in the property grid; the 26 matches the value the
        /// license provider passes to LicenseHelper.GetRuntimeKey.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return I(26, context, provider, value);
        }
    }
}
