/*
 * Holds one SMTP setup that discovery builds and applies to SmtpClient.
 */
namespace RENSATIX.Net.Mail
{
    public class SmtpCommonSettingsClientSettings
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool EnableSsl { get; set; }
        /// <summary>
        /// When true, no NetworkCredential is set.
        /// </summary>
        public bool UseDefaultCredentials { get; set; }
    }
}
