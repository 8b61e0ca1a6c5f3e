/*
 * Transport-level result fields that BoltClient fills in after each call. All are JsonIgnore, so a
 * server body cannot set them.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BaseBoltResponse
    {
        [JsonIgnore]
        public bool Success { get; set; }

        [JsonIgnore]
        public string Content { get; set; }

        [JsonIgnore]
        public string SessionKey { get; set; }

        /// <summary>
        /// Null unless the reply carried the session key header.
        /// </summary>
        [JsonIgnore]
        public DateTimeOffset? SessionExpiration { get; set; }

        [JsonIgnore]
        public BoltError Error { get; set; }

        [JsonIgnore]
        public BoltStatusCode StatusCode { get; set; }
    }
}
