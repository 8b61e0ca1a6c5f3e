using System.Drawing;
using System.Security.Principal;

namespace ZalnoRo.Common.Win
{
    /// <summary>
    /// Elevation state of the running process.
    /// </summary>
    public static class UAC
    {
        public static bool IsAdministrator
        {
            get
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }

        /// <summary>
        /// The shield shown on buttons whose action needs elevation.
        /// </summary>
        public static Icon ShieldIcon => SystemIcons.Shield;
    }
}
