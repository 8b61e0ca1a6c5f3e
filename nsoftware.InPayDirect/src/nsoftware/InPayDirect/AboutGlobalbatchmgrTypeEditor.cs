namespace nsoftware.InPayDirect {
    using System;
    using System.ComponentModel;
    using System.Security.Permissions;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class AboutGlobalbatchmgrTypeEditor : PaymentGateway.TypeEditorBase 
    {
        /// <summary>
        /// Opens the About editor for Globalbatchmgr in the property grid; the 40 matches the value the
        /// license provider passes to LicenseHelper.GetRuntimeKey.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return I(40, context, provider, value);
        }
    }
}
