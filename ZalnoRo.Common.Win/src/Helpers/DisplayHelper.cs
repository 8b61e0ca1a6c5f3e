using System.Drawing;

namespace ZalnoRo.Common.Win.Helpers
{
    public static class DisplayHelper
    {
        /// <summary>
        /// Horizontal dots per inch of the primary display (96 at 100% scaling).
        /// </summary>
        public static int GetDPI()
        {
            using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return (int)graphics.DpiX;
            }
        }
    }
}
