using System;

namespace RENSATIX.CardConnect
{
    /// <summary>
    /// The resource a request is sent to, relative to the API's base address, and its HTTP method.
    /// A {name} in the endpoint is filled from the request's JSON property of that name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CardConnectRequestEndpointAttribute : Attribute
    {
        public CardConnectRequestEndpointAttribute(string endpoint, string method)
        {
            Endpoint = endpoint;
            Method = method;
        }

        public string Endpoint { get; }
        public string Method { get; }
    }
}
