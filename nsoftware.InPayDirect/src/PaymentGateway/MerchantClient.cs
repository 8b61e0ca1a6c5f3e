/*
 * Carries out a client's merchant setup against a remote XML service. RegisterMerchant obtains a
 * device ID and primary and secondary URLs, ActivateMerchant confirms the device ID,
 * DiscoverServices lists service URLs, and PingService refreshes the device ID, client reference,
 * service ID and transaction time. Each call builds a small XML request that names the ServiceID,
 * sends it, then parses the reply text from hh() and checks it with ValidateResponse. Results stay
 * in this object's buffers and list, so later calls and getters see the latest reply. Notices go
 * to the owning IDirectComponent when there is one.
 */
using PaymentGateway;
using System.Runtime.InteropServices;
namespace PaymentGateway
{
    internal sealed class MerchantClient : IMerchantSettings
    {
        private int numRetries;
        private int retryInterval;
        /// <summary>
        /// Null unless the owner is an IDirectComponent. Every notification method checks it, so
        /// without such an owner they do nothing.
        /// </summary>
        private IDirectComponent eventSink = null;
        private TextBuffer primaryUrl = new TextBuffer();
        private TextBuffer secondaryUrl = new TextBuffer();
        private TextBuffer serviceId = new TextBuffer();
        private TextBuffer transactionTime = new TextBuffer();
        private FieldList serviceUrls = new FieldList();
        /// <summary>
        /// Public, and written both by ValidateClientRef and by ParsePingResponse from the
        /// ClientRef element of a ping reply.
        /// </summary>
        public TextBuffer clientRef = new TextBuffer();

        public MerchantClient(object owner, object context) : base(owner, context)
        {
            if (owner is IDirectComponent)
                eventSink = (IDirectComponent)owner;
            // Applies the defaults set in ResetState. An EngineException from the reset is
            // swallowed, so construction still completes.
            try { ResetState(); }
            catch (EngineException _) { }
        }
        public override void LogMessage(string message)
        {
            if (eventSink != null)
                eventSink.FireStatus(message);
        }
        public override void OnError(int code, string description)
        {
            if (eventSink != null)
                eventSink.FireError(code, description);
        }
        public override void OnConnected(int code, string description)
        {
            if (eventSink != null)
                eventSink.FireConnected(code, description);
        }
        public override void OnDisconnected(int code, string description)
        {
            if (eventSink != null)
                eventSink.FireDisconnected(code, description);
        }
        public string GetPrimaryUrl()
        {
            return primaryUrl.S();
        }
        public string GetSecondaryUrl()
        {
            return secondaryUrl.S();
        }
        public int GetTransactionTime()
        {
            return transactionTime.h();
        }
        public string[] GetServiceUrls()
        {
            return serviceUrls.h();
        }
        public override string GetClientRef()
        {
            return clientRef.S();
        }
        public int ValidateClientRef(string value)
        {
            return FieldWriter.W(clientRef, value, 14);
        }
        public int RegisterMerchant()
        {
            this.ValidateRequiredFields();
            this.LogMessage("Registering Merchant");
            TextBuffer request = new TextBuffer();
            // The request is built once, and the same buffer is resent on every attempt.
            this.BuildRequest(request, "Registration", "'http://www.datawire.net/xmldtd/srs.dtd'");
            int status = 0;
            int attempt = 0;
            // Makes at most numRetries attempts (20 after ResetState). Only a Retry status repeats
            // the loop; any other status ends it.
            while (attempt < this.numRetries)
            {
                this.LogMessage("Sending Registration Request");
                TextBuffer message;
                bool quiet = !base.IsDebugTrace();
                if (!quiet)
                    this.LogMessage(request.S());
                this.SendBuffer(request);
                ((IProxyHost)this).a(this.GetUrl());
                this.LogMessage("Response received from server.");
                quiet = !base.IsDebugTrace();
                if (!quiet)
                    this.LogMessage(this.hh());
                // ParseStatusCode maps the reply to 0 for OK, 1 for Retry, 2 for unreadable or
                // unknown, and 3 for an XML error.
                status = this.ParseStatusCode();
                message = new TextBuffer();
                switch (status)
                {
                    case 1:
                        message.g("Retry response received. ");
                        message.f("Retries left: ");
                        // numRetries - attempt - 1 counts the attempts still allowed: with 20
                        // retries and attempt 0 it is 19.
                        message.y(this.numRetries - attempt - 1);
                        break;
                    case 0:
                        message.g("Okay response received after ");
                        message.y(attempt);
                        message.f(" retries.");
                        break;
                    case 2:
                        message.g("Error parsing response.");
                        break;
                    case 3:
                        message.g("Server returned XML Error response.");
                        break;
                }
                this.LogMessage(message.S());
                if (status != 1)
                    break;
                this.LogMessage("Sleeping 2 seconds");
                // Passes retryInterval converted to milliseconds, so the default of 2 gives 2000.
                this.VR(this.retryInterval * 1000);
                attempt++;
            }
            // Status 1 here means every attempt got Retry. Statuses 2 and 3 do not throw here;
            // they go on to ParseRegistrationResponse, whose ValidateResponse call checks the
            // reply.
            if (status == 1)
                throw new EngineException(530, "Unable to register merchant - out of retries.");
            this.ParseRegistrationResponse(this.hh());
            return 0;
        }
        public int ActivateMerchant()
        {
            this.LogMessage("Activating Merchant.");
            // When DeviceId.v() gives 0, the call throws 593 before any request is sent.
            // Registration and ping parsing are what fill DeviceId.
            if (DeviceId.v() == 0)
                throw new EngineException(593, "You must specify the DatawireId (DID) before calling the Activate method.");
            this.SendRequest("Activation", this.GetUrl(), "'http://www.datawire.net/xmldtd/srs.dtd'");
            XmlDocumentReader document = new XmlDocumentReader((object)null, new object());
            document.p(true);
            this.LogMessage("Parsing Activation response.");
            document.g(this.hh());
            this.ValidateResponse(document);
            return 0;
        }
        public int DiscoverServices(string url)
        {
            this.LogMessage("Beginning Service Discovery.");
            // The previous URL list is cleared first, so if a later step fails the list is left
            // empty rather than stale.
            this.serviceUrls.c();
            this.N();
            this.rv("");
            this.LogMessage("Checking url.");
            TextBuffer target = new TextBuffer();
            TextBuffer serviceIdText;
            XmlDocumentReader document;
            int count, index;
            target.g(url);
            serviceIdText = new TextBuffer();
            serviceIdText.g(this.GetServiceId());
            // When the url test against the ServiceId fails, a '/' is added if the '/' test also
            // fails, and then the ServiceId is appended.
            bool check = target.q(serviceIdText.S());
            if (!check)
            {
                check = target.q("/");
                if (!check)
                    target.D('/');
                target.f(this.GetServiceId());
                this.LogMessage("Appended ServiceId to url.");
            }
            TextBuffer message;
            message = new TextBuffer();
            message.g("Getting ");
            message.f(target.S());
            this.LogMessage(message.S());
            ((IProxyHost)this).X(target.S());
            this.LogMessage("Response received from server.");
            check = !base.IsDebugTrace();
            if (!check)
                this.LogMessage(this.hh());
            this.LogMessage("Parsing Service Discovery Response.");
            document = new XmlDocumentReader((object)null, new object());
            document.p(true);
            try
            {
                document.g(this.hh());
            }
            catch (EngineException _)
            {
                // Any parse failure is reported as code 519 instead of the reader's own error.
                throw new EngineException(519, "Service Discovery Response is invalid.");
            }
            this.ValidateResponse(document);
            document.bN("/Response/ServiceDiscoveryResponse");
            count = document.kk();
            // Reads the URL under each child at indices 0 through count-1 and appends them in
            // document order.
            for (index = 0; index < count; index++)
                this.serviceUrls.l(ResponseXmlReader.v(document, "/Response/ServiceDiscoveryResponse/[%i]/URL", index));
            return 0;
        }

        public int PingService(string url)
        {
            TextBuffer message = new TextBuffer();
            message.g("Pinging ");
            message.f(url);
            this.LogMessage(message.S());
            // These are cleared before the request, so a failed ping leaves them empty instead of
            // holding the last ping's values.
            this.serviceId.q();
            this.transactionTime.q();
            this.SendRequest("Ping", url, "'http://www.datawire.net/xmldtd/dwxmlapi3.dtd'");
            this.ParsePingResponse(this.hh());
            return 0;
        }
        public override int ResetState()
        {
            // The base reset runs first, so the defaults set after it are the ones left in place.
            base.ResetState();
            this.numRetries = 20;
            this.retryInterval = 2;
            this.primaryUrl.q();
            this.secondaryUrl.q();
            this.serviceId.q();
            this.transactionTime.q();
            this.serviceUrls.c();
            this.SetUrl("https://support.datawire.net/production_expresso/SRS.do");
            return 0;
        }
        public int SendRequest(string requestType, string url, string dtd)
        {
            // Validation, building and sending happen in that order. The reply is left for the
            // caller; ActivateMerchant and PingService parse it from hh().
            this.ValidateRequiredFields();
            TextBuffer request;
            request = new TextBuffer();
            this.BuildRequest(request, requestType, dtd);
            this.SendBuffer(request);
            this.LogMessage("Sending Request");
            bool quiet = !base.IsDebugTrace();
            if (!quiet)
                this.LogMessage(request.S());
            ((IProxyHost)this).a(url);
            this.LogMessage("Response received from server.");
            quiet = !base.IsDebugTrace();
            if (!quiet)
                this.LogMessage(this.hh());
            return 0;
        }
        private int BuildRequest(TextBuffer request, string requestType, string dtd)
        {
            FieldWriter.O(true);
            TextBuffer message;
            message = new TextBuffer();
            message.g("Building ");
            message.f(requestType);
            message.f(" packet.");
            this.LogMessage(message.S());
            this.BuildXmlHeader(request, dtd);
            // For requestType "Ping", this writes "<Ping>\n" after the header, then the ServiceID
            // element, then "</Ping>\n</Request>".
            request.D('<');
            request.f(requestType);
            request.f(">\n");
            FieldWriter.p(request, "ServiceID", this.GetServiceId());
            request.f("</");
            request.f(requestType);
            request.f(">\n</Request>");
            return 0;
        }
        private int ParseStatusCode()
        {
            this.LogMessage("Parsing Status Code");
            try
            {
                XmlDocumentReader document;
                document = new XmlDocumentReader((object)null, new object());
                document.p(true);
                document.g(this.hh());
                document.bN("/Response/Status");
                this.ReturnStatus.g(document.Q(0));
            }
            catch (System.Exception _)
            {
                // Any exception while parsing the reply or locating Status counts as unreadable,
                // code 2.
                return 2;
            }
            // The status text is checked in the order Retry, OK, XMLError. Any other status text
            // also gives 2.
            bool notMatched = !this.ReturnStatus.l("Retry");
            if (!notMatched)
                return 1;
            notMatched = !this.ReturnStatus.l("OK");
            if (!notMatched)
                return 0;
            notMatched = !this.ReturnStatus.l("XMLError");
            if (!notMatched)
                return 3;
            return 2;
        }
        private int ParsePingResponse(string response)
        {
            this.LogMessage("Parsing Ping Response.");
            XmlDocumentReader document = new XmlDocumentReader((object)null, new object());
            document.p(true);
            document.g(response);
            this.ValidateResponse(document);
            this.DeviceId.g(ResponseXmlReader.B(document, "/Response/RespClientID/DID"));
            this.clientRef.g(ResponseXmlReader.B(document, "/Response/RespClientID/ClientRef"));
            this.serviceId.g(ResponseXmlReader.B(document, "/Response/PingResponse/ServiceCost/ServiceId"));
            this.transactionTime.g(ResponseXmlReader.B(document, "/Response/PingResponse/ServiceCost/TransactionTimeMs"));
            return 0;
        }
        private int ParseRegistrationResponse(string response)
        {
            this.LogMessage("Parsing Registration Response.");
            XmlDocumentReader document = new XmlDocumentReader((object)null, new object());
            document.p(true);
            document.g(response);
            this.ValidateResponse(document);
            // Cleared before reading, so only values found in this reply remain.
            this.DeviceId.q();
            this.primaryUrl.q();
            this.secondaryUrl.q();
            document.bN("/Response/RegistrationResponse");
            int count = document.kk();
            FieldList urls;
            int index;
            urls = new FieldList();
            // Visits children 1 through count and keeps, in order, the text of each child named
            // URL.
            for (index = 1; index <= count; index++)
            {
                document.bN("/Response/RegistrationResponse/[" + index + "]");
                bool notUrl = !(this.CompareText(document.kN(), "URL") == 0);
                if (!notUrl)
                {
                    urls.l(document.kw());
                }
            }
            // The first collected URL becomes the primary and the second becomes the secondary.
            this.primaryUrl.g(urls.k(0));
            this.secondaryUrl.g(urls.k(1));
            this.DeviceId.g(ResponseXmlReader.B(document, "/Response/RegistrationResponse/DID"));
            return 0;
        }
        protected internal override string ReadSetting(FieldReader reader)
        {
            TextBuffer value;
            bool other = !reader.c("NumRetries");
            if (!other)
            {
                other = !reader.y();
                if (!other)
                    return "" + this.numRetries;
                // The value is stored as given, and RegisterMerchant uses it as its attempt limit
                // on its next call.
                this.numRetries = reader.Q();
                return "";
            }
            else
            {
                other = !reader.c("RetryInterval");
                if (!other)
                {
                    other = !reader.y();
                    if (!other)
                        return "" + this.retryInterval;
                    this.retryInterval = reader.Q();
                    return "";
                }
                else
                {
                    other = !reader.c("GroupId");
                    if (!other)
                    {
                        other = !reader.y();
                        if (!other)
                            return "" + this.GetGroupId();
                        this.D(reader.c());
                        return "";
                    }
                    else
                    {
                        other = !reader.c("RawRequest");
                        if (!other)
                        {
                            // RawRequest can only be read. A write falls through to the
                            // RawResponse test, which fails for this name, and then reaches the
                            // base class.
                            other = !reader.y();
                            if (!other)
                            {
                                value = new TextBuffer();
                                value.a(this.ago);
                                value.f(this.LE());
                                return value.S();
                            }
                        }
                        other = !reader.c("RawResponse");
                        if (!other)
                        {
                            other = !reader.y();
                            if (!other)
                            {
                                value = new TextBuffer();
                                // Joins three parts with IEngineAccess.C between them; the middle
                                // part is GetResponseHeaders.
                                value.g(this.LC());
                                value.t(IEngineAccess.C);
                                value.f(this.GetResponseHeaders());
                                value.t(IEngineAccess.C);
                                value.t(this.Lt());
                                return value.S();
                            }
                        }
                        // Any other name, and any write of RawRequest or RawResponse, goes to the
                        // base class.
                        return base.ReadSetting(reader);
                    }
                }
            }
        }
    }
}
