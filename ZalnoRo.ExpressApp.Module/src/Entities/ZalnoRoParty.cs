/*
 * Abstract base for parties, stored in the Party table, holding a delayed photo, postal address
 * parts and nine phone numbers. FullAddress formats the address in memory, and the calculated
 * alias attribute gives it a concat expression that queries can use. New parties default Country
 * to the current region's English name. The phone helpers pick a number by type and fall back to
 * Home, then Mobile, when the preferred number is blank.
 */
using System.Globalization;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities;

[Persistent("Party")]
[XafDisplayName("Party")]
[CalculatedPersistentAlias("FullAddress", nameof(FullAddressPersistentAlias))]
public abstract class ZalnoRoParty : BaseObject
{
    public ZalnoRoParty(Session session) : base(session) { }

    /// <summary>
    /// FullAddress formats with this template. RemoveDelimiterWhenEntryIsEmpty also drops the
    /// delimiter tied to an empty part, so a blank City does not leave a stray comma.
    /// </summary>
    private const string defaultFullAddressFormat = "{Street} {City}, {StateProvince} {ZipPostal} {Country}";
    private const string defaultfullAddressPersistentAlias = "concat(Street, ' ', City, ', ', StateProvince, ' ', ZipPostal, ' ', Country)";
    /// <summary>
    /// FullAddressPersistentAlias returns this expression, and the class-level
    /// CalculatedPersistentAlias uses it, so database-side FullAddress is built by concat rather
    /// than by the format template.
    /// </summary>
    private static string fullAddressPersistentAlias = "concat(Street, ' ', City, ', ', StateProvince, ' ', ZipPostal, ' ', Country)";

    #region Photo 
    /// <summary>
    /// Delayed, so the image bytes load only when first read.
    /// </summary>
    [ImageEditor]
    [Size(SizeAttribute.Unlimited)]
    [Delayed(true)]
    public byte[] Photo
    {
        get
        {
            return GetDelayedPropertyValue<byte[]>(nameof(Photo));
        }
        set
        {
            SetDelayedPropertyValue<byte[]>(nameof(Photo), value);
        }
    }
    #endregion

    string fStreet;
    public string Street
    {
        get { return fStreet; }
        set { SetPropertyValue<string>(nameof(Street), ref fStreet, value); }
    }

    string fCity;
    public string City
    {
        get { return fCity; }
        set { SetPropertyValue<string>(nameof(City), ref fCity, value); }
    }

    string fStateProvince;
    [ModelDefault("Caption", "State/Province")]
    public string StateProvince
    {
        get { return fStateProvince; }
        set { SetPropertyValue<string>(nameof(StateProvince), ref fStateProvince, value); }
    }

    string fZipPostal;
    [ModelDefault("Caption", "Zip/Postal")]
    public string ZipPostal
    {
        get { return fZipPostal; }
        set { SetPropertyValue<string>(nameof(ZipPostal), ref fZipPostal, value); }
    }

    string fCountry;
    public string Country
    {
        get { return fCountry; }
        set { SetPropertyValue<string>(nameof(Country), ref fCountry, value); }
    }

    /// <summary>
    /// Reads the current property values on each call. Being virtual, a subclass may supply its own
    /// layout.
    /// </summary>
    public virtual string FullAddress
    {
        get { return ObjectFormatter.Format(defaultFullAddressFormat, this, EmptyEntriesMode.RemoveDelimiterWhenEntryIsEmpty); }
    }

    public static string FullAddressPersistentAlias
    {
        get { return fullAddressPersistentAlias; }
    }

    /// <summary>
    /// Each concrete party supplies its display text; organizations return their Name.
    /// </summary>
    [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorDefaultPropertyIsVirtual), typeof(ObjectValidatorDefaultPropertyIsNonPersistentNorAliased))]
    public abstract string DisplayName { get; }

    string fBusinessPhoneNumber;
    public string BusinessPhoneNumber
    {
        get { return fBusinessPhoneNumber; }
        set { SetPropertyValue<string>(nameof(BusinessPhoneNumber), ref fBusinessPhoneNumber, value); }
    }

    string fBusiness2PhoneNumber;
    public string Business2PhoneNumber
    {
        get { return fBusiness2PhoneNumber; }
        set { SetPropertyValue<string>(nameof(Business2PhoneNumber), ref fBusiness2PhoneNumber, value); }
    }

    string fBusinessFaxPhoneNumber;
    public string BusinessFaxPhoneNumber
    {
        get { return fBusinessFaxPhoneNumber; }
        set { SetPropertyValue<string>(nameof(BusinessFaxPhoneNumber), ref fBusinessFaxPhoneNumber, value); }
    }

    string fCallbackPhoneNumber;
    public string CallbackPhoneNumber
    {
        get { return fCallbackPhoneNumber; }
        set { SetPropertyValue<string>(nameof(CallbackPhoneNumber), ref fCallbackPhoneNumber, value); }
    }

    string fEmergencyPhoneNumber;
    public string EmergencyPhoneNumber
    {
        get { return fEmergencyPhoneNumber; }
        set { SetPropertyValue<string>(nameof(EmergencyPhoneNumber), ref fEmergencyPhoneNumber, value); }
    }

    string fFaxPhoneNumber;
    public string FaxPhoneNumber
    {
        get { return fFaxPhoneNumber; }
        set { SetPropertyValue<string>(nameof(FaxPhoneNumber), ref fFaxPhoneNumber, value); }
    }

    string fHomePhoneNumber;
    public string HomePhoneNumber
    {
        get { return fHomePhoneNumber; }
        set { SetPropertyValue<string>(nameof(HomePhoneNumber), ref fHomePhoneNumber, value); }
    }

    string fMobilePhoneNumber;
    public string MobilePhoneNumber
    {
        get { return fMobilePhoneNumber; }
        set { SetPropertyValue<string>(nameof(MobilePhoneNumber), ref fMobilePhoneNumber, value); }
    }

    string fOtherPhoneNumber;
    public string OtherPhoneNumber
    {
        get { return fOtherPhoneNumber; }
        set { SetPropertyValue<string>(nameof(OtherPhoneNumber), ref fOtherPhoneNumber, value); }
    }

    public override void AfterConstruction()
    {
        base.AfterConstruction();
        // Written to the field directly, so no change notification fires. It takes the English
        // name of the current region, for example "United States" on a machine set to a US region.
        fCountry = RegionInfo.CurrentRegion.EnglishName;
    }

    /// <summary>
    /// Uses the requested type's number when it is not blank and labels it with the enum member
    /// name, as in "Mobile: 555-0100". Otherwise it falls back to
    /// GetMostLogicalFormattedPhoneNumberForDisplay with that type excluded. With Mobile preferred
    /// but blank and Home "555-0199", the Home caption and number are returned; if both are blank,
    /// the result is empty.
    /// </summary>
    public string GetPreferredFormattedPhoneNumberForDisplay(PredefinedPhoneNumberType preferredPhoneNumber)
    {
        string phoneNumber = GetPhoneNumberByPredefinedPhoneNumberType(preferredPhoneNumber);
        if (string.IsNullOrWhiteSpace(phoneNumber))
        {
            return GetMostLogicalFormattedPhoneNumberForDisplay(preferredPhoneNumber);
        }
        return $"{preferredPhoneNumber}: {phoneNumber}";
    }

    /// <summary>
    /// Looks only at Home, then Mobile, each labeled with its EnumDescriptor caption. ignoreType
    /// skips one of them, and a null ignoreType skips neither. Returns an empty string when neither
    /// is usable.
    /// </summary>
    public string GetMostLogicalFormattedPhoneNumberForDisplay(PredefinedPhoneNumberType? ignoreType = null)
    {
        EnumDescriptor enumDescriptor = new EnumDescriptor(typeof(PredefinedPhoneNumberType));
        if (ignoreType != PredefinedPhoneNumberType.Home && !string.IsNullOrWhiteSpace(this.HomePhoneNumber))
        {
            return $"{enumDescriptor.GetCaption(PredefinedPhoneNumberType.Home)}: {this.HomePhoneNumber}";
        }
        if (ignoreType != PredefinedPhoneNumberType.Mobile && !string.IsNullOrWhiteSpace(this.MobilePhoneNumber))
        {
            return $"{enumDescriptor.GetCaption(PredefinedPhoneNumberType.Mobile)}: {this.MobilePhoneNumber}";
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps each listed type to its property. Any other value returns null.
    /// </summary>
    public string? GetPhoneNumberByPredefinedPhoneNumberType(PredefinedPhoneNumberType type)
    {
        return type switch
        {
            PredefinedPhoneNumberType.Business => BusinessPhoneNumber,
            PredefinedPhoneNumberType.Business2 => Business2PhoneNumber,
            PredefinedPhoneNumberType.BusinessFax => BusinessFaxPhoneNumber,
            PredefinedPhoneNumberType.Callback => CallbackPhoneNumber,
            PredefinedPhoneNumberType.Emergency => EmergencyPhoneNumber,
            PredefinedPhoneNumberType.Fax => FaxPhoneNumber,
            PredefinedPhoneNumberType.Home => HomePhoneNumber,
            PredefinedPhoneNumberType.Mobile => MobilePhoneNumber,
            PredefinedPhoneNumberType.Other => OtherPhoneNumber,
            _ => null,
        };
    }
}
