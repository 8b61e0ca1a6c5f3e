/*
 * Deposit requirement setting, with captions from XafDisplayName; Default means deposits are
 * suggested rather than always or never required.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum CustomerDepositSuggestionType {
    [XafDisplayName("Suggest deposits automatically")]
    Default,
    [XafDisplayName("Always require a deposit")]
    Always,
    [XafDisplayName("Never require a deposit")]
    Never
}
