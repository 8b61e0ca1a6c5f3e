/*
 * Transport outcome shared by gateway replies; JsonIgnore keeps these three out of JSON, so they
 * are set apart from parsing the body.
 */
using System.Net;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.CardPointe
{
    public class BaseCardPointeResponse
    {
        [JsonIgnore]
        public bool Success { get; set; }

        [JsonIgnore]
        public string Content { get; set; }

        [JsonIgnore]
        public HttpStatusCode StatusCode { get; set; }
    }
}
