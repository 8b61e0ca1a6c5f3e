/*
 * Whether a deposit's card payment prompts for a tip, and for which employee.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum DepositCreditCardTipPromptMode {
        Never,
        CurrentEmployee,
        DepositEmployee
    }
}
