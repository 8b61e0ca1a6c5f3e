/*
 * Gives typed access to the assembly's embedded resources: one lazily created ResourceManager
 * serves every property, and each property fetches its entry by name and casts it to Bitmap.
 */
namespace ZalnoRo.ExpressApp.Module.Win.Properties {
    /// <summary>
    /// The module's images (Properties/Resources.resx).
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ZalnoRo.ExpressApp.Module.Win.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Bitmap scan_barcode_32 {
            get {
                // GetObject returns null when no entry has this name, so the property then returns
                // null rather than throwing.
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("scan_barcode_32")));
            }
        }
    }
}
