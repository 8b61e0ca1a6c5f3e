/*
 * Holds the settings AuthActivity reads to choose its prompts and authorization flags. The
 * defaults turn on signature capture, capture and receipt printing, leave the tip prompt off, and
 * supply three preset tip rates.
 */
using System.Collections.Generic;

namespace RENSATIX.CardConnect.Activities
{
    public class AuthActivityOptions
    {
        public bool IncludeSignature { get; set; } = true;

        public bool ShowTipPrompt { get; set; } = false;

        public bool ShowTipPromptGuidelines { get; set; } = true;
        /// <summary>
        /// Rates are fractions. AuthActivity multiplies each by 100 and truncates it for the
        /// prompt.
        /// </summary>
        public double? TipPreset1 { get; set; } = 0.15;
        public double? TipPreset2 { get; set; } = 0.18;
        public double? TipPreset3 { get; set; } = 0.20;
        public bool Capture { get; set; } = true;

        /// <summary>
        /// If > 0 a Surcharge prompt will be displayed
        /// </summary>
        public double? SurchargePercentage { get; set; }
        public string SurchargeName { get; set; } = "Surcharge";
        public bool RequireAVS { get; set; } = false;
        public bool PrintReceipt { get; set; } = true;
        public TipSplittingMode TipSplittingMode { get; set; }

        /// <summary>
        /// Internal, so outside callers fill it only through AddTipSplit. It starts empty.
        /// </summary>
        internal List<TipSplit> TipSplits { get; set; } = new List<TipSplit>();

        public void AddTipSplit(string id, string displayName, decimal contribution)
        {
            TipSplits.Add(new TipSplit
            {
                Id = id,
                DisplayName = displayName,
                Contribution = contribution
            });
        }
    }
}
