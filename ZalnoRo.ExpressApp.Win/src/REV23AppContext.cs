/*
 * Process-wide singleton that holds the current session tokens and the product variant id. Lazy
 * creates it once, thread-safely, on the first read of Instance, and the constructor reads the
 * variant id from the local machine registry at that moment. AuthManager writes tokens through
 * SetTokens and reads AccessToken to decide whether it still needs a refresh or a login.
 */
using System;

namespace ZalnoRo.ExpressApp.Win
{
    public class REV23AppContext
    {
        private static readonly Lazy<REV23AppContext> lazy = new Lazy<REV23AppContext>(() => { return new REV23AppContext(); });
        public static REV23AppContext Instance { get { return lazy.Value; } }

        private string _accessToken;

        public string ProductVariantId { get; private set; }
        /// <summary>
        /// Returns empty instead of the stored token once the expiration is reached, so callers
        /// only need to check for empty. Before any SetTokens, the MinValue expiration makes it
        /// empty.
        /// </summary>
        public string AccessToken
        {
            get
            {
                if (AccessTokenExpiration > DateTimeOffset.UtcNow)
                {
                    return _accessToken;
                }
                else
                {
                    return string.Empty;
                }

            }
        }
        public DateTimeOffset AccessTokenExpiration { get; private set; } = DateTimeOffset.MinValue;
        public string RefreshToken { get; private set; }
        public string IdentityToken { get; private set; }

        /// <summary>
        /// Sets only the identity and refresh tokens, so AccessToken stays empty until SetTokens
        /// runs.
        /// </summary>
        public void InitializeTokens(string identityToken, string refreshToken)
        {
            IdentityToken = identityToken;
            RefreshToken = refreshToken;
        }

        public void SetTokens(string accessToken, DateTimeOffset accessTokenExpiration, string identityToken, string refreshToken)
        {
            _accessToken = accessToken;
            AccessTokenExpiration = accessTokenExpiration;
            IdentityToken = identityToken;
            RefreshToken = refreshToken;
        }

        public void ClearTokens()
        {
            _accessToken = null;
            AccessTokenExpiration = DateTimeOffset.MinValue;
            RefreshToken = null;
            IdentityToken = null;
        }

        private REV23AppContext()
        {
            try
            {
                var regEntry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\RENSATIX Desktop");
                if (regEntry != null)
                {
                    ProductVariantId = regEntry.GetValue("ProductVariantId").ToString();
                }
                else
                {
                    // When the registry key is absent, a fixed default variant id is used.
                    ProductVariantId = "c40cfa97-8a47-435d-b488-237d61d317d8";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
