/*
 * Options for when to prompt for a tip; Always is the zero value.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum CreditCardTipPromptMode {
        Always,
        ServicesOnly,
        Never
    }
}
