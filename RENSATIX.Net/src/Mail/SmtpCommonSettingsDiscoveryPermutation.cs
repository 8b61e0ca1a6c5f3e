/*
 * Describes one candidate SMTP setup that discovery tries in turn.
 */
namespace RENSATIX.Net.Mail
{
    public enum SmtpCommonSettingsDiscoveryPermutationSslMode
    {
        None,
        Ssl,
        Tls
    }

    internal class SmtpCommonSettingsDiscoveryPermutation
    {
        /// <summary>
        /// Picks the encrypted or unencrypted discovery set and sets EnableSsl.
        /// </summary>
        public bool Encrypted { get; set; }
        public string ServerPrefix { get; set; }
        public bool UserNameIncludeDomain { get; set; }
        public bool Anonymous { get; set; }
        public int Port { get; set; }
        public bool UseSsl { get; set; }
        public SmtpCommonSettingsDiscoveryPermutationSslMode SslMode { get; set; }
        public bool Spa { get; set; }
        /// <summary>
        /// When true, ServerPrefix is the full host rather than prefix.domain.
        /// </summary>
        public bool PrefixIsFullDomain { get; set; }
    }
}
