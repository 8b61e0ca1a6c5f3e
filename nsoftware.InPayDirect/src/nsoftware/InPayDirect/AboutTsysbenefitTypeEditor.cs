namespace nsoftware.InPayDirect {
    using System;
    using System.ComponentModel;
    using System.Security.Permissions;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class AboutTsysbenefitTypeEditor : PaymentGateway.TypeEditorBase 
    {
        /// <summary>
        /// Opens the About editor for Tsysbenefit in the property grid; the 60 matches the value the
        /// license provider passes to LicenseHelper.GetRuntimeKey.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return I(60, context, provider, value);
        }
    }
}
