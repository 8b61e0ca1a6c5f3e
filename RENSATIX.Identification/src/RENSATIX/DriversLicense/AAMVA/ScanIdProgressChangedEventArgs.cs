using System;
namespace RENSATIX.DriversLicense.AAMVA
{
    /// <summary>
    /// Carries one progress message from a scan. The message is stored as given, so it may be null
    /// or empty.
    /// </summary>
    public class ScanIdProgressChangedEventArgs : EventArgs
    {

        private readonly string progressMessage;

        /// <summary>
        /// Contains the latest progress message.
        /// </summary>
        public string ProgressMessage => progressMessage;

        /// <summary>
        /// Constructor for ScanIdProgressChangedEventArgs created from progress message.
        /// </summary>
        /// <param name="progressMessage"></param>
        public ScanIdProgressChangedEventArgs(string progressMessage)
        {
            this.progressMessage = progressMessage;
        }

    }
}
