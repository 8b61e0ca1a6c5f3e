// Stand-in for the sign-in client Auth0.OidcClient (Auth0Client, Auth0ClientOptions; not served
// by any registry). There is no sign-in service here: LoginAsync opens no browser and signs
// nobody in, it returns an error result; LogoutAsync has no session to end.
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

namespace Auth0.OidcClient
{
    public class Auth0ClientOptions
    {
        public string Domain { get; set; }
        public string ClientId { get; set; }
        public string Scope { get; set; }
        public string RedirectUri { get; set; } = "https://127.0.0.1/callback";
        public string PostLogoutRedirectUri { get; set; }
        public IBrowser Browser { get; set; }
    }

    public partial class Auth0Client
    {
        public const string NoSignInMessage = "Signing in is not available: this installation has no sign-in service.";

        public Auth0Client(Auth0ClientOptions options)
        {
            Options = options;
        }

        public Auth0ClientOptions Options { get; private set; }

        public Task<LoginResult> LoginAsync(object extraParameters = null, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new LoginResult(NoSignInMessage));
        }

        public Task<BrowserResultType> LogoutAsync(bool federated = false, object extraParameters = null, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(BrowserResultType.Success);
        }
    }
}
