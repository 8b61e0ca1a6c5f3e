/*
 * Defines an abstract persistent person, built on ZalnoRoParty, that stores names, contact
 * details, identity documents, medical and emergency information, and audit timestamps. Several
 * read-only members exist in two forms: a PersistentAlias criteria expression that XPO evaluates
 * in the database for filtering and sorting, and either EvaluateAlias or a C# getter for in-memory
 * values. MobilePhoneNumber, HomePhoneNumber and Country are inherited members that the phone and
 * construction logic read or write. New objects get CreatedOn, Gender and Country in
 * AfterConstruction, and every save refreshes UpdatedOn in OnSaving.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// CalculatedPersistentAlias ties FullName to the expression returned by
    /// FullNamePersistentAlias, so queries and sorting on FullName run in SQL while the getter
    /// formats in memory; both yield "Ann Lee" for FirstName "Ann", no MiddleName and LastName
    /// "Lee", and "Ann B Lee" when MiddleName is "B".
    /// </summary>
    [XafDisplayName("Person")]
    [PersistentAttribute("Person")]
    [CalculatedPersistentAlias(nameof(FullName), nameof(FullNamePersistentAlias))]
    // This person full name is used by default in lookup fields
    [DefaultProperty(nameof(FullName))]
    public abstract class ZalnoRoPerson : ZalnoRoParty
    {
        /// <summary>
        /// RemoveDelimiterWhenEntryIsEmpty drops the space next to an empty MiddleName, so the
        /// formatted name has single spaces and matches the SQL alias below.
        /// </summary>
        const string defaultFullNameFormat = "{FirstName} {MiddleName} {LastName}";
        /// <summary>
        /// The iif inserts a lone space when MiddleName is null or empty and ' MiddleName '
        /// otherwise, which keeps exactly one space between each pair of name parts.
        /// </summary>
        const string defaultFullNamePersistentAlias = "concat(FirstName, iif(IsNullOrEmpty(MiddleName), ' ', concat(' ', MiddleName, ' ')), LastName)";

        string fFirstName;
        /// <summary>
        /// Required on save; LastName and MiddleName may be empty.
        /// </summary>
        [RuleRequiredField]
        public string FirstName
        {
            get { return fFirstName; }
            set { SetPropertyValue(nameof(FirstName), ref fFirstName, value); }
        }
        string fMiddleName;
        public string MiddleName
        {
            get { return fMiddleName; }
            set { SetPropertyValue(nameof(MiddleName), ref fMiddleName, value); }
        }
        string fLastName;
        public string LastName
        {
            get { return fLastName; }
            set { SetPropertyValue(nameof(LastName), ref fLastName, value); }
        }

        /// <summary>
        /// Gets the full person name persistent alias expression.  The full name persistent alias is static and cannot 
        /// be changed dynamically.
        /// </summary>
        public static string FullNamePersistentAlias { get { return fullNamePersistentAlias; } }
        /// <summary>
        /// Initialised from the constant and assigned nowhere in this class, so the attribute on
        /// the class always resolves to the default expression.
        /// </summary>
        static string fullNamePersistentAlias = defaultFullNamePersistentAlias;


        /// <summary>
        /// Gets the full name of the person using the FirstName, MiddleName, and LastName persistent fields.
        /// </summary>
        [SearchMemberOptions(SearchMemberMode.Include)]
        [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorDefaultPropertyIsNonPersistentNorAliased))]
        public string FullName { get { return DevExpress.Persistent.Base.ObjectFormatter.Format(defaultFullNameFormat, this, EmptyEntriesMode.RemoveDelimiterWhenEntryIsEmpty); } }

        /// <summary>
        /// Hidden from IntelliSense; the display name used by the base class is just FullName.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DisplayName { get { return FullName; } }

        string fEmail;
        /// <summary>
        /// The pattern requires an alphanumeric first character, at most 64 characters before the
        /// @, one to eight domain labels of up to 63 characters each ending in a dot, and a final
        /// label of 2 to 63 letters; (?i) makes it case-insensitive.
        /// </summary>
        [Size(255)]
        [RuleRegularExpression(DefaultContexts.Save, @"^(?i)[A-Z0-9][A-Z0-9._%+-]{0,63}@(?:[A-Z0-9-]{1,63}\.){1,8}[A-Z]{2,63}$", CustomMessageTemplate = "Not a valid email address.")]
        public string Email
        {
            get { return fEmail; }
            set { SetPropertyValue(nameof(Email), ref fEmail, value); }
        }

        /// <summary>
        /// Same pattern as the Email rule above, written out twice, so a change must be made in
        /// both places.
        /// </summary>
        public const string EmailRegularExpression = @"^(?i)[A-Z0-9][A-Z0-9._%+-]{0,63}@(?:[A-Z0-9-]{1,63}\.){1,8}[A-Z]{2,63}$";

        string fNickname;
        [Size(50)]
        public string Nickname
        {
            get { return fNickname; }
            set { SetPropertyValue(nameof(Nickname), ref fNickname, value); }
        }

        /// <summary>
        /// Set to Gender.Unspecified in AfterConstruction for new objects.
        /// </summary>
        Gender fGender;
        public Gender Gender
        {
            get { return fGender; }
            set { SetPropertyValue(nameof(Gender), ref fGender, value); }
        }

        /// <summary>
        /// Nullable, so "no pronoun chosen" is distinct from any enum member.
        /// </summary>
        GenderPronoun? fGenderPronoun;
        [XafDisplayName("Pronoun")]
        public GenderPronoun? GenderPronoun
        {
            get { return fGenderPronoun; }
            set { SetPropertyValue(nameof(GenderPronoun), ref fGenderPronoun, value); }
        }

        Ethnicity? fEthnicity;
        public Ethnicity? Ethnicity
        {
            get { return fEthnicity; }
            set { SetPropertyValue(nameof(Ethnicity), ref fEthnicity, value); }
        }

        /// <summary>
        /// Not nullable; an unset value is DateTime.MinValue, which GetAge treats as no birthday,
        /// while the SQL aliases below test for a null column. Age takes the year difference and
        /// subtracts one when adding that many years to Birthday still lands after now;
        /// NextBirthday adds Age+1 years and moves a 29 February birthday that lands on 28 February
        /// forward one day.
        /// </summary>
        DateTime fBirthday;
        public DateTime Birthday
        {
            get { return fBirthday; }
            set { SetPropertyValue(nameof(Birthday), ref fBirthday, value); }
        }

        /// <summary>
        /// This calculated approximate age is calculated in SQL and used to calculate the precise age.
        /// </summary>
        [PersistentAlias("Iif([Birthday] is null, 0, GetYear(LocalDateTimeNow()) - GetYear([Birthday]))")]
        private int AgeApprox { get { return (int)EvaluateAlias(nameof(AgeApprox)); } }

        /// <summary>
        /// This calculated age, in SQL, is calculated based on the Persons Birthdate.
        /// </summary>
        [NullValue(0)]
        [PersistentAlias("Iif(AddYears([Birthday], [AgeApprox]) > LocalDateTimeNow(), [AgeApprox]-1, [AgeApprox])")]
        public int Age { get { return (int)EvaluateAlias(nameof(Age)); } }

        /// <summary>
        /// This calculated next Birthday approximation is calculated based on the Persons age added with one year.
        /// </summary>
        [PersistentAlias("Iif([Birthday] is null, AddYears(LocalDateTimeNow(), +1), AddYears([Birthday], [Age] + 1))")]
        private DateTime NextBirthdayApprox { get { return Convert.ToDateTime(EvaluateAlias(nameof(NextBirthdayApprox))); } }

        /// <summary>
        /// This calculated next Birthday is calculated in SQL and used to find Persons based on their Birthdays upcoming.
        /// </summary>
        [PersistentAlias("Iif(GetMonth([Birthday]) == 2 And GetDay([Birthday]) == 29 And GetDay([NextBirthdayApprox]) == 28, AddDays([NextBirthdayApprox], 1), [NextBirthdayApprox])")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public DateTime NextBirthday { get { return Convert.ToDateTime(EvaluateAlias(nameof(NextBirthday))); } }

        /// <summary>
        /// This calculated today Birthday is calculated in SQL and used to find Persons whose Birthday is today.
        /// </summary>
        [PersistentAlias("Iif(GetMonth([Birthday]) == GetMonth(LocalDateTimeNow()) And GetDay([Birthday]) == GetDay(LocalDateTimeNow()), True, False)")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public bool IsTodayBirthday { get { return (bool)EvaluateAlias(nameof(IsTodayBirthday)); } }

        /// <summary>
        /// In-memory counterpart of the Age alias, measured against any date rather than now: for a
        /// birthday on 15 June and comparisonDate on 14 June twenty-four years later, the year
        /// difference 24 drops to 23 because the day has not yet been reached.
        /// </summary>
        public int GetAge(DateTime comparisonDate)
        {
            // An unset birthday yields age 0, matching the alias result for a null Birthday.
            if (fBirthday == DateTime.MinValue)
                return 0;
            var age = comparisonDate.Year - fBirthday.Year;
            // && binds tighter than ||, so the year is not yet complete if the comparison month is
            // earlier, or the month is the same and the day is earlier.
            if (comparisonDate.Month < fBirthday.Month || comparisonDate.Month == fBirthday.Month && comparisonDate.Day < fBirthday.Day)
                age -= 1;
            return age;
        }

        string fIdentificationNumber;
        [Size(50)]
        [ModelDefault("Caption", "ID Number")]
        public string IdentificationNumber
        {
            get { return fIdentificationNumber; }
            set { SetPropertyValue(nameof(IdentificationNumber), ref fIdentificationNumber, value); }
        }

        string fIdentificationState;
        [Size(100)]
        [ModelDefault("Caption", "ID State/Province")]
        public string IdentificationState
        {
            get { return fIdentificationState; }
            set { SetPropertyValue(nameof(IdentificationState), ref fIdentificationState, value); }
        }

        /// <summary>
        /// NullValue stores IdentificationType.None as null, and ImmediatePostData sends each
        /// change at once so dependent UI reacts; choosing Military produces a save-time warning
        /// rather than an error.
        /// </summary>
        [NullValue(IdentificationType.None)]
        [ModelDefault("Caption", "ID Type")]
        [ImmediatePostData]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.NotEquals, IdentificationType.Military, CustomMessageTemplate = "WARNING: The photocopying of U.S. Government identification cards is a violation of Title 18, U.S. Code Part I, Chapter 33, Section 701 and punishable by fine and imprisonment. It is recommended you obtain another identification type.", ResultType = ValidationResultType.Warning)]
        public IdentificationType IdentificationType
        {
            get { return fIdentificationType; }
            set { SetPropertyValue(nameof(IdentificationType), ref fIdentificationType, value); }
        }
        IdentificationType fIdentificationType;

        /// <summary>
        /// Delayed loading keeps the unlimited-size image bytes out of the initial object load;
        /// they are fetched only when the getter is first read.
        /// </summary>
        [ImageEditor]
        [Size(SizeAttribute.Unlimited)]
        [Delayed(true)]
        [ModelDefault("Caption", "ID Image")]
        public byte[] IdentificationImage
        {
            get { return GetDelayedPropertyValue<byte[]>(nameof(IdentificationImage)); }
            set { SetDelayedPropertyValue(nameof(IdentificationImage), value); }
        }

        string fSocialSecurityNumber;
        [Size(25)]
        public string SocialSecurityNumber
        {
            get { return fSocialSecurityNumber; }
            set { SetPropertyValue(nameof(SocialSecurityNumber), ref fSocialSecurityNumber, value); }
        }

        string fOccupation;
        [Size(100)]
        public string Occupation
        {
            get { return fOccupation; }
            set { SetPropertyValue(nameof(Occupation), ref fOccupation, value); }
        }

        string fPhysicianName;
        public string PhysicianName
        {
            get { return fPhysicianName; }
            set { SetPropertyValue(nameof(PhysicianName), ref fPhysicianName, value); }
        }

        string fPhysicianPhoneNumber;
        public string PhysicianPhoneNumber
        {
            get { return fPhysicianPhoneNumber; }
            set { SetPropertyValue(nameof(PhysicianPhoneNumber), ref fPhysicianPhoneNumber, value); }
        }

        string fPhysicianAddress;
        [Size(256)]
        public string PhysicianAddress
        {
            get { return fPhysicianAddress; }
            set { SetPropertyValue(nameof(PhysicianAddress), ref fPhysicianAddress, value); }
        }

        string fEmergencyContactName;
        [ModelDefault("Caption", "Emergency Name")]
        public string EmergencyContactName
        {
            get { return fEmergencyContactName; }
            set { SetPropertyValue(nameof(EmergencyContactName), ref fEmergencyContactName, value); }
        }

        string fEmergencyContactRelationship;
        [ModelDefault("Caption", "Emergency Relationship")]
        public string EmergencyContactRelationship
        {
            get { return fEmergencyContactRelationship; }
            set { SetPropertyValue(nameof(EmergencyContactRelationship), ref fEmergencyContactRelationship, value); }
        }

        string fEmergencyContactAddress;
        [Size(256)]
        [ModelDefault("Caption", "Emergency Address")]
        public string EmergencyContactAddress
        {
            get { return fEmergencyContactAddress; }
            set { SetPropertyValue(nameof(EmergencyContactAddress), ref fEmergencyContactAddress, value); }
        }

        /// <summary>
        /// The link table for this association takes the association name as its table name.
        /// </summary>
        [Association("PersonMedicalCondition", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<MedicalCondition> MedicalConditions { get { return GetCollection<MedicalCondition>(nameof(MedicalConditions)); } }

        /// <summary>
        /// Each entry reads "Type: Name", so sorting groups entries by type first and then by name;
        /// the result is null if the collection is null.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string[] MedicalConditionNames
        {
            get
            {
                var conditions = MedicalConditions;
                return conditions?.Select(m => $"{m.MedicalConditionType}: {m.Name}")
                                  .OrderBy(m => m)
                                  .Select(m => m)
                                  .ToArray();
            }
        }
        
        /// <summary>
        /// Same "Type: Name" strings as MedicalConditionNames, sorted and joined with ", " into one
        /// line.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string MedicalConditionsAllCommaList
        {
            get
            {
                var conditions = MedicalConditions;

                var conditionNames = conditions?.Select(m => $"{m.MedicalConditionType}: {m.Name}")
                                  .OrderBy(m => m)
                                  .Select(m => m)
                                  .ToList();

                var conditionsCommaList = string.Join(", ", conditionNames);

                return conditionsCommaList;
            }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string MedicalConditionsCommaList
        {
            get
            {
                var conditions = MedicalConditions;

                // Only entries of type Condition; null names become "" so sorting and joining
                // never meet a null.
                var conditionNames = conditions?.Where(m => m.MedicalConditionType == MedicalConditionType.Condition)
                                                .Select(m => m.Name ?? "")
                                                .OrderBy(m => m)
                                                .Select(m => m)
                                                .ToList(); 
                
                var conditionsCommaList = string.Join(", ", conditionNames);

                return conditionsCommaList;
            }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string MedicalAllergiesCommaList
        {
            get
            {
                var conditions = MedicalConditions;

                // Same as MedicalConditionsCommaList, but restricted to entries of type Allergy.
                var conditionNames = conditions?.Where(m => m.MedicalConditionType == MedicalConditionType.Allergy)
                                                .Select(m => m.Name ?? "")
                                                .OrderBy(m => m)
                                                .Select(m => m)
                                                .ToList();

                var conditionsCommaList = string.Join(", ", conditionNames);

                return conditionsCommaList;
            }
        }
        
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string MedicalDiseasesCommaList
        {
            get
            {
                var conditions = MedicalConditions;

                // Same as MedicalConditionsCommaList, but restricted to entries of type Disease.
                var conditionNames = conditions?.Where(m => m.MedicalConditionType == MedicalConditionType.Disease)
                                                .Select(m => m.Name ?? "")
                                                .OrderBy(m => m)
                                                .Select(m => m)
                                                .ToList();

                var conditionsCommaList = string.Join(", ", conditionNames);

                return conditionsCommaList;
            }
        }

        /// <summary>
        /// Strips every non-digit from both numbers and joins them with ";", so "(555) 123-4567" as
        /// mobile and no home number gives "5551234567;"; the semicolon is present even when both
        /// are empty.
        /// </summary>
        [VisibleInDetailView(false)]
        public string PhoneNumbers
        {
            get
            {
                var mobilePhone = !string.IsNullOrEmpty(MobilePhoneNumber) ? Regex.Replace(MobilePhoneNumber, "[^0-9]", "") : "";
                var homePhone = !string.IsNullOrEmpty(HomePhoneNumber) ? Regex.Replace(HomePhoneNumber, "[^0-9]", "") : "";

                return $"{mobilePhone};{homePhone}";
            }
        }

        /// <summary>
        /// Queries see the alias, which removes only parentheses, hyphens, spaces, dots and plus
        /// signs before appending "@" and the gateway; the getter instead removes every non-digit,
        /// so "+1 (555) 123-4567" with gateway G becomes "15551234567@G".
        /// </summary>
        [PersistentAlias("Concat(Replace(Replace(Replace(Replace(Replace(Replace(MobilePhoneNumber, '(', ''), ')', ''), '-', ''), ' ', ''), '.', ''), '+', ''), '@', SmsGateway.Gateway)")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public string SmsPhoneNumber
        {
            get
            {
                // Without a gateway or a mobile number there is no SMS address, so the getter
                // returns null rather than a partial string.
                if (fSmsGateway != null && !string.IsNullOrEmpty(MobilePhoneNumber))
                {
                    var sanitizedMobilePhoneNumber = Regex.Replace(MobilePhoneNumber, "[^0-9]", "");
                    var sanitizedMobilePhoneNumberWithGateway = $"{sanitizedMobilePhoneNumber}@{fSmsGateway.Gateway}";
                    return sanitizedMobilePhoneNumberWithGateway;
                }
                return null;
            }
        }

        SmsGateway fSmsGateway;
        /// <summary>
        /// The lookup lists only gateways whose IsVisible is true, and the editor is disabled while
        /// MobilePhoneNumber is null or empty, because SmsPhoneNumber needs both.
        /// </summary>
        [ModelDefault("Caption", "Mobile Provider")]
        [DataSourceCriteria("IsVisible = True")]
        [Appearance("ZalnoRoPersonSmsGatewayDisabledWhenMobileNumberIsNull", Enabled = false, Criteria = "MobilePhoneNumber IS NULL OR MobilePhoneNumber = ''")]
        public SmsGateway SmsGateway
        {
            get { return fSmsGateway; }
            set { SetPropertyValue(nameof(SmsGateway), ref fSmsGateway, value); }
        }

        Language fPreferredLanguage;
        [ModelDefault("Caption", "Preferred Language")]
        public Language PreferredLanguage
        {
            get { return fPreferredLanguage; }
            set { SetPropertyValue(nameof(PreferredLanguage), ref fPreferredLanguage, value); }
        }

        /// <summary>
        /// Read-only in the UI; the value comes from AfterConstruction.
        /// </summary>
        [ModelDefault("AllowEdit", "False")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime CreatedOn
        {
            get { return fCreatedOn; }
            set { SetPropertyValue(nameof(CreatedOn), ref fCreatedOn, value); }
        }
        DateTime fCreatedOn;

        /// <summary>
        /// Read-only in the UI; refreshed by OnSaving.
        /// </summary>
        [ModelDefault("AllowEdit", "False")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime UpdatedOn
        {
            get { return fUpdatedOn; }
            set { SetPropertyValue(nameof(UpdatedOn), ref fUpdatedOn, value); }
        }
        DateTime fUpdatedOn;

        protected override void OnSaving()
        {
            // Stamped with local time on every save before the base class runs its own save logic.
            UpdatedOn = DateTime.Now;

            base.OnSaving();
        }

        /// <summary>
        /// XPO persistent objects are bound to the session passed here.
        /// </summary>
        public ZalnoRoPerson(DevExpress.Xpo.Session session) : base(session) { }
        /// <summary>
        /// XPO calls this for newly created objects, not for ones loaded from the database, so
        /// these defaults never overwrite stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // CreatedOn and Gender are written to their fields directly, bypassing
            // SetPropertyValue and its change notification, whereas Country goes through its
            // property setter.
            fCreatedOn = DateTime.Now;
            fGender = Gender.Unspecified;
            // Defaults Country to the English region name of the process's current regional
            // settings.
            Country = RegionInfo.CurrentRegion.EnglishName;
        }
    }
}
