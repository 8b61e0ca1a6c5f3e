// Stand-in for DevExpress.Utils.DXSystemColors (DevExpress is not served by any registry):
// the current skin's system colours; here the Windows system colours.
using System.Drawing;

namespace DevExpress.Utils
{
    public static class DXSystemColors
    {
        public static Color Window { get { return SystemColors.Window; } }
    }
}
