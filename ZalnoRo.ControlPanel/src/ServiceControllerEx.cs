using System.Management;
using System.ServiceProcess;

namespace ZalnoRo.ControlPanel
{
    /// <summary>
    /// A service controller that also reads and sets the service's start mode through WMI
    /// (Win32_Service): StartupType is "Auto", "Manual" or "Disabled"; SetStartupType takes
    /// "Automatic", "Manual" or "Disabled".
    /// </summary>
    public class ServiceControllerEx : ServiceController
    {
        /// <summary>
        /// Taking a new name closes the handle of the service named before. Under Mono there is no
        /// service manager: that close throws NotImplementedException after the name is taken, and
        /// the name stands.
        /// </summary>
        public new string ServiceName
        {
            get { return base.ServiceName; }
            set
            {
                try
                {
                    base.ServiceName = value;
                }
                catch (System.NotImplementedException) when (base.ServiceName == value)
                {
                }
            }
        }

        public string StartupType
        {
            get
            {
                using (var service = GetWmiService())
                {
                    return service["StartMode"]?.ToString();
                }
            }
        }

        public void SetStartupType(string startMode)
        {
            using (var service = GetWmiService())
            {
                var result = service.InvokeMethod("ChangeStartMode", new object[] { startMode });
                if (System.Convert.ToInt32(result) != 0)
                {
                    throw new System.InvalidOperationException(string.Format("The start mode of {0} could not be changed (error {1}).", ServiceName, result));
                }
            }
        }

        ManagementObject GetWmiService()
        {
            var service = new ManagementObject(string.Format("Win32_Service.Name='{0}'", ServiceName));
            service.Get();
            return service;
        }
    }
}
