/*
 * Request and response shapes for the licensing and update API. The activation models carry the
 * product and hardware identity of a machine for a licence or trial activation. The validation
 * model carries a licence id with the product version, and the update model describes a newer
 * release. Both activation models are filled through one shared Fill, so the base fields are set
 * the same way in each; the trial model only adds the requester's contact details.
 */
using System;

namespace RENSATIX.Xrms.Common.Models.Licensing
{
    /// <summary>The product and the machine a licence is asked for.</summary>
    public class ActivateLicenseModel
    {
        public Guid ProductId { get; set; }
        public Guid ProductVariantId { get; set; }
        public string ProductVersion { get; set; }
        public string ComputerName { get; set; }
        /// <summary>
        /// The processor id, MAC address and volume serial, together with the computer name,
        /// describe the machine the licence is for. They are stored exactly as given, with no
        /// checking.
        /// </summary>
        public string ProcessorId { get; set; }
        public string MacAddress { get; set; }
        public string VolumeSerial { get; set; }
        public string OperatingSystem { get; set; }
        public string OperatingSystemVersion { get; set; }
        public bool Is64Bit { get; set; }

        public static ActivateLicenseModel Create(Guid productId, Guid productVariantId, string productVersion, string computerName, string processorId, string macAddress, string volumeSerial, string operatingSystem, string operatingSystemVersion, bool is64Bit)
        {
            return Fill(new ActivateLicenseModel(), productId, productVariantId, productVersion, computerName, processorId, macAddress, volumeSerial, operatingSystem, operatingSystemVersion, is64Bit);
        }

        /// <summary>
        /// Fill is generic so a subclass gets back its own type: Fill(new
        /// ActivateTrialLicenseModel(), ...) returns an ActivateTrialLicenseModel, and the caller
        /// can set the extra fields without a cast. It returns the same instance it was given.
        /// </summary>
        protected static T Fill<T>(T model, Guid productId, Guid productVariantId, string productVersion, string computerName, string processorId, string macAddress, string volumeSerial, string operatingSystem, string operatingSystemVersion, bool is64Bit) where T : ActivateLicenseModel
        {
            model.ProductId = productId;
            model.ProductVariantId = productVariantId;
            model.ProductVersion = productVersion;
            model.ComputerName = computerName;
            model.ProcessorId = processorId;
            model.MacAddress = macAddress;
            model.VolumeSerial = volumeSerial;
            model.OperatingSystem = operatingSystem;
            model.OperatingSystemVersion = operatingSystemVersion;
            model.Is64Bit = is64Bit;
            return model;
        }
    }

    /// <summary>A trial licence request: the machine plus who asks for the trial.</summary>
    public class ActivateTrialLicenseModel : ActivateLicenseModel
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string PhoneNumber { get; set; }

        public static ActivateTrialLicenseModel Create(string email, string name, string company, string phoneNumber, Guid productId, Guid productVariantId, string productVersion, string computerName, string processorId, string macAddress, string volumeSerial, string operatingSystem, string operatingSystemVersion, bool is64Bit)
        {
            // The base fields are set first through Fill, then the contact fields. A new base
            // field must be added to Fill and to both Create signatures.
            var model = Fill(new ActivateTrialLicenseModel(), productId, productVariantId, productVersion, computerName, processorId, macAddress, volumeSerial, operatingSystem, operatingSystemVersion, is64Bit);
            model.Email = email;
            model.Name = name;
            model.Company = company;
            model.PhoneNumber = phoneNumber;
            return model;
        }
    }

    /// <summary>Asks the licensing API to validate a machine licence for this product version.</summary>
    public class ValidateMachineLicenseModel
    {
        public Guid MachineLicenseId { get; set; }
        public string ProductVersion { get; set; }

        public static ValidateMachineLicenseModel Create(Guid machineLicenseId, string productVersion)
        {
            return new ValidateMachineLicenseModel { MachineLicenseId = machineLicenseId, ProductVersion = productVersion };
        }
    }

    /// <summary>A newer version of the product that the update API offers.</summary>
    public class ProductUpdateModel
    {
        public string Version { get; set; }
        /// <summary>
        /// Nullable, so a release without a date can still be represented.
        /// </summary>
        public DateTime? ReleasedOn { get; set; }
        public string ReleaseNotes { get; set; }
    }
}
