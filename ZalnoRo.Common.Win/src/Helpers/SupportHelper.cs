namespace ZalnoRo.Common.Win.Helpers
{
    public static class SupportHelper
    {
        /// <summary>
        /// Opens the vendor's remote support page, where a support session is started.
        /// </summary>
        public static void StartRemoteSupport()
        {
            BrowserHelper.LaunchUrl("https://www.desktopvendor.example/support/");
        }
    }
}
