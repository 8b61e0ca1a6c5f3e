using System;
using System.Linq;
using System.Threading.Tasks;
using RENSATIX.CardConnect;
using RENSATIX.CardConnect.Activities;
using RENSATIX.CardConnect.Bolt;
using RENSATIX.CardConnect.CardPointe;
using Stubs.CardConnect;
using Xunit;

namespace ZalnoRo.Tests.CardConnect
{
    /// <summary>
    /// The terminal and gateway jobs through 009 and 012 against the stand-in server on 127.0.0.1.
    /// One class, so the static CardConnectManager addresses are never shared between tests running at once.
    /// </summary>
    public class CardConnectTests : IDisposable
    {
        const string Merchant = "800000000001";
        const string Clover = "C032UQ00000001";
        const string PinPad = "17101PP00000001";

        readonly CardConnectServer server = new CardConnectServer(Merchant, Clover, PinPad);

        public CardConnectTests()
        {
            server.Start();
            CardConnectManager.BoltBaseAddress = server.BaseAddress;
            CardConnectManager.CardPointeBaseAddress = server.BaseAddress;
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// The Welcome text given here is what the display shows once an activity finishes, as the
        /// checks on Display confirm.
        /// </summary>
        static BoltTerminal Terminal(string hsn, ReadCardMethod method = ReadCardMethod.EmvSwipe)
        {
            return new BoltTerminal(Merchant, hsn, true, "Welcome", method);
        }

        [Fact]
        public async Task ListTerminals_ReturnsTheMerchantsTerminals()
        {
            var list = await new BoltClient().SendRequest<BoltListTerminalsRequest, BoltListTerminalsResponse>(BoltListTerminalsRequest.Create(Merchant));

            Assert.True(list.Success);
            Assert.Equal(new[] { Clover, PinPad }, list.Terminals);
        }

        [Fact]
        public async Task ConnectPingDisplayDisconnect_UsesTheSessionKeyUntilDisconnected()
        {
            var client = new BoltClient();
            var connect = await client.SendRequest<BoltConnectRequest, BoltConnectResponse>(BoltConnectRequest.Create(Merchant, PinPad, null, false));
            Assert.True(connect.Success);
            // The connect response returns the session key the server issued, and every later
            // request here passes it back.
            Assert.Equal(server.Terminals[PinPad].SessionKey, connect.SessionKey);
            Assert.True(connect.SessionExpiration > DateTimeOffset.UtcNow);

            var ping = await client.SendRequest<BoltPingRequest, BoltPingResponse>(BoltPingRequest.Create(Merchant, PinPad, connect.SessionKey));
            Assert.True(ping.Connected);

            // The verbatim string sends a backslash followed by n. It must reach the terminal's
            // display as a real line break.
            await client.SendRequest<BoltDisplayRequest, BoltDisplayResponse>(BoltDisplayRequest.Create(Merchant, PinPad, connect.SessionKey, @"Line 1\nLine 2"));
            Assert.Equal("Line 1\nLine 2", server.Terminals[PinPad].Display);

            var disconnect = await client.SendRequest<BoltDisconnectRequest, BoltDisconnectResponse>(BoltDisconnectRequest.Create(Merchant, PinPad, connect.SessionKey));
            Assert.True(disconnect.Success);

            // After the disconnect, the old key is refused with BadRequest and
            // TerminalNotConnected. The client also raises Error with the very error object the
            // response carries.
            BoltError error = null;
            client.Error += (s, e) => error = e.Error;
            var stale = await client.SendRequest<BoltPingRequest, BoltPingResponse>(BoltPingRequest.Create(Merchant, PinPad, connect.SessionKey));
            Assert.False(stale.Success);
            Assert.Equal(BoltStatusCode.BadRequest, stale.StatusCode);
            Assert.Equal(BoltErrorCode.TerminalNotConnected, stale.Error.ErrorCode);
            Assert.Same(stale.Error, error);
        }

        [Fact]
        public async Task AuthActivity_CardWithTipSplitAndSurcharge_ReturnsTheAuthorization()
        {
            var options = new AuthActivityOptions { ShowTipPrompt = true, TipSplittingMode = TipSplittingMode.PerPerson, SurchargePercentage = 0.03 };
            options.AddTipSplit("ann", "Ann", 60m);
            options.AddTipSplit("bob", "Bob", 40m);
            server.Terminals[Clover].TipChoice = 0; // 15 %

            // Worked example: a 15 % tip on 100 is 15, split 60/40 into 9.00 and 6.00. The 3 %
            // surcharge is taken on 115, giving 3.45, so 118.45 is charged and recorded.
            var result = Assert.IsType<AuthActivityResult>(await new AuthActivity(Terminal(Clover), options, 100m).Execute());

            Assert.True(result.Completed);
            Assert.Equal(new[] { ("ann", 9.00m), ("bob", 6.00m) }, result.TipSplitResult.Select(t => (t.Id, t.Amount)));
            Assert.Equal(15m, result.Tip);
            Assert.Equal(3.45m, result.Surcharge);
            Assert.Equal(118.45m, result.TotalAmount);
            var transaction = server.Transactions[result.RetRef];
            Assert.Equal(118.45m, transaction.Amount);
            Assert.Equal(transaction.Token, result.Token);
            Assert.Equal(transaction.AuthCode, result.AuthCode);
            Assert.Equal(AuthorizationResponseStatus.Approved, result.ResponseStatus);
            Assert.Equal("CARD HOLDER", result.Name);
            // Finishing puts the Welcome text back on the display and disconnects, leaving no
            // session on the terminal.
            Assert.Equal("Welcome", server.Terminals[Clover].Display);
            Assert.Null(server.Terminals[Clover].SessionKey);
        }

        [Fact]
        public async Task AuthActivity_ManualEntryWithoutAmount_ChargesTheKeyedAmount()
        {
            // With manual entry and an amount of 0, the amount typed at the terminal is what gets
            // charged.
            server.Terminals[PinPad].KeyedAmount = "25.50";

            var result = Assert.IsType<AuthActivityResult>(await new AuthActivity(Terminal(PinPad, ReadCardMethod.Manual), new AuthActivityOptions(), 0m).Execute());

            Assert.True(result.Completed);
            Assert.Equal(25.50m, result.TotalAmount);
            Assert.Equal(25.50m, server.Transactions[result.RetRef].Amount);
            Assert.Equal(server.Transactions[result.RetRef].AuthCode, result.AuthCode);
            // The keyed card here carries no cardholder name.
            Assert.Null(result.Name);
        }

        [Fact]
        public async Task AuthActivity_CustomerDeclinesAmount_IsCanceledAndReleasesTheTerminal()
        {
            // The customer refuses the amount on the terminal, so the activity cancels and no
            // transaction is recorded.
            server.Terminals[Clover].Agrees = false;

            var result = await new AuthActivity(Terminal(Clover), new AuthActivityOptions(), 50m).Execute();

            Assert.True(result.Canceled);
            Assert.False(result.Completed);
            Assert.Empty(server.Transactions);
            Assert.Equal("Welcome", server.Terminals[Clover].Display);
            Assert.Null(server.Terminals[Clover].SessionKey);
        }

        [Fact]
        public async Task AuthActivity_TerminalInUse_FailsUnlessForced()
        {
            // A separate connect holds the terminal's session, so the activity below finds the
            // terminal in use.
            await new BoltClient().SendRequest<BoltConnectRequest, BoltConnectResponse>(BoltConnectRequest.Create(Merchant, Clover, null, false));

            var refused = new AuthActivity(Terminal(Clover), new AuthActivityOptions(), 10m);
            int asked = 0;
            // The handler is raised once. Without Force set, the activity gives up with
            // TerminalInUse and BadRequest.
            refused.TerminalInUseError += (s, e) => asked++;
            var result = await refused.Execute();

            Assert.Equal(1, asked);
            Assert.False(result.Completed);
            Assert.Equal(BoltErrorCode.TerminalInUse, result.ErrorCode);
            Assert.Equal(BoltStatusCode.BadRequest, result.StatusCode);

            var forced = new AuthActivity(Terminal(Clover), new AuthActivityOptions(), 10m);
            // Setting Force in the handler lets the activity take over the held terminal and
            // complete.
            forced.TerminalInUseError += (s, e) => e.Force = true;
            Assert.True((await forced.Execute()).Completed);
        }

        [Fact]
        public async Task ReadActivity_ReadsTheCard_WhoseTokenTheGatewayCredits()
        {
            var terminal = Terminal(Clover);
            var result = Assert.IsType<ReadActivityResult>(await new ReadActivity(terminal, new ReadActivityOptions(), 0).Execute());

            Assert.True(result.Completed);
            Assert.StartsWith("941", result.Token);
            Assert.EndsWith("1111", result.Token);
            Assert.Equal("1230", result.Expiry);
            // Reading a card records no transaction; only the credit below does.
            Assert.Empty(server.Transactions);

            // The token and expiry from the read are charged -20 through the gateway, and the
            // server records a transaction of -20.
            var credit = await new CardPointeClient().SendRequest<CardPointeAuthRequest, CardPointeAuthResponse>(CardPointeAuthRequest.Create(terminal.MerchantId, result.Token, result.Expiry, -20m, true));
            Assert.Equal(AuthorizationResponseStatus.Approved, credit.AuthorizationResponseStatus);
            Assert.Equal(-20m, server.Transactions[credit.RetRef].Amount);
        }

        /// <summary>
        /// Runs a default auth activity on one terminal for the given amount and returns its
        /// retrieval reference, which is the key of server.Transactions.
        /// </summary>
        async Task<string> Charge(decimal amount)
        {
            var result = (AuthActivityResult)await new AuthActivity(Terminal(Clover), new AuthActivityOptions(), amount).Execute();
            return result.RetRef;
        }

        [Fact]
        public async Task Gateway_Inquire_FindsTheTransaction()
        {
            string retref = await Charge(42m);
            var client = new CardPointeClient();

            var found = await client.SendRequest<CardPointeInquireRequest, CardPointeInquireResponse>(CardPointeInquireRequest.Create(Merchant, retref));
            Assert.True(found.Success);
            // The inquiry reports status 'A', the amount as text with two decimals, and the token
            // the server stored for the charge.
            Assert.Equal('A', found.RespStat);
            Assert.Equal("42.00", found.Amount);
            Assert.Equal(server.Transactions[retref].Token, found.Token);
            Assert.Equal(14, found.CaptureDate.Length);
        }
    }
}
