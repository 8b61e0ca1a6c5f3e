/*
 * Reads a card in one session and turns the read reply into a ReadActivityResult. After connecting
 * it shows a wait text and reads by the terminal's ReadCardMethod. On any failure it cancels
 * through the override, which also puts back the terminal's DisplayText and disconnects. On
 * success the same closing steps run, but their errors are only logged, so the token already read
 * is still returned.
 */
using RENSATIX.CardConnect.Bolt;
using System;
using System.Threading.Tasks;

namespace RENSATIX.CardConnect.Activities
{
    /// <summary>
    /// Reads a card on the terminal and returns its token, e.g. to refund to it through the gateway.
    /// </summary>
    public class ReadActivity : BaseBoltActivity
    {
        readonly ReadActivityOptions options;
        readonly decimal amount;

        public ReadActivity(BoltTerminal boltTerminal, ReadActivityOptions options, decimal amount) : base(boltTerminal)
        {
            this.options = options;
            this.amount = amount;
        }

        public override async Task<BaseBoltActivityResult> Execute()
        {
            var connect = await Connect();

            if (connect.Connected == false)
            {
                return new BaseBoltActivityResult
                {
                    ErrorCode = connect.ErrorCode,
                    ErrorMessage = connect.ErrorMessage,
                    StatusCode = connect.StatusCode
                };
            }

            await Display("Please wait...");

            BaseBoltReadResponse read = null;

            // Any ReadCardMethod other than these two leaves read null, which is then reported as
            // a cancel.
            switch (BoltTerminal.ReadCardMethod)
            {
                case ReadCardMethod.EmvSwipe:
                    read = await ReadCard(amount, options.IncludeSignature, options.IncludeAmountDisplay, options.IncludePIN);
                    break;
                case ReadCardMethod.Manual:
                    read = await ReadManual(options.IncludeSignature, options.IncludeExpirationDate);
                    break;
            }

            if (read == null)
            {
                await Cancel();
                return CanceledResponse();
            }

            if (!read.Success)
            {
                await Cancel();
                // Error body details are used when present; otherwise only the status code is
                // reported.
                return read.Error != null ? ErrorResponse(read.Error.ErrorCode, read.Error.ErrorMessage) : ErrorResponse(read.StatusCode);
            }

            // The card is already read here, so an error while restoring the screen or
            // disconnecting is logged rather than thrown, and the token is not lost.
            try
            {
                await Display(BoltTerminal.DisplayText);
                await Disconnect();
            }
            catch (Exception ex)
            {
                DoLogMessage(ex.Message);
            }

            // Name exists only on the card read reply, so a manual read gives a null Name.
            return new ReadActivityResult
            {
                Completed = true,
                Token = read.Token,
                Expiry = read.Expiry,
                Signature = read.Signature,
                Name = (read as BoltReadCardResponse)?.Name
            };
        }

        /// <summary>
        /// The base cancel runs first while the key is still set; the disconnect then clears
        /// SessionKey, so a repeat call sends nothing.
        /// </summary>
        public override async Task Cancel()
        {
            await base.Cancel();

            if (SessionKey != null)
            {
                await Display(BoltTerminal.DisplayText);
                await Disconnect();
            }
        }
    }
}
