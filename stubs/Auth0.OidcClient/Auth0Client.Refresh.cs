// Stand-in for the sign-in client Auth0.OidcClient: refreshing tokens. No sign-in service
// issued any refresh token, so every refresh ends in an error result.
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient.Results;

namespace Auth0.OidcClient
{
    public partial class Auth0Client
    {
        public Task<RefreshTokenResult> RefreshTokenAsync(string refreshToken, object extraParameters = null, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new RefreshTokenResult { Error = NoSignInMessage });
        }
    }
}
