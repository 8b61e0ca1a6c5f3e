using System.Diagnostics;

namespace ZalnoRo.Common.Win.Helpers
{
    public static class BrowserHelper
    {
        /// <summary>
        /// Opens the address in the user's default browser.
        /// </summary>
        public static void LaunchUrl(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
