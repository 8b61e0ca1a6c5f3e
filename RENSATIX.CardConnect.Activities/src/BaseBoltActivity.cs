/*
 * Runs an activity on one payment terminal as a series of Bolt API calls that share one BoltClient
 * and one session key. Connect must come first, because it stores SessionKey and every request
 * Create below throws ArgumentNullException without one. After that a subclass calls any of the
 * prompt, read and auth steps, then Disconnect, which clears the key. Each step builds a request
 * from the terminal's MerchantId and HSN plus SessionKey, sends it and reduces the reply to what
 * the caller needs: a bool, an amount, the whole response, or null. Progress text goes out through
 * LogMessage.
 */
using RENSATIX.CardConnect.Activities.Model;
using RENSATIX.CardConnect.Bolt;
using RENSATIX.CardConnect.Helpers;
using System;
using System.Threading.Tasks;

namespace RENSATIX.CardConnect.Activities
{
    /// <summary>
    /// One session on a terminal through the Bolt API: the steps an activity is made of, each sent
    /// with the session key that Connect got.
    /// </summary>
    public abstract class BaseBoltActivity
    {
        /// <summary>
        /// One client carries every request of this activity, from Connect through Disconnect or
        /// Cancel.
        /// </summary>
        readonly BoltClient client = new BoltClient();

        /// <summary>
        /// Supplies MerchantId, HSN, Beep, ReadCardMethod and DisplayText to the steps; set once in
        /// the constructor.
        /// </summary>
        public BoltTerminal BoltTerminal { get; }

        /// <summary>
        /// Null until connected and again after Disconnect.
        /// </summary>
        public string SessionKey { get; private set; }

        /// <summary>
        /// Raised only from Connect, when the first attempt reports TerminalInUse; a handler sets
        /// Force on the arguments to ask for a forced retry.
        /// </summary>
        public event EventHandler<TerminalInUseErrorEventArgs> TerminalInUseError;
        /// <summary>
        /// Raised before each prompt or wait, and for errors a subclass logs; with no handler the
        /// text is dropped.
        /// </summary>
        public event EventHandler<LogMessageEventArgs> LogMessage;

        protected BaseBoltActivity(BoltTerminal boltTerminal)
        {
            BoltTerminal = boltTerminal;
        }

        public abstract Task<BaseBoltActivityResult> Execute();

        string MerchantId => BoltTerminal.MerchantId;
        string HSN => BoltTerminal.HSN;

        /// <summary>
        /// When another session holds the terminal, TerminalInUseError asks whether to force the
        /// connection, and a forced connect is tried once.
        /// </summary>
        protected async Task<ConnectResult> Connect()
        {
            DoLogMessage($"Connecting to {HSN}...");

            // The first attempt leaves out the two trailing arguments that the forced retry passes
            // (null and true).
            var response = await client.SendRequest<BoltConnectRequest, BoltConnectResponse>(BoltConnectRequest.Create(MerchantId, HSN));

            // Only TerminalInUse leads to the event; any other failure falls through with its
            // reply. Error can be null on a failed reply, hence the null-conditional.
            if (!response.Success && response.Error?.ErrorCode == BoltErrorCode.TerminalInUse)
            {
                var e = new TerminalInUseErrorEventArgs();
                TerminalInUseError?.Invoke(this, e);

                // When Force is false the first failed reply stands and Connected comes back
                // false; otherwise the forced reply replaces it and is what the result reports.
                if (e.Force)
                    response = await client.SendRequest<BoltConnectRequest, BoltConnectResponse>(BoltConnectRequest.Create(MerchantId, HSN, null, true));
            }

            // Cleared on failure so no key from an earlier session is sent by later steps, and so
            // Disconnect and Cancel send nothing.
            SessionKey = response.Success ? response.SessionKey : null;

            return new ConnectResult
            {
                Connected = response.Success,
                StatusCode = response.StatusCode,
                ErrorCode = response.Error?.ErrorCode,
                ErrorMessage = response.Error?.ErrorMessage
            };
        }

        protected async Task Display(string text)
        {
            // The reply is not examined, so nothing here reports whether the text was shown.
            await client.SendRequest<BoltDisplayRequest, BoltDisplayResponse>(BoltDisplayRequest.Create(MerchantId, HSN, SessionKey, text));
        }

        /// <summary>
        /// True only when the customer agreed.
        /// </summary>
        protected async Task<bool> Confirm(string prompt)
        {
            DoLogMessage(prompt);

            // Before Connect succeeds SessionKey is null and Create throws ArgumentNullException;
            // the same holds for the other read and prompt steps.
            var response = await client.SendRequest<BoltReadConfirmationRequest, BoltReadConfirmationResponse>(BoltReadConfirmationRequest.Create(MerchantId, HSN, SessionKey, prompt, BoltTerminal.Beep));

            // A failed request counts as a refusal: both Success and Confirmed must be true.
            return response.Success && response.Confirmed;
        }

        /// <summary>
        /// Null when the tip prompt failed or was canceled.
        /// </summary>
        protected async Task<BoltTipResponse> Tip(string prompt, decimal amount, bool includeAmountDisplay, int[] tipPercentPresets)
        {
            DoLogMessage(prompt);

            var response = await client.SendRequest<BoltTipRequest, BoltTipResponse>(BoltTipRequest.Create(MerchantId, HSN, SessionKey, prompt, AmountHelper.GetAmountForAPI(amount), includeAmountDisplay, BoltTerminal.Beep, tipPercentPresets));

            // A failed prompt gives null, and the reply's error details are not passed on.
            return response.Success ? response : null;
        }

        /// <summary>
        /// The amount the customer keyed in; zero when none was.
        /// </summary>
        protected async Task<decimal> PromptAmount(string prompt)
        {
            DoLogMessage(prompt);

            var response = await client.SendRequest<BoltReadInputRequest, BoltReadInputResponse>(BoltReadInputRequest.Create(MerchantId, HSN, SessionKey, prompt, BoltTerminal.Beep));

            // A failed read and a keyed zero both give 0m.
            return response.Success ? AmountHelper.GetAmountFromAPI(response.Input) : 0m;
        }

        protected async Task<BoltAuthCardResponse> AuthCard(decimal amount, bool includeSignature, bool includeAmountDisplay, bool includePIN, string aid, bool includeAVS, bool capture, bool printReceipt)
        {
            DoLogMessage("Waiting for the card...");

            // The reply comes back whole, failed or not, so the caller checks Success and Error
            // itself; the same is true of AuthManual, ReadCard and ReadManual.
            return await client.SendRequest<BoltAuthCardRequest, BoltAuthCardResponse>(BoltAuthCardRequest.Create(MerchantId, HSN, SessionKey, AmountHelper.GetAmountForAPI(amount), includeSignature, includeAmountDisplay, includePIN, BoltTerminal.Beep, aid, includeAVS, capture, printReceipt));
        }

        /// <summary>
        /// The card number is keyed in on the terminal, which knows no application id, so aid is not sent.
        /// </summary>
        protected async Task<BoltAuthManualResponse> AuthManual(decimal amount, bool includeSignature, bool includeAmountDisplay, bool includeCVV, string aid, bool includeAVS, bool capture, bool printReceipt)
        {
            DoLogMessage("Waiting for the card number...");

            return await client.SendRequest<BoltAuthManualRequest, BoltAuthManualResponse>(BoltAuthManualRequest.Create(MerchantId, HSN, SessionKey, AmountHelper.GetAmountForAPI(amount), includeSignature, includeAmountDisplay, BoltTerminal.Beep, includeAVS, includeCVV, capture, printReceipt));
        }

        protected async Task<BoltReadCardResponse> ReadCard(decimal amount, bool includeSignature, bool includeAmountDisplay, bool includePIN)
        {
            DoLogMessage("Waiting for the card...");

            return await client.SendRequest<BoltReadCardRequest, BoltReadCardResponse>(BoltReadCardRequest.Create(MerchantId, HSN, SessionKey, AmountHelper.GetAmountForAPI(amount), includeSignature, includeAmountDisplay, includePIN, BoltTerminal.Beep));
        }

        protected async Task<BoltReadManualResponse> ReadManual(bool includeSignature, bool includeExpirationDate)
        {
            DoLogMessage("Waiting for the card number...");

            // No amount is sent for a keyed read; the result has the same base read fields as
            // ReadCard's.
            return await client.SendRequest<BoltReadManualRequest, BoltReadManualResponse>(BoltReadManualRequest.Create(MerchantId, HSN, SessionKey, includeSignature, includeExpirationDate, BoltTerminal.Beep));
        }

        protected async Task Disconnect()
        {
            // With no session this returns without a request, so a second call, or a call after a
            // failed Connect, sends nothing.
            if (SessionKey == null)
                return;

            await client.SendRequest<BoltDisconnectRequest, BoltDisconnectResponse>(BoltDisconnectRequest.Create(MerchantId, HSN, SessionKey));
            // Reached only after the request returns; if SendRequest throws, the key stays set.
            SessionKey = null;
        }

        /// <summary>
        /// Cancels the command running on the terminal, when there is a session.
        /// </summary>
        public virtual async Task Cancel()
        {
            // SessionKey is left set, so the session still needs Disconnect; ReadActivity's
            // override does both.
            if (SessionKey != null)
                await client.SendRequest<BoltCancelRequest, BoltCancelResponse>(BoltCancelRequest.Create(MerchantId, HSN, SessionKey));
        }

        protected BaseBoltActivityResult CanceledResponse()
        {
            return new BaseBoltActivityResult { Canceled = true };
        }

        /// <summary>
        /// The two overloads fill either the error body fields or the status code, never both.
        /// </summary>
        protected BaseBoltActivityResult ErrorResponse(BoltErrorCode errorCode, string errorMessage)
        {
            return new BaseBoltActivityResult { ErrorCode = errorCode, ErrorMessage = errorMessage };
        }

        protected BaseBoltActivityResult ErrorResponse(BoltStatusCode statusCode)
        {
            return new BaseBoltActivityResult { StatusCode = statusCode };
        }

        protected void DoLogMessage(string text)
        {
            // Handlers run synchronously inside the step, so an exception from a handler ends that
            // step.
            LogMessage?.Invoke(this, new LogMessageEventArgs(text));
        }
    }
}
