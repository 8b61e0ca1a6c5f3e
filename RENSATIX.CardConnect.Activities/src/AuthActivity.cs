/*
 * Runs a card authorization on a Bolt terminal as one guided session: connect, confirm or prompt
 * for the charge amount, optionally collect tips and a surcharge, read the card by EMV/swipe or
 * manual entry, then restore the terminal display and disconnect. Execute drives the whole
 * sequence, and each early exit after connecting goes through Cancel, which also restores the
 * display and disconnects once a session key exists. The options decide which prompts appear. The
 * tip presets built in the constructor are passed to every tip prompt.
 */
using RENSATIX.CardConnect.Bolt;
using RENSATIX.CardConnect.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RENSATIX.CardConnect.Activities
{
    public class AuthActivity : BaseBoltActivity
    {
        /// <summary>
        /// Preset charge. Zero or less makes Execute ask the cardholder to enter the amount
        /// instead, and then tips and surcharge are skipped.
        /// </summary>
        readonly decimal amount;
        readonly AuthActivityOptions options = new AuthActivityOptions();
        /// <summary>
        /// Tip rates as whole numbers for the tip prompt, for example 0.15 becomes 15.
        /// </summary>
        readonly List<int> tipPresets = new List<int>();

        public AuthActivity(BoltTerminal terminal, decimal amount) : base(terminal)
        {
            this.amount = amount;
        }

        /// <summary>
        /// Changes the caller's options object itself. AVS is turned off on Clover terminals, and
        /// receipt printing is turned off on all other terminals.
        /// </summary>
        public AuthActivity(BoltTerminal boltTerminal, AuthActivityOptions options, decimal amount) : this(boltTerminal, amount)
        {
            this.options = options;

            if (boltTerminal.IsClover == true)
            {
                this.options.RequireAVS = false;

            }
            else
            {
                this.options.PrintReceipt = false;
            }

            if (options.ShowTipPromptGuidelines)
            {
                // Null or non-positive presets are skipped, so the list holds zero to three
                // entries. The int cast truncates, so 0.175 gives 17.
                if (options.TipPreset1 > 0)
                    tipPresets.Add((int)((options.TipPreset1 * 100) ?? default));

                if (options.TipPreset2 > 0)
                    tipPresets.Add((int)((options.TipPreset2 * 100) ?? default));

                if (options.TipPreset3 > 0)
                    tipPresets.Add((int)((options.TipPreset3 * 100) ?? default));
            }
        }

        public override async Task<BaseBoltActivityResult> Execute()
        {
            decimal tip = default;
            decimal surcharge = default;
            List<TipSplitResult> tipSplitResult = null;

            var connect = await Connect();

            // A failed connection returns straight away without calling Cancel, carrying the
            // connection's error code, message and status.
            if (connect.Connected == false)
            {
                return new BaseBoltActivityResult
                {
                    Completed = false,
                    ErrorCode = connect.ErrorCode,
                    ErrorMessage = connect.ErrorMessage,
                    StatusCode = connect.StatusCode
                };
            }

            await Display("Please wait...");

            decimal total;

            if (amount > 0)
            {

                if (!await Confirm($"Agree to pay {amount:c}?"))
                {
                    await Cancel();

                    return CanceledResponse();
                }

                await Display("Please wait...");

                if (options.ShowTipPrompt)
                {
                    // A single tip prompt is used when splitting is off, or when per-person
                    // splitting has no splits. Any other combination prompts once per split, and
                    // an empty split list then asks nothing and leaves the tip at zero.
                    if (options.TipSplittingMode == TipSplittingMode.None ||
                        (options.TipSplittingMode == TipSplittingMode.PerPerson &&
                         (options.TipSplits == null || options.TipSplits?.Count == 0)))
                    {
                        var tipPrompt = "Would you like to add a tip?";

                        var tipResult = await Tip(tipPrompt, amount, true, tipPresets.ToArray());

                        if (tipResult != null)
                        {
                            tip = AmountHelper.GetAmountFromAPI(tipResult.Tip);
                        }
                    }
                    else //tip split
                    {
                        tipSplitResult = new List<TipSplitResult>();

                        foreach (var tipSplit in options.TipSplits)
                        {
                            var tipPrompt = $"Would you like to tip {tipSplit.DisplayName}?";

                            // Each split's tip is suggested against its own contribution, falling
                            // back to the full amount when the contribution is null.
                            var tipResult = await Tip(tipPrompt, tipSplit.Contribution ?? amount, true, tipPresets.ToArray());

                            // A null tip result adds no entry for that split. The overall tip is
                            // the sum of the recorded split tips.
                            if (tipResult != null)
                            {
                                tipSplitResult.Add(new TipSplitResult
                                {
                                    Id = tipSplit.Id,
                                    Amount = AmountHelper.GetAmountFromAPI(tipResult.Tip)
                                });

                                tip += AmountHelper.GetAmountFromAPI(tipResult.Tip);
                            }
                        }

                        
                    }

                    await Display("Please wait...");
                }

                if (options.SurchargePercentage > 0)
                {
                    // SurchargePercentage is a fraction applied to amount plus tip. An amount of
                    // 100 with a 15 tip at 0.03 gives a surcharge of 3.45 and a total of 118.45.
                    surcharge = (amount + tip) * (decimal)options.SurchargePercentage;

                    if (!await Confirm($"Agree to {surcharge:c}{StringDelimiter}{options.SurchargeName}?"))
                    {
                        await Cancel();

                        return CanceledResponse();
                    }

                    await Display("Please wait...");
                }

                total = amount + tip + surcharge;

                // The cardholder confirms again only when a tip or surcharge changed the total
                // from the agreed amount.
                if (tip > 0 || surcharge > 0)
                {
                    if (!await Confirm($"Confirm new total{StringDelimiter}of {total:c}?"))
                    {
                        await Cancel();

                        return CanceledResponse();
                    }
                }
            }
            else
            {
                total = await PromptAmount("Enter the charge amount");
            }

            BaseBoltAuthResponse authCard = null;

            // Any read method other than these two leaves authCard null, which then returns as
            // canceled.
            switch (BoltTerminal.ReadCardMethod)
            {
                case ReadCardMethod.EmvSwipe:
                    authCard = await AuthCard(total, options.IncludeSignature, false, false, "credit",
                        options.RequireAVS, options.Capture, options.PrintReceipt);
                    break;
                case ReadCardMethod.Manual:
                    authCard = await AuthManual(total, false, false, false, "credit",
                        options.RequireAVS, options.Capture, options.PrintReceipt);
                    break;
            }

            if (authCard != null)
            {
                // A declined or failed authorization reports the error's code and message when
                // present, otherwise only the status code.
                if (!authCard.Success)
                {
                    if (authCard.Error != null)
                    {
                        await Cancel();
                        return ErrorResponse(authCard.Error.ErrorCode, authCard.Error.ErrorMessage);
                    }
                    else
                    {
                        await Cancel();
                        return ErrorResponse(authCard.StatusCode);
                    }
                }
            }
            else
            {
                await Cancel();
                return CanceledResponse();
            }

            // Failures while restoring the display or disconnecting are only logged, so an
            // authorization that already succeeded is still returned.
            try
            {
                await Display(BoltTerminal.DisplayText);
                await Disconnect();
            }
            catch (Exception ex)
            {
                DoLogMessage(ex.Message);
            }

            // Amount is the preset field, so it stays zero when the total was entered at the
            // terminal. Name is filled only when the response is a BoltAuthCardResponse.
            return new AuthActivityResult
            {
                Amount = amount,
                Tip = tip,
                Surcharge = surcharge,
                TotalAmount = total,
                RetRef = authCard.RetRef,
                Token = authCard.Token,
                Expiry = authCard.Expiry,
                AuthCode = authCard.AuthCode,
                ResponseStatus = authCard.AuthorizationResponseStatus,
                ResponseText = authCard.RespText,
                AVSResponse = authCard.AVSResp,
                BatchID = authCard.BatchID,
                Signature = authCard.Signature,
                Name = (authCard as BoltAuthCardResponse)?.Name, //if card
                CVVResponse = authCard.CVVResp,
                MerchID = authCard.MerchID,
                ResponseCode = authCard.RespCode,
                RespProc = authCard.RespProc,
                Completed = true,
                TipSplitResult = tipSplitResult
            };
        }

        public override async Task Cancel()
        {
            await base.Cancel();

            // Without a session key there is no session to restore, so resetting the display and
            // disconnecting are skipped.
            if (SessionKey != null)
            {
                await Display(BoltTerminal.DisplayText);
                await Disconnect();
            }
        }

        /// <summary>
        /// Separator placed inside prompt text: a line break on IsPP terminals, a space everywhere
        /// else.
        /// </summary>
        public string StringDelimiter => (BoltTerminal?.IsPP ?? false) ? "\n" : " ";
    }
}
