/*
 * Extends the authorization result with the tip, surcharge and total charged, plus per-split tips
 * when splitting was used.
 */
using System.Collections.Generic;

namespace RENSATIX.CardConnect.Activities
{
    public class AuthActivityResult : BaseBoltAuthActivityResult
    {
        public decimal Tip { get; set; }
        public decimal Surcharge { get; set; }
        public decimal TotalAmount { get; set; }

        public IEnumerable<TipSplitResult> TipSplitResult { get; set; }
    }
}
