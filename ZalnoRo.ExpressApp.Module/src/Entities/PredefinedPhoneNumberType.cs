/*
 * Phone number labels; the scheduler model's PreferredDisplayPhoneNumber defaults to Home.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum PredefinedPhoneNumberType {
    Business,
    Business2,
    BusinessFax,
    Callback,
    Emergency,
    Fax,
    Home,
    Mobile,
    Other
}
