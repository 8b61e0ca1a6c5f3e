using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RENSATIX.CardConnect.Bolt;

namespace RENSATIX.CardConnect.CardPointe
{
    /// <summary>
    /// Client of the CardPointe gateway web API (inquire, auth, refund, void), on the test or the
    /// production site as <see cref="CardConnectManager.UseTest"/> says; the host can be replaced with
    /// <see cref="CardConnectManager.CardPointeBaseAddress"/>.
    /// </summary>
    public class CardPointeClient
    {
        private readonly HttpClient _client = new HttpClient();

        public CardPointeClient()
        {
            string sitename = CardConnectManager.UseTest ? Constants.CARDPOINTE_SITENAME_TEST : Constants.CARDPOINTE_SITENAME_PROD;
            string host = CardConnectManager.CardPointeBaseAddress?.TrimEnd('/') ?? $"https://{sitename}.cardconnect.com";

            _client.BaseAddress = new Uri($"{host}/cardconnect/rest/");
            _client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", CardConnectManager.UseTest ? Constants.CARDPOINTE_AUTHORIZATION_TEST : Constants.CARDPOINTE_AUTHORIZATION_PROD);
            _client.Timeout = new TimeSpan(0, 5, 0);
        }

        /// <summary>
        /// Sends the request with the method and to the endpoint of its <see cref="CardConnectRequestEndpointAttribute"/>,
        /// as JSON unless it is a GET. A response that is not 2xx comes back with Success false and its
        /// body in Content; a transport or JSON failure throws <see cref="CardPointeException"/>.
        /// </summary>
        public async Task<TResponse> SendRequest<TRequest, TResponse>(TRequest request)
            where TRequest : class
            where TResponse : BaseCardPointeResponse, new()
        {
            var attribute = (CardConnectRequestEndpointAttribute)typeof(TRequest).GetCustomAttributes(typeof(CardConnectRequestEndpointAttribute), false).FirstOrDefault();
            if (string.IsNullOrEmpty(attribute?.Endpoint))
                throw new InvalidOperationException($"{typeof(TRequest).Name} is not decorated with {nameof(CardConnectRequestEndpointAttribute)}");

            JObject body = JObject.FromObject(request);
            string resource = Regex.Replace(attribute.Endpoint, @"\{(\w+)\}", m => Uri.EscapeDataString((string)body[m.Groups[1].Value] ?? string.Empty));

            try
            {
                var requestMessage = new HttpRequestMessage(new HttpMethod(attribute.Method.ToUpperInvariant()), new Uri(_client.BaseAddress, resource));
                if (requestMessage.Method != HttpMethod.Get)
                    requestMessage.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");

                HttpResponseMessage result = await _client.SendAsync(requestMessage);
                string content = await result.Content.ReadAsStringAsync();

                TResponse response = (result.IsSuccessStatusCode ? JsonConvert.DeserializeObject<TResponse>(content) : null) ?? new TResponse();
                response.Content = content;
                response.Success = result.IsSuccessStatusCode;
                response.StatusCode = result.StatusCode;
                return response;
            }
            catch (Exception ex)
            {
                throw new CardPointeException(ex.Message, ex);
            }
        }
    }
}
