using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

namespace ZalnoRo.Common.Win
{
    public class OperatingSystemInformation
    {
        public string Caption { get; set; }
        public string Version { get; set; }
        public bool Is64bit { get; set; }
    }

    /// <summary>
    /// Values that identify this machine. Where WMI is not available (not Windows) the processor
    /// id and volume serial are empty and the operating system is described by the runtime.
    /// </summary>
    public static class Hardware
    {
        /// <summary>
        /// The first operational, non-loopback network adapter's address.
        /// </summary>
        public static string MacAddress
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .FirstOrDefault(a => !string.IsNullOrEmpty(a)) ?? string.Empty;
            }
        }

        public static string ProcessorId => QueryFirst("SELECT ProcessorId FROM Win32_Processor", "ProcessorId") ?? string.Empty;

        /// <summary>
        /// Serial number of the volume Windows is installed on.
        /// </summary>
        public static string PrimaryVolumeSerial
        {
            get
            {
                // Mono has no system directory (empty), which GetPathRoot refuses.
                var drive = string.IsNullOrEmpty(Environment.SystemDirectory) ? string.Empty : System.IO.Path.GetPathRoot(Environment.SystemDirectory).TrimEnd('\\');
                return QueryFirst($"SELECT VolumeSerialNumber FROM Win32_LogicalDisk WHERE DeviceID = '{drive}'", "VolumeSerialNumber") ?? string.Empty;
            }
        }

        public static OperatingSystemInformation OperatingSystemInformation
        {
            get
            {
                return new OperatingSystemInformation
                {
                    Caption = QueryFirst("SELECT Caption FROM Win32_OperatingSystem", "Caption") ?? Environment.OSVersion.VersionString,
                    Version = Environment.OSVersion.Version.ToString(),
                    Is64bit = Environment.Is64BitOperatingSystem
                };
            }
        }

        static string QueryFirst(string query, string property)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return null;
            using (var searcher = new ManagementObjectSearcher(query))
            using (var results = searcher.Get())
            {
                return results.Cast<ManagementBaseObject>().Select(o => o[property]?.ToString().Trim()).FirstOrDefault();
            }
        }
    }
}
