/*
 * Holds the fields read from one identification card as a read-only record. Properties have
 * private setters, so values come only from the internal all-field constructor or from the
 * binary-serialization constructor. GetObjectData writes each of the 29 properties under its own
 * name and the private constructor reads them back, so the two key lists must stay identical. The
 * Category attributes group the properties as Address, Person or DriversLicense in designer
 * property grids.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace RENSATIX.Identification.AAMVA
{
    /// <summary>
    /// Because the class implements ISerializable, the formatter calls GetObjectData and the
    /// private constructor instead of copying fields. A property added to the class must also be
    /// added to both, or its value is lost on a round trip.
    /// </summary>
    [Serializable()]
    [XmlRoot()]
    public sealed class AAMVAData : ISerializable
    {
        [Category("Address")]
        public string State { get; private set; }

        [Category("Address")]
        public string City { get; private set; }

        [Category("Person")]
        public string LastName { get; private set; }

        [Category("Person")]
        public string Suffix { get; private set; }

        [Category("Person")]
        public string FirstName { get; private set; }

        [Category("Person")]
        public string MiddleName { get; private set; }

        [Category("Address")]
        public string Address { get; private set; }

        /// <summary>
        /// Single-character fields like this one are stored as char. They default to '\0' and are
        /// serialized with the char overload of AddValue and read back with GetChar.
        /// </summary>
        [Category("DriversLicense")]
        public char UserCode { get; private set; }

        [Category("DriversLicense")]
        public string UserId { get; private set; }

        [Category("DriversLicense")]
        public string DLNumber { get; private set; }

        /// <summary>
        /// An unset date stays DateTime.MinValue. Both dates are written with AddValue(DateTime)
        /// and read back with GetDateTime.
        /// </summary>
        [Category("DriversLicense")]
        public DateTime ExpirationDate { get; private set; }

        [Category("Person")]
        public DateTime BirthDate { get; private set; }

        [Category("DriversLicense")]
        public string DLNumber2 { get; private set; }

        [Category("DriversLicense")]
        public char TemplateVersion { get; private set; }

        [Category("DriversLicense")]
        public char SecurityVersion { get; private set; }

        [Category("Address")]
        public string PostalCode { get; private set; }

        /// <summary>
        /// Set from the constructor's classVehicle parameter.
        /// </summary>
        [Category("DriversLicense")]
        public string Class { get; private set; }

        [Category("DriversLicense")]
        public string Restrictions { get; private set; }

        [Category("DriversLicense")]
        public string Endorsements { get; private set; }

        [Category("Person")]
        public char Sex { get; private set; }

        [Category("Person")]
        public string Height { get; private set; }

        [Category("Person")]
        public string Weight { get; private set; }

        [Category("Person")]
        public string HairColor { get; private set; }

        [Category("Person")]
        public string EyeColor { get; private set; }

        [Category("DriversLicense")]
        public string Utility { get; private set; }

        [Category("DriversLicense")]
        public string Reserved { get; private set; }

        [Category("DriversLicense")]
        public string ErrorCorrection { get; private set; }

        [Category("DriversLicense")]
        public string Security { get; private set; }

        /// <summary>
        /// Country is the one property with no per-field abstract getter in AAMVADataDecoder. That
        /// decoder's GetCountry derives a two-letter code from an iin instead.
        /// </summary>
        [Category("Address")]
        public string Country { get; private set; }

        /// <summary>
        /// Leaves strings null, chars '\0' and dates DateTime.MinValue, since nothing outside the
        /// class can set a property afterwards.
        /// </summary>
        public AAMVAData()
        {

        }

        /// <summary>
        /// Takes one argument per property, in the order the properties are declared. Many
        /// arguments share the string type, so swapping two of them still compiles, and callers
        /// must match positions exactly.
        /// </summary>
        internal AAMVAData(string state, string city, string lastName, string suffix, string firstName, string middleName, string address, char userCode, string userId, string dlNumber, DateTime expirationDate, DateTime birthDate, string dlNumber2, char templateVersion, char securityVersion, string postalCode, string classVehicle, string restrictions, string endorsements, char sex, string height, string weight, string hairColor, string eyeColor, string utility, string reserved, string errorCorrection, string security, string country
                        )
        {
            this.State = state;
            this.City = city;
            this.LastName = lastName;
            this.Suffix = suffix;
            this.FirstName = firstName;
            this.MiddleName = middleName;
            this.Address = address;
            this.UserCode = userCode;
            this.UserId = userId;
            this.DLNumber = dlNumber;
            this.ExpirationDate = expirationDate;
            this.BirthDate = birthDate;
            this.DLNumber2 = dlNumber2;
            this.TemplateVersion = templateVersion;
            this.SecurityVersion = securityVersion;
            this.PostalCode = postalCode;
            this.Class = classVehicle;
            this.Restrictions = restrictions;
            this.Endorsements = endorsements;
            this.Sex = sex;
            this.Height = height;
            this.Weight = weight;
            this.HairColor = hairColor;
            this.EyeColor = eyeColor;
            this.Utility = utility;
            this.Reserved = reserved;
            this.ErrorCorrection = errorCorrection;
            this.Security = security;
            this.Country = country;
        }

        /// <summary>
        /// Lookups are by key name, so the order here need not match GetObjectData, but every name
        /// and value type must. If a key is absent from the stream, the SerializationInfo getter
        /// throws SerializationException.
        /// </summary>
        private AAMVAData(SerializationInfo info, StreamingContext context)
        {
            // Checked before any lookup, so a null info fails with an ArgumentNullException that
            // names the parameter rather than a NullReferenceException.
            if (info == null)
                throw new System.ArgumentNullException("info");

            this.Address = info.GetString("Address");
            this.BirthDate = info.GetDateTime("BirthDate");
            this.City = info.GetString("City");
            this.Class = info.GetString("Class");
            this.DLNumber = info.GetString("DLNumber");
            this.DLNumber2 = info.GetString("DLNumber2");
            this.Endorsements = info.GetString("Endorsements");
            this.ErrorCorrection = info.GetString("ErrorCorrection");
            this.ExpirationDate = info.GetDateTime("ExpirationDate");
            this.EyeColor = info.GetString("EyeColor");
            this.FirstName = info.GetString("FirstName");
            this.HairColor = info.GetString("HairColor");
            this.Height = info.GetString("Height");
            this.LastName = info.GetString("LastName");
            this.MiddleName = info.GetString("MiddleName");
            this.PostalCode = info.GetString("PostalCode");
            this.Reserved = info.GetString("Reserved");
            this.Restrictions = info.GetString("Restrictions");
            this.Security = info.GetString("Security");
            // The four char properties are read with GetChar, matching the char values that
            // GetObjectData stored.
            this.SecurityVersion = info.GetChar("SecurityVersion");
            this.Sex = info.GetChar("Sex");
            this.State = info.GetString("State");
            this.Suffix = info.GetString("Suffix");
            this.TemplateVersion = info.GetChar("TemplateVersion");
            this.UserCode = info.GetChar("UserCode");
            this.UserId = info.GetString("UserId");
            this.Utility = info.GetString("Utility");
            this.Weight = info.GetString("Weight");
            this.Country = info.GetString("Country");
        }

        /// <summary>
        /// Under code access security, the LinkDemand requires the immediate caller to hold the
        /// SerializationFormatter permission before it can pull every field out through this
        /// method.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Keys are the property names, and each must equal the string the serialization
            // constructor reads. The value's static type picks the AddValue overload: string,
            // DateTime or char.
            info.AddValue("Address", this.Address);
            info.AddValue("BirthDate", this.BirthDate);
            info.AddValue("City", this.City);
            info.AddValue("Class", this.Class);
            info.AddValue("DLNumber", this.DLNumber);
            info.AddValue("DLNumber2", this.DLNumber2);
            info.AddValue("Endorsements", this.Endorsements);
            info.AddValue("ErrorCorrection", this.ErrorCorrection);
            info.AddValue("ExpirationDate", this.ExpirationDate);
            info.AddValue("EyeColor", this.EyeColor);
            info.AddValue("FirstName", this.FirstName);
            info.AddValue("HairColor", this.HairColor);
            info.AddValue("Height", this.Height);
            info.AddValue("LastName", this.LastName);
            info.AddValue("MiddleName", this.MiddleName);
            info.AddValue("PostalCode", this.PostalCode);
            info.AddValue("Reserved", this.Reserved);
            info.AddValue("Restrictions", this.Restrictions);
            info.AddValue("Security", this.Security);
            info.AddValue("SecurityVersion", this.SecurityVersion);
            info.AddValue("Sex", this.Sex);
            info.AddValue("Suffix", this.Suffix);
            info.AddValue("State", this.State);
            info.AddValue("TemplateVersion", this.TemplateVersion);
            info.AddValue("UserCode", this.UserCode);
            info.AddValue("UserId", this.UserId);
            info.AddValue("Utility", this.Utility);
            info.AddValue("Weight", this.Weight);
            info.AddValue("Country", this.Country);
        }
    }
}
