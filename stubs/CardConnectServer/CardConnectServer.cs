// Stand-in for the CardConnect web services the payment parts talk to: the Bolt terminal API
// (POST /api/v3/<command>, JSON, session key header "KEY;expires=<date>", error bodies
// {"errorCode","errorMessage"}) and the CardPointe gateway API (/cardconnect/rest/inquire|auth|refund|void).
// It keeps the terminals it is configured with, each with a simulated customer who answers
// prompts plainly, and an in-memory ledger of the transactions it authorised, refunded and voided.
// No card network is reached. Point CardConnectManager.BoltBaseAddress and CardPointeBaseAddress
// (appSettings CardConnectBoltBaseAddress, CardConnectCardPointeBaseAddress) at BaseAddress.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.CardConnect
{
    /// <summary>
    /// A terminal, its session and the customer standing at it.
    /// </summary>
    public class Terminal
    {
        public string Hsn;
        public string SessionKey;
        public DateTimeOffset SessionExpires;
        /// <summary>The text the terminal shows now.</summary>
        public string Display;

        // The customer: agrees to confirmations, picks a tip preset (-1: no tip), keys amounts and holds a card.
        public bool Agrees = true;
        public int TipChoice = 0;
        public string KeyedAmount = "0.00";
        public string CardNumber = "4111111111111111";
        public string CardExpiry = "1230";
        public string CardName = "CARD HOLDER";
    }

    public class Transaction
    {
        public string RetRef, MerchantId, Token, Expiry, Name, AuthCode;
        public decimal Amount, Refunded;
        public bool Voided;
        public DateTime CaptureDate;
    }

    public class CardConnectServer : IDisposable
    {
        const int Undefined = 1, TerminalNotFound = 4, TerminalNotConnected = 6, TerminalInUse = 7;
        const string SessionKeyHeader = "X-CardConnect-SessionKey";

        readonly HttpListener listener = new HttpListener();
        readonly Random random = new Random();
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        long nextRetRef = 100000000001;

        public string MerchantId { get; }
        public Dictionary<string, Terminal> Terminals { get; }
        public Dictionary<string, Transaction> Transactions { get; } = new Dictionary<string, Transaction>();
        public TimeSpan SessionLifetime { get; set; } = TimeSpan.FromMinutes(10);
        public int Port { get; private set; }
        public string BaseAddress => $"http://127.0.0.1:{Port}";

        public CardConnectServer(string merchantId, params string[] hsns)
        {
            MerchantId = merchantId;
            Terminals = hsns.ToDictionary(h => h, h => new Terminal { Hsn = h });
        }

        /// <summary>
        /// Port 0 takes a free port.
        /// </summary>
        public void Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add(BaseAddress + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            listener.Close();
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                try { Handle(context); }
                catch (Exception ex) { Reply(context.Response, 500, new JObject { ["errorCode"] = Undefined, ["errorMessage"] = ex.Message }); }
            }
        }

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);

            // Only the presence of the Authorization header is tested, and any non-empty value
            // passes. The real CardConnect services check the credentials and refuse wrong ones.
            if (string.IsNullOrEmpty(context.Request.Headers["Authorization"]))
            {
                Reply(context.Response, 401, new JObject { ["errorCode"] = Undefined, ["errorMessage"] = "Unauthorized" });
                return;
            }

            lock (this)
            {
                if (path.StartsWith("/api/v"))
                    Bolt(context, path.Substring(path.LastIndexOf('/') + 1), request);
                else if (path.StartsWith("/cardconnect/rest/"))
                    Reply(context.Response, 200, Gateway(path.Substring("/cardconnect/rest/".Length).Split('/'), request));
                else
                    Reply(context.Response, 404, new JObject { ["errorCode"] = Undefined, ["errorMessage"] = "Not found" });
            }
        }

        void Bolt(HttpListenerContext context, string command, JObject request)
        {
            var response = context.Response;

            if (command == "listTerminals")
            {
                Reply(response, 200, new JObject { ["terminals"] = new JArray((string)request["merchantId"] == MerchantId ? Terminals.Keys.ToArray() : new string[0]) });
                return;
            }

            if ((string)request["merchantId"] != MerchantId || !Terminals.TryGetValue((string)request["hsn"] ?? string.Empty, out Terminal terminal))
            {
                Error(response, TerminalNotFound, "Terminal not found");
                return;
            }

            bool connected = terminal.SessionKey != null && terminal.SessionExpires > DateTimeOffset.UtcNow;

            if (command == "connect")
            {
                if (connected && (bool?)request["force"] != true)
                {
                    Error(response, TerminalInUse, "Terminal in use");
                    return;
                }
                terminal.SessionKey = Guid.NewGuid().ToString("N");
                terminal.SessionExpires = DateTimeOffset.UtcNow + SessionLifetime;
                response.AddHeader(SessionKeyHeader, $"{terminal.SessionKey};expires={terminal.SessionExpires:o}");
                Reply(response, 200, null);
                return;
            }

            if (!connected || context.Request.Headers[SessionKeyHeader] != terminal.SessionKey)
            {
                Error(response, TerminalNotConnected, "Terminal not connected");
                return;
            }

            decimal amount = Amount(request["amount"]);

            switch (command)
            {
                case "ping":
                    Reply(response, 200, new JObject { ["connected"] = true });
                    break;
                case "display":
                    terminal.Display = (string)request["text"];
                    Reply(response, 200, null);
                    break;
                // Cancel changes nothing and always succeeds, because every prompt in this stub is
                // answered at once and nothing is ever in progress. On a real terminal, cancel
                // ends the operation that is waiting for the customer.
                case "cancel":
                    Reply(response, 200, null);
                    break;
                case "disconnect":
                    terminal.SessionKey = null;
                    Reply(response, 200, null);
                    break;
                case "readConfirmation":
                    terminal.Display = (string)request["prompt"];
                    Reply(response, 200, new JObject { ["confirmed"] = terminal.Agrees });
                    break;
                case "tip":
                    terminal.Display = (string)request["prompt"];
                    int[] presets = request["tipPercentPresets"]?.ToObject<int[]>() ?? new int[0];
                    decimal tip = terminal.TipChoice >= 0 && terminal.TipChoice < presets.Length ? Math.Round(amount * presets[terminal.TipChoice] / 100m, 2) : 0m;
                    Reply(response, 200, new JObject { ["tip"] = Money(tip) });
                    break;
                case "readInput":
                    terminal.Display = (string)request["prompt"];
                    Reply(response, 200, new JObject { ["input"] = terminal.KeyedAmount });
                    break;
                case "readCard":
                case "readManual":
                    var read = new JObject { ["token"] = Tokenize(terminal.CardNumber), ["expiry"] = terminal.CardExpiry };
                    if (command == "readCard")
                        read["name"] = terminal.CardName;
                    Reply(response, 200, read);
                    break;
                case "authCard":
                case "authManual":
                    var auth = Authorize(MerchantId, Tokenize(terminal.CardNumber), terminal.CardExpiry, command == "authCard" ? terminal.CardName : null, amount);
                    if (command == "authManual")
                        auth.Remove("name");
                    Reply(response, 200, auth);
                    break;
                default:
                    Error(response, Undefined, "Unknown command " + command);
                    break;
            }
        }

        /// <summary>
        /// A gateway answer is always 200; respstat tells approved (A) from declined (C).
        /// </summary>
        JObject Gateway(string[] segments, JObject request)
        {
            string command = segments[0];
            if (command == "inquire" && segments.Length == 3)
            {
                request["retref"] = segments[1];
                request["merchid"] = segments[2];
            }

            string merchantId = (string)request["merchid"];
            decimal amount = Amount(request["amount"]);

            if (command == "auth")
            {
                string token = (string)request["account"];
                if (merchantId != MerchantId || token == null || !token.StartsWith("9") || amount == 0)
                    return Declined("Invalid request", "FNOR");
                return Authorize(merchantId, token, (string)request["expiry"], null, amount);
            }

            if (!Transactions.TryGetValue((string)request["retref"] ?? string.Empty, out Transaction original) || original.MerchantId != merchantId)
                return Declined("Txn not found", "PPS");

            switch (command)
            {
                case "inquire":
                    var inquire = Describe(original, original.Amount);
                    inquire["capturedate"] = original.CaptureDate.ToString("yyyyMMddHHmmss");
                    return inquire;
                case "refund":
                    if (original.Voided || amount <= 0 || amount > original.Amount - original.Refunded)
                        return Declined("Refund amount exceeds what is left", "PPS");
                    original.Refunded += amount;
                    var refund = NewTransaction(merchantId, original.Token, original.Expiry, original.Name, -amount);
                    return Describe(refund, amount);
                case "void":
                    if (original.Voided || original.Refunded > 0 || amount > original.Amount)
                        return Declined("Txn cannot be voided", "PPS");
                    original.Voided = true;
                    var voided = Describe(original, amount);
                    voided["authcode"] = "REVERS";
                    voided["currency"] = "USD";
                    return voided;
                default:
                    return Declined("Unknown command " + command, "PPS");
            }
        }

        JObject Authorize(string merchantId, string token, string expiry, string name, decimal amount)
        {
            if (amount == 0)
                return Declined("Invalid amount", "FNOR");
            return Describe(NewTransaction(merchantId, token, expiry, name, amount), amount);
        }

        Transaction NewTransaction(string merchantId, string token, string expiry, string name, decimal amount)
        {
            var transaction = new Transaction
            {
                RetRef = (nextRetRef++).ToString(),
                MerchantId = merchantId,
                Token = token,
                Expiry = expiry,
                Name = name,
                Amount = amount,
                AuthCode = random.Next(100000, 999999).ToString(),
                CaptureDate = DateTime.Now
            };
            Transactions[transaction.RetRef] = transaction;
            return transaction;
        }

        static JObject Describe(Transaction transaction, decimal amount)
        {
            return new JObject
            {
                ["merchid"] = transaction.MerchantId,
                ["retref"] = transaction.RetRef,
                ["amount"] = Money(amount),
                ["token"] = transaction.Token,
                ["expiry"] = transaction.Expiry,
                ["name"] = transaction.Name,
                ["authcode"] = transaction.AuthCode,
                ["batchid"] = "1",
                ["respstat"] = "A",
                ["respcode"] = "00",
                ["respproc"] = "FNOR",
                ["resptext"] = "Approval"
            };
        }

        static JObject Declined(string text, string processor)
        {
            return new JObject { ["respstat"] = "C", ["respcode"] = "NU", ["respproc"] = processor, ["resptext"] = text };
        }

        /// <summary>
        /// One token a card: 9, the card's first two digits, random digits, the card's last four.
        /// </summary>
        string Tokenize(string cardNumber)
        {
            if (!tokens.TryGetValue(cardNumber, out string token))
            {
                var middle = new StringBuilder();
                for (int i = 0; i < cardNumber.Length - 7; i++)
                    middle.Append(random.Next(10));
                tokens[cardNumber] = token = "9" + cardNumber.Substring(0, 2) + middle + cardNumber.Substring(cardNumber.Length - 4);
            }
            return token;
        }

        static decimal Amount(JToken token)
        {
            string text = (string)token;
            return string.IsNullOrEmpty(text) ? 0m : decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        static string Money(decimal amount)
        {
            return amount.ToString("0.00", CultureInfo.InvariantCulture);
        }

        static void Error(HttpListenerResponse response, int code, string message)
        {
            Reply(response, 400, new JObject { ["errorCode"] = code, ["errorMessage"] = message });
        }

        static void Reply(HttpListenerResponse response, int status, JObject body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body?.ToString(Formatting.None) ?? string.Empty);
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
