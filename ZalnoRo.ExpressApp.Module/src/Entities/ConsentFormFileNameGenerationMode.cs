/*
 * Lists the file naming patterns a user can pick for a consent form; each XafDisplayName caption
 * spells out its pattern in brackets, and that caption is what XAF shows.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum ConsentFormFileNameGenerationMode {
    /// <summary>
    /// Default's caption is the only one that names a fixed file name rather than a pattern.
    /// </summary>
    [XafDisplayName("Default (Consent Form.pdf)")]
    Default,
    [XafDisplayName("[Full Name]")]
    FullName,
    [XafDisplayName("[Last Name] [First Name] [Middle Name]")]
    LastNameFirst,
    [XafDisplayName("[Full Name] [Service Type]")]
    FullNameServiceType,
    [XafDisplayName("[Last Name] [First Name] [Middle Name] [Service Type]")]
    LastNameFirstServiceType,
    [XafDisplayName("[Date/Time] [Full Name] [Service Type]")]
    DateTimeFullNameServiceType,
    [XafDisplayName("[Date/Time] [Last Name] [First Name] [Middle Name] [Service Type]")]
    DateTimeLastNameFirstSerivceType
}
