using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Xml;

namespace RENSATIX.Net.Mail
{
    /// <summary>
    ///     Class for discovering common mail settings
    /// </summary>
    public class SmtpCommonSettingsDiscovery
    {
        private List<SmtpCommonSettingsDiscoveryPermutation> permutations = new List<SmtpCommonSettingsDiscoveryPermutation>();
        private readonly string emailAddress;
        private readonly string userName;
        private readonly string password;
        private readonly string clientName;
        private readonly string domain;

        /// <summary>
        ///     Setting this to True stops any further discovery process.
        /// </summary>
        public bool Cancelled { get; set; }

        /// <summary>
        ///     When set, every permutation is tried on this host instead of prefix.domain.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        ///     When set, every permutation is tried on this port instead of its own.
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        ///     Initializes a new instance of the SmtpCommonSettingsDiscovery class
        /// </summary>
        /// <param name="emailAddress">The email address to use for probing those settings</param>
        /// <param name="password">The password to authenticate with</param>
        /// <param name="clientName">The name of the application (e.g. Email Client XYZ)</param>
        public SmtpCommonSettingsDiscovery(string emailAddress, string password, string clientName)
        {
            if (string.IsNullOrEmpty(emailAddress))
                throw new ArgumentNullException("emailAddress");

            if (string.IsNullOrEmpty(password))
                throw new ArgumentNullException("password");

            this.emailAddress = emailAddress;
            this.password = password;
            this.clientName = clientName;

            try
            {
                // Everything before the first "@" becomes the short user name; with no "@",
                // IndexOf gives -1 and Substring throws, which becomes the ArgumentException
                // below.
                userName = emailAddress.Substring(0, emailAddress.IndexOf("@"));
                // The domain is lower-cased so the provider checks and built host names are
                // case-insensitive.
                domain = emailAddress.Substring(emailAddress.IndexOf("@") + 1).ToLower();
            }
            catch
            {
                throw new ArgumentException("Invalid email address");
            }

            // Special re-mapping for yahoo support
            if (domain.Contains("yahoo.com"))
            {
                // Provider entries are added before the XML ones, so they are tried first within
                // the encrypted set.
                permutations.Add(new SmtpCommonSettingsDiscoveryPermutation
                {
                    ServerPrefix = "smtp.mail.yahoo.com",
                    Encrypted = true,
                    UserNameIncludeDomain = true,
                    UseSsl = true,
                    SslMode = SmtpCommonSettingsDiscoveryPermutationSslMode.Ssl,
                    Port = 587,
                    PrefixIsFullDomain = true
                });
            }

            // Special re-mapping for Hotmail/Outlook/Live/MSN support
            if (domain.Contains("outlook.com") || domain.Contains("hotmail.com") || domain.Contains("live.com") || domain.Contains("msn.com"))
            {
                permutations.Add(new SmtpCommonSettingsDiscoveryPermutation
                {
                    ServerPrefix = "smtp.live.com",
                    Encrypted = true,
                    UserNameIncludeDomain = true,
                    UseSsl = true,
                    SslMode = SmtpCommonSettingsDiscoveryPermutationSslMode.Ssl,
                    Port = 587,
                    PrefixIsFullDomain = true
                });
            }

            // Must run after the provider entries so the resource list is appended after them, not
            // ahead of them.
            LoadPermutationsFromXml();
        }

        /// <summary>
        ///     Loads the list of permutations from the internal XML file
        /// </summary>
        private void LoadPermutationsFromXml()
        {
            // A missing embedded resource makes the constructor throw, so the resource name must
            // match the build's manifest name exactly.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"RENSATIX.Net.Mail.SmtpCommonSettingsDiscoveryPermutations.xml");

            if (stream != null)
            {
                XmlTextReader reader = new XmlTextReader(stream);
                // Null resolver stops the reader from fetching external entities or DTDs.
                reader.XmlResolver = null;
                reader.MoveToContent();

                // Read system node
                reader.ReadStartElement("SmtpCommonSettingsDiscoveryPermutations");

                // Read settings node
                reader.ReadStartElement("EncryptedPermutations");

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        try
                        {
                            // Encrypted comes from the element name, so only elements named
                            // EncryptedPermutation are used by encrypted discovery.
                            SmtpCommonSettingsDiscoveryPermutation permutation = new SmtpCommonSettingsDiscoveryPermutation
                            {
                                Anonymous = bool.Parse(reader["anonymous"]),
                                Encrypted = reader.Name == "EncryptedPermutation",
                                Port = int.Parse(reader["port"]),
                                ServerPrefix = reader["serverPrefix"],
                                Spa = bool.Parse(reader["spa"]),
                                SslMode = GetSmtpCommonSettingsDiscoveryPermutationSslMode(reader["sslMode"]),
                                UserNameIncludeDomain = bool.Parse(reader["userNameIncludeDomain"]),
                                UseSsl = bool.Parse(reader["useSsl"]),
                                PrefixIsFullDomain = false
                            };
                            permutations.Add(permutation);
                        }
                        catch (Exception e)
                        {
                            // A bad or missing attribute drops only that element; loading carries
                            // on with the rest.
                            Trace.WriteLine(e.Message);
                        }
                    }
                }
            }
            else
            {
                throw new NullReferenceException("Permutations XML not found.");
            }
        }

        /// <summary>
        ///     Returns a SmtpCommonSettingsDiscoveryPermutationSslMode from a string representation
        /// </summary>
        /// <param name="value">value to convert from</param>
        /// <returns>A SmtpCommonSettingsDiscoveryPermutationSslMode</returns>
        private static SmtpCommonSettingsDiscoveryPermutationSslMode GetSmtpCommonSettingsDiscoveryPermutationSslMode(string value)
        {
            try
            {
                // Parsing is case-sensitive; an unknown or missing value falls back to None rather
                // than failing the load.
                return (SmtpCommonSettingsDiscoveryPermutationSslMode)Enum.Parse(typeof(SmtpCommonSettingsDiscoveryPermutationSslMode), value);
            }
            catch { return SmtpCommonSettingsDiscoveryPermutationSslMode.None; }
        }

        /// <summary>
        /// Tries only encrypted permutations; returns null if there are none or none succeeded.
        /// </summary>
        public SmtpCommonSettingsClientSettings StartEncryptedDiscovery()
        {
            List<SmtpCommonSettingsDiscoveryPermutation> subsetPermutations = permutations.FindAll((permutation) => permutation.Encrypted);

            if (subsetPermutations.Count > 0)
            {
                return StartDiscovery(subsetPermutations);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Tries only unencrypted permutations; returns null if there are none or none succeeded.
        /// </summary>
        public SmtpCommonSettingsClientSettings StartUnencryptedDiscovery()
        {
            List<SmtpCommonSettingsDiscoveryPermutation> subsetPermutations = permutations.FindAll((permutation) => !permutation.Encrypted);

            if (subsetPermutations.Count > 0)
            {
                return StartDiscovery(subsetPermutations);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Starts Email discovery on the chosen permutation set
        /// </summary>
        /// <param name="permutations">The permutation set</param>
        private SmtpCommonSettingsClientSettings StartDiscovery(List<SmtpCommonSettingsDiscoveryPermutation> permutations)
        {
            // One client is reused, each permutation overwriting host, port, SSL and credentials.
            SmtpClient client = new SmtpClient();

            // The test message is sent from the address to itself, so a success actually delivers
            // mail to that mailbox.
            MailMessage message = new MailMessage(emailAddress, emailAddress)
            {
                Subject = @"Test message from " + clientName,
                Body = string.Format("This is a test message from {0} auto discovery. Your settings are working correctly.", clientName)
            };

            int currentPermutation = 0;

            foreach (SmtpCommonSettingsDiscoveryPermutation permutation in permutations)
            {
                // Cancellation is checked only between attempts; a Send in progress runs until it
                // finishes or fails.
                if (Cancelled)
                {
                    break;
                }

                SmtpCommonSettingsClientSettings clientSettings = GetSmtpClientSettingsFromPermutation(permutation);
                SetSmtpClientFromClientSettings(client, clientSettings);

                try
                {
                    // The first permutation whose Send doesn't throw wins; list order decides
                    // which settings are returned.
                    client.Send(message);
                    currentPermutation++;
                    return clientSettings;
                }
                catch (Exception)
                {
                    currentPermutation++;
                }
            }

            return null;
        }
 
        /// <summary>
        ///     Configures a SmtpClient from SmtpCommonSettingsClientSettings.
        /// </summary>
        /// <param name="client">The SmtpClient that should be configured.</param>
        /// <param name="clientSettings">The SmtpCommonSettingsClientSettings used to configure the SmtpClient.</param>
        private static void SetSmtpClientFromClientSettings(SmtpClient client, SmtpCommonSettingsClientSettings clientSettings)
        {
            client.Host = clientSettings.Host;
            client.Port = clientSettings.Port;
            client.EnableSsl = clientSettings.EnableSsl;
            client.UseDefaultCredentials = clientSettings.UseDefaultCredentials;

            // An anonymous permutation leaves whatever Credentials the previous attempt set on the
            // shared client.
            if (!client.UseDefaultCredentials)
            {
                client.Credentials = new NetworkCredential(clientSettings.UserName, clientSettings.Password);
            }
        }

        /// <summary>
        ///     Creates a new SmtpCommonSettingsClientSettings object based on the configured permutation
        /// </summary>
        /// <param name="permutation">The configured permutation</param>
        /// <returns>A new SmtpCommonSettingsClientSettings object</returns>
        private SmtpCommonSettingsClientSettings GetSmtpClientSettingsFromPermutation(SmtpCommonSettingsDiscoveryPermutation permutation)
        {
            // EnableSsl follows Encrypted alone; UseSsl, SslMode and Spa play no part in the
            // resulting settings.
            return new SmtpCommonSettingsClientSettings
            {
                Host = Host ?? GetHostFromPermutation(permutation),
                Port = Port ?? permutation.Port,
                UseDefaultCredentials = permutation.Anonymous,
                UserName = GetUserNameFromPermutaion(permutation),
                Password = permutation.Anonymous ? null : password,
                EnableSsl = permutation.Encrypted
            };
        }

        /// <summary>
        ///     Gets the user name used to configure a SmtpClient for this permutation
        /// </summary>
        /// <param name="permutation">The permutation to retrieve the user name from</param>
        /// <returns>A user name for a SmtpClient</returns>
        private string GetUserNameFromPermutaion(SmtpCommonSettingsDiscoveryPermutation permutation)
        {
            if (permutation.Anonymous)
            {
                return null;
            }

            return !permutation.UserNameIncludeDomain ? userName : emailAddress;
        }

        /// <summary>
        ///     Gets the host name used to configure a SmtpClient for this permutation
        /// </summary>
        /// <param name="permutation">The permutation to retrieve the host name from</param>
        /// <returns>A host name for a SmtpClient</returns>
        private string GetHostFromPermutation(SmtpCommonSettingsDiscoveryPermutation permutation)
        {
            // Provider entries set this so ServerPrefix is used as the whole host name.
            if (permutation.PrefixIsFullDomain)
            {
                return permutation.ServerPrefix;
            }

            // Prefix "smtp" with domain "example.com" gives "smtp.example.com"; an empty prefix
            // gives the bare domain.
            return string.IsNullOrEmpty(permutation.ServerPrefix) ? domain : $"{permutation.ServerPrefix}.{domain}";
        }
    }
}
