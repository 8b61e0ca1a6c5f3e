/*
 * Gets OpenID Connect tokens through the Auth0 client and copies them into the shared
 * REV23AppContext singleton and into isolated storage. GetTokensAsync tries three sources in
 * order: an unexpired access token already held by the context, then a refresh-token exchange,
 * then an interactive login in an embedded WebView2 window. A rejected refresh falls back to the
 * login path. SetTokens is the one place that writes both the context and the stored .refresh and
 * .id files, and ClearTokens clears both. The Auth0 client is built on first use, so ClientId and
 * Scope must be set before Client is first read.
 */
using Auth0.OidcClient;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.Results;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Threading.Tasks;
using ZalnoRo.Common.Win.Forms;

namespace ZalnoRo.ExpressApp.Win
{
    public class AuthManager
    {
        /// <summary>
        /// Created once by the Client getter and then reused, so later changes to ClientId or Scope
        /// do not reach it.
        /// </summary>
        Auth0Client authClient;

        public string ClientId { get; set; }
        public string Scope { get; set; }

        /// <summary>
        /// A null clientId falls back to the configured desktop client id. The default scope
        /// includes offline_access, the standard OIDC scope for asking the server to issue a
        /// refresh token.
        /// </summary>
        public AuthManager(string clientId = null, string scope = "openid profile email offline_access")
        {
            ClientId = clientId ?? Constants.AUTH_DESKTOP_CLIENT_ID;
            Scope = scope;
        }

        public Auth0Client Client
        {
            get
            {
                if (authClient is null)
                {
                    var options = new Auth0ClientOptions
                    {
                        Domain = Constants.AUTH_DOMAIN,
                        ClientId = ClientId,
                        Scope = Scope
                    };

                    // Logout returns to the same URI that login redirects to.
                    options.PostLogoutRedirectUri = options.RedirectUri;

                    // The login window is 380 by 590 and gets a folder under the machine-wide
                    // common application data directory.
                    options.Browser = new WebView2Browser("RENSATIX ID", 380, 590, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop"));

                    authClient = new Auth0Client(options);
                }

                return authClient;
            }
        }

        public async Task<AuthTokens> GetTokensAsync(string refreshToken = null, bool silent = false, bool persistTokens = false)
        {
            // A non-empty AccessToken here has not expired, because the context getter returns
            // empty once the expiration passes. The refresh token handed back is the caller's
            // argument, not the stored one.
            if (!string.IsNullOrEmpty(REV23AppContext.Instance.AccessToken))
            {
                return new AuthTokens(REV23AppContext.Instance.AccessToken, REV23AppContext.Instance.AccessTokenExpiration, REV23AppContext.Instance.IdentityToken, refreshToken);
            }

            if (string.IsNullOrEmpty(refreshToken))
            {
                // Silent callers never see a login window; with no refresh token they get null.
                if (silent)
                {
                    return null;
                }

                LoginResult result = await Client.LoginAsync(new { audience = Constants.AUTH_XRMS_AUDIENCE });
                if (result.IsError)
                {
                    // If the user closes the login window, the method returns null without a
                    // message box; every other error is shown before returning null.
                    if (result.Error.CompareTo(BrowserResultType.UserCancel.ToString()) != 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(result.Error, "RENSATIX ID Authentication Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }

                    return null;
                }
                else
                {
                    SetTokens(result.AccessToken, result.AccessTokenExpiration, result.IdentityToken, result.RefreshToken, persistTokens);
                    return new AuthTokens(result.AccessToken, result.AccessTokenExpiration, result.IdentityToken, result.RefreshToken);
                }
            }

            try
            {
                RefreshTokenResult result = await Client.RefreshTokenAsync(refreshToken);
                // A rejected refresh token leads to a call with null, which goes to the login
                // branch, or returns null when silent.
                if (result.IsError) return await GetTokensAsync(null, silent, persistTokens);

                // If the server does not rotate the refresh token, the old one is kept, so the
                // context and storage still hold one.
                SetTokens(result.AccessToken, result.AccessTokenExpiration, result.IdentityToken, result.RefreshToken ?? refreshToken, persistTokens);

                return new AuthTokens(result.AccessToken, result.AccessTokenExpiration, result.IdentityToken, result.RefreshToken ?? refreshToken);
            }
            catch (Exception)
            {
                // Exceptions from the refresh or from the login fallback both become null, so
                // callers cannot tell a network failure from having no session.
                return null;
            }
        }

        private void SetTokens(
            string accessToken,
            DateTimeOffset accessTokenExpiration,
            string identityToken,
            string refreshToken,
            bool persistTokens)
        {
            REV23AppContext.Instance.SetTokens(accessToken, accessTokenExpiration, identityToken, refreshToken);

            // The refresh token is stored whenever it is present, whatever persistTokens says;
            // only the identity token depends on that flag.
            if (!string.IsNullOrEmpty(refreshToken))
            {
                Common.Win.IsolatedStorage.WriteStringToFile(".refresh", refreshToken);
            }

            if (persistTokens && !string.IsNullOrEmpty(identityToken))
            {
                Common.Win.IsolatedStorage.WriteStringToFile(".id", identityToken);
            }
        }

        public void ClearTokens()
        {
            REV23AppContext.Instance.ClearTokens();
            Common.Win.IsolatedStorage.DeleteFile(".id");
            Common.Win.IsolatedStorage.DeleteFile(".refresh");
        }

        /// <summary>
        /// ReadJwtToken decodes the claims without checking the signature. Empty or malformed input
        /// returns null instead of throwing.
        /// </summary>
        public Profile GetProfileFromIdentityToken(string identityToken)
        {
            try
            {
                if (!string.IsNullOrEmpty(identityToken))
                {
                    return Profile.FromJwtSecurityToken(new JwtSecurityTokenHandler().ReadJwtToken(identityToken));
                }
                else { return null; }

            }
            catch
            {
                return null;
            }
        }
    }
}
