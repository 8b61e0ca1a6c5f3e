/*
 * Sends each request as a JSON POST to the endpoint named by the request type's
 * CardConnectRequestEndpoint attribute, over one HttpClient whose address, API key and timeout are
 * fixed at construction. The session key travels in a custom header in both directions. Successful
 * replies are deserialized and stamped with status and session details. Failed replies become an
 * error response and raise Canceled or Error, and any thrown failure raises Exception and is
 * rethrown as BoltException.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
	public class BoltClient
	{
		private readonly string _baseAddress;
		const string SESSION_KEY_HEADER = "X-CardConnect-SessionKey";

		public event EventHandler Canceled;
		protected void OnCanceled()
		{
			Canceled?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler<BoltClientErrorEventArgs> Error;
		protected void OnError(BoltClientErrorEventArgs e)
		{
			Error?.Invoke(this, e);
		}

		/// <summary>
		/// This is a plain EventHandler, so subscribers must cast the EventArgs to
		/// BoltClientExceptionEventArgs.
		/// </summary>
		public event EventHandler Exception;
		protected void OnException(BoltClientExceptionEventArgs e)
		{
			Exception?.Invoke(this, e);
		}

		private readonly HttpClient _client = new HttpClient();

		/// <summary>
		/// Create a new instance of this <see cref="BoltClient"/> configured to connect to
		/// either the Test or Production API (as specified by <see cref="CardConnectManager.UseTest"/>).
		/// You can override these based on the <see cref="CardConnectManager.OverrideBolt"/> object, and the
		/// host with <see cref="CardConnectManager.BoltBaseAddress"/>.
		/// </summary>
		public BoltClient()
		{
			var (Sitename, Port, Version, ApiKey) = GetConnection();

            _baseAddress = $@"{CardConnectManager.BoltBaseAddress?.TrimEnd('/') ?? $@"https://{Sitename}.cardpointe.com:{Port}"}/api/v{Version}/";
            _client.BaseAddress = new Uri(_baseAddress);
            _client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", ApiKey);
            // Five minutes, well above HttpClient's 100-second default.
            _client.Timeout = new TimeSpan(0, 5, 0);
		}

		/// <summary>
		/// Returns the appropriate configuration to be used for the initialization of this class.
		/// </summary>
		private (string Sitename, int Port, int Version, string ApiKey) GetConnection()
		{
			string sitename = Constants.BOLT_SITENAME_PROD;
			int port = Constants.BOLT_PORT_PROD;
			string apiKey = Constants.BOLT_API_KEY_PROD;
			int version = Constants.BOLT_API_VERSION;

			// UseTest takes priority: when it is set, the override values are ignored and the
			// production API version is kept.
			if (CardConnectManager.UseTest)
			{
				sitename = Constants.BOLT_SITENAME_TEST;
				port = Constants.BOLT_PORT_TEST;
				apiKey = Constants.BOLT_API_KEY_TEST;
			}
			else
			{
				if (CardConnectManager.OverrideBolt)
				{
					sitename = CardConnectManager.BoltSitename;
					port = CardConnectManager.BoltPort;
					apiKey = CardConnectManager.BoltAPIKey;
					version = CardConnectManager.BoltVersion;
				}
			}

			return (sitename, port, version, apiKey);
		}

		/// <summary>
        /// Send a <typeparamref name="TBoltRequest"/> and get a <typeparamref name="TBoltResponse"/> back.
		/// The request must be annotated with the <see cref="CardConnectRequestEndpointAttribute"/>.
		/// </summary>
        public async Task<TBoltResponse> SendRequest<TBoltRequest, TBoltResponse> (TBoltRequest request)
            where TBoltRequest : BaseBoltRequest
            where TBoltResponse : BaseBoltResponse
        {
			// SessionKey is JsonIgnore, so it stays out of the body and goes only in the header
			// below.
			string json = JsonConvert.SerializeObject(request);

            // Only the endpoint is read from the attribute; the method is always POST.
            CardConnectRequestEndpointAttribute attribute = (CardConnectRequestEndpointAttribute)typeof(TBoltRequest).GetCustomAttributes(typeof(CardConnectRequestEndpointAttribute), false).FirstOrDefault();
			if (attribute == null)
				throw new InvalidOperationException($"{typeof(TBoltRequest).Name} is not decorated with {nameof(CardConnectRequestEndpointAttribute)}");

			if (string.IsNullOrEmpty(attribute.Endpoint))
				throw new InvalidOperationException($"No endpoint specified in {nameof(CardConnectRequestEndpointAttribute)}");

            string resource = attribute.Endpoint;

			try
            {
                HttpRequestMessage requestMessage = new HttpRequestMessage
                {
                    RequestUri = new Uri(_client.BaseAddress, resource),
                    Method = HttpMethod.Post,
                    Content = new StringContent(json, Encoding.UTF8, "application/json")
                };
                if (!string.IsNullOrEmpty(request.SessionKey))
                    requestMessage.Headers.Add(SESSION_KEY_HEADER, request.SessionKey);

                HttpResponseMessage result = await _client.SendAsync(requestMessage);
				if (result.IsSuccessStatusCode)
				{
					string content = await result.Content.ReadAsStringAsync();

					TBoltResponse response = JsonConvert.DeserializeObject<TBoltResponse>(content);
					// A body of "null" or an empty string deserializes to null, so a blank
					// response object is created through the parameterless constructor.
					if (response == null)
						response = (TBoltResponse)Activator.CreateInstance(typeof(TBoltResponse), null);

					response.Content = content;
					response.Success = true;
					response.StatusCode = (BoltStatusCode)result.StatusCode;

                    if (result.Headers.TryGetValues(SESSION_KEY_HEADER, out var values))
                    {
                        string headerValue = values.First();
                        // The key is the text before the first ';'. The expiration is the part
                        // starting with "expires=", parsed after its '='. If no part has that
                        // prefix, First throws and the outer catch reports it as BoltException.
                        string sessionKey = headerValue.Split(';').First();
                        string expiration = headerValue.Split(';').First(s => s.StartsWith("expires="));
                        DateTimeOffset sessionExpiration = DateTimeOffset.Parse(expiration.Substring(expiration.IndexOf('=') + 1));

                        response.SessionKey = sessionKey;
                        response.SessionExpiration = sessionExpiration;
                    }

					return response;
				}
				else
				{
					TBoltResponse errorResponse = (TBoltResponse)Activator.CreateInstance(typeof(TBoltResponse), null);
					errorResponse.Success = false;
					errorResponse.StatusCode = (BoltStatusCode)result.StatusCode;

					var errorContent = await result.Content.ReadAsStringAsync();
					try
					{
						errorResponse.Error = JsonConvert.DeserializeObject<BoltError>(errorContent);
						if (errorResponse.Error != null)
						{
							// A canceled command raises only Canceled. Any other error code raises
							// Error with the parsed error, and an empty body raises neither.
							if (errorResponse.Error.ErrorCode == BoltErrorCode.CommandCanceled)
							{
								OnCanceled();
							}
							else
							{
								OnError(new BoltClientErrorEventArgs(errorResponse.Error));
							}
						}
					}
					catch (Exception ex)
					{
						OnException(new BoltClientExceptionEventArgs { Exception = ex });
						// This BoltException is also caught by the outer handler, so Exception
						// fires twice and the caller receives a BoltException wrapping this one.
						throw new BoltException(ex.Message, ex);
					}

					return errorResponse;
				}
			}
			catch (Exception ex)
			{
				// Covers transport failures, timeouts, bad header dates and deserialization
				// errors, keeping the original as the inner exception.
				OnException(new BoltClientExceptionEventArgs { Exception = ex });
				throw new BoltException(ex.Message, ex);
			}
		}
	}
}
