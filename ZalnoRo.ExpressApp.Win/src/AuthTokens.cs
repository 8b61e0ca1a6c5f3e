/*
 * Plain holder for one token set returned by AuthManager. RefreshToken may be the previous token
 * when a refresh did not issue a new one.
 */
using System;

namespace ZalnoRo.ExpressApp.Win
{
    public class AuthTokens
    {
        public AuthTokens(string accessToken, DateTimeOffset accessTokenExpiration, string identityToken, string refreshToken)
        {
            AccessToken = accessToken;
            AccessTokenExpiration = accessTokenExpiration;
            IdentityToken = identityToken;
            RefreshToken = refreshToken;
        }

        public string AccessToken { get; set; }
        public DateTimeOffset AccessTokenExpiration { get; set; }
        public string IdentityToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
