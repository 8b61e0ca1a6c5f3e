/*
 * Manages a machine-bound license kept as an encrypted key in isolated storage, in a file named
 * after the product id with a .licx extension. The key is decrypted into a MachineLicenseModel
 * using the upper-cased machine name and the product variant id. InitializeLicense reads, decrypts
 * and checks the stored key, may ask the licensing API once through ValidateAsync for a fresh key,
 * and then publishes the model to the REV23LicenseContext singleton. ActivateAsync and
 * ActivateTrialAsync get a first key from the API. Every successful API call overwrites the stored
 * key with the key the server returns.
 */
using DevExpress.Utils;
using Newtonsoft.Json;
using RENSATIX.Encryption;
using RENSATIX.Xrms.ApiClient.Licensing;
using RENSATIX.Xrms.Common.Models.Licensing;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading.Tasks;
using ZalnoRo.Common.Win;
using ZalnoRo.ExpressApp.Module;


namespace ZalnoRo.ExpressApp.Win
{
    public class LicenseManager
    {


        /// <summary>
        /// Chooses how VersionIsValid compares the licensed version with the running product
        /// version.
        /// </summary>
        public enum VersionComparisonType
        {
            Exact,
            Major,
            MajorMinor
        }

        /// <summary>
        /// Outcome of a validate or activate call. It can only be created through the two factory
        /// methods, so Success and Message always agree with each other.
        /// </summary>
        public class ActivationResult
        {
            public bool Deactivate { get; set; }

            public bool Success { get; set; }
            public string Message { get; set; }
            public MachineLicenseModel Model { get; set; }

            protected ActivationResult() { }

            public static ActivationResult SuccessResult(MachineLicenseModel model)
            {
                return new ActivationResult() { Model = model, Success = true };
            }

            public static ActivationResult FailureResult(string message, bool deactivate = false)
            {
                return new ActivationResult() { Deactivate = deactivate, Success = false, Message = message };
            }
        }


        private readonly string productId;
        private readonly string productVariantId;
        private readonly string productVersion;
        /// <summary>
        /// These hardware values are read once in the constructor and sent with activation
        /// requests. machineName is also used to decrypt the key and for the computer-name check.
        /// </summary>
        private readonly string processorId;
        private readonly string macAddress;
        private readonly string primaryVolumeSerial;
        private readonly string machineName;
        private readonly OperatingSystemInformation osInfo;
        private readonly VersionComparisonType versionComparisonType;

        public LicenseManager(string productId, string productVariantId, string productVersion, VersionComparisonType versionComparisonType = VersionComparisonType.MajorMinor)
        {
            this.productId = productId;
            this.productVariantId = productVariantId;
            this.productVersion = productVersion;
            this.versionComparisonType = versionComparisonType;

            try
            {
                this.macAddress = Hardware.MacAddress;
                this.processorId = Hardware.ProcessorId;
                this.primaryVolumeSerial = Hardware.PrimaryVolumeSerial;
                this.machineName = Environment.MachineName;
                this.osInfo = Hardware.OperatingSystemInformation;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }

        /// <summary>
        /// Returns null on any failure, including a null key or a failed decrypt or parse, so
        /// callers test the result instead of catching.
        /// </summary>
        private MachineLicenseModel DecryptLicenseKey(string key)
        {
            try
            {
                return JsonConvert.DeserializeObject<MachineLicenseModel>(StringEncryption.Decrypt(key, machineName.ToUpperInvariant(), productVariantId));
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// A missing or unreadable file becomes null, and GetMachineLicense then reports a message.
        /// </summary>
        private string ReadLicenseKey()
        {
            try
            {
                return IsolatedStorage.ReadFileAsString($"{productId}.licx");
            }
            catch (Exception ex)
            {
                return null;
            }
            
        }

        private void WriteLicenseKey(string key)
        {
            IsolatedStorage.WriteStringToFile($"{productId}.licx", key);
        }

        /// <summary>
        /// Returns true only when the stored key decrypts and passes ValidateMachineLicense; when
        /// it returns false, message holds the reason. If the license is inactive or flagged for
        /// validation, one online validation is tried. On success the method calls itself with
        /// attemptValidation false, so it re-reads the newly written key without looping. A failed
        /// online attempt does not fail this call: the older, locally valid model is still
        /// published.
        /// </summary>
        internal bool InitializeLicense(out string message, bool attemptValidation = true)
        {
            string refreshToken;
            MachineLicenseModel model = GetMachineLicense(out message);
            if (model is null)
            {
                return false;
            }

            bool valid = ValidateMachineLicense(model, out message);

            if (!valid)
            {
                return false;
            }

            if ((!model.Active || model.RequiresValidation) && attemptValidation)
            {
                // GetTokensAsync is later called with silent true, so this refresh token is used
                // without ever opening a login window.
                refreshToken = IsolatedStorage.ReadFileAsString(".refresh");
                // Blocks until the async validation finishes. Task.Run moves the work off the
                // caller's synchronization context, which, together with ConfigureAwait(false)
                // inside, avoids a deadlock on the UI thread.
                var result = Task.Run(() => ValidateAsync(refreshToken)).Result;
                if (result.Success)
                {
                    return InitializeLicense(out message, false);
                }

            }

            SetLicenseContext(model);

            return valid;
        }

        /// <summary>
        /// Asks the licensing API to revalidate the stored key and stores the key it returns. Trial
        /// licenses are validated without authentication. Other licenses need an access token, got
        /// silently from the refresh token, and fail with a message when none is available. Every
        /// exception, including API errors with their response content, becomes a FailureResult
        /// instead of being thrown.
        /// </summary>
        public async Task<ActivationResult> ValidateAsync(string refreshToken)
        {
            try
            {
                AuthManager am = new AuthManager();
                // Tokens are fetched before the trial check, although trial validation does not
                // use them.
                var tokens = await am.GetTokensAsync(refreshToken, true, false).ConfigureAwait(false);

                try
                {
                    string licenseKey = ReadLicenseKey();
                    var model = DecryptLicenseKey(licenseKey);

                    var api = RestService.For<ILicensingClient>(Constants.XRMS_API_BASE_URL);

                    // When the key is missing or fails to decrypt, model is null; the exception
                    // this raises is caught by the outer handler and returned as a failure.
                    if (model.IsTrial)
                    {
                        
                        var validateTrialModel = ValidateMachineLicenseModel.Create(model.Id, productVersion);
                        string result = await api.ValidateTrialLicenseAsync(model.Id, validateTrialModel).ConfigureAwait(false);
                        var validMachineLicenseModel = DecryptLicenseKey(result);
                        WriteLicenseKey(result);
                        return ActivationResult.SuccessResult(validMachineLicenseModel);
                    }

                    if (tokens is null || string.IsNullOrEmpty(tokens.AccessToken))
                    {
                        return ActivationResult.FailureResult("Access Token is empty.");
                    }

                    var validateModel = ValidateMachineLicenseModel.Create(model.Id, productVersion);
                    string resultKey = await api.ValidateLicenseAsync(model.Id, validateModel, $"Bearer {tokens.AccessToken}").ConfigureAwait(false);
                    var result2 = DecryptLicenseKey(resultKey);
                    WriteLicenseKey(resultKey);
                    return ActivationResult.SuccessResult(result2);
                }
                catch (ValidationApiException ex)
                {
                    // API validation problems are combined into one message that lists each field
                    // error.
                    return ActivationResult.FailureResult(ex.BuildValidationApiExceptionMessage());
                }
                catch (ApiException ex)
                {
                    // Uses the raw response body when there is one, otherwise the exception
                    // message.
                    return ActivationResult.FailureResult(ex.Content ?? ex.Message);
                }
            }
            catch (Exception ex)
            {
                return ActivationResult.FailureResult(ex.Message);
            }
        }

        /// <summary>
        /// Activates a paid license for this machine with a caller-supplied access token. The
        /// request carries the product ids, the version, and the hardware and OS details read in
        /// the constructor. The returned key is stored and published to the license context right
        /// away. Only Refit API exceptions are caught; a productId that is not in Guid format
        /// throws out of this method.
        /// </summary>
        public async Task<ActivationResult> ActivateAsync(string accessToken)
        {
            Guard.ArgumentNotNull(accessToken, nameof(accessToken));

            ActivateLicenseModel model = ActivateLicenseModel.Create(new Guid(productId), new Guid(productVariantId), productVersion, machineName, processorId, macAddress, primaryVolumeSerial, osInfo.Caption, osInfo.Version, osInfo.Is64bit);

            var api = RestService.For<ILicensingClient>(Constants.XRMS_API_BASE_URL);
            try
            {
                string licenseKey = await api.ActivateLicenseAsync(model, $"Bearer {accessToken}");
                var result = DecryptLicenseKey(licenseKey);
                WriteLicenseKey(licenseKey);
                SetLicenseContext(result);
                return ActivationResult.SuccessResult(result);
            }
            catch (ValidationApiException ex)
            {
                return ActivationResult.FailureResult(ex.BuildValidationApiExceptionMessage());
            }
            catch (ApiException ex)
            {
                return ActivationResult.FailureResult(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as ActivateAsync, but unauthenticated: the user is identified by contact
        /// details. phoneNumber is the only argument not checked for null.
        /// </summary>
        public async Task<ActivationResult> ActivateTrialAsync(string email, string name, string company, string phoneNumber)
        {
            Guard.ArgumentNotNull(email, nameof(email));
            Guard.ArgumentNotNull(company, nameof(company));
            Guard.ArgumentNotNull(name, nameof(name));

            ActivateTrialLicenseModel model = ActivateTrialLicenseModel.Create(email, name, company, phoneNumber, new Guid(productId), new Guid(productVariantId), productVersion, machineName, processorId, macAddress, primaryVolumeSerial, osInfo.Caption, osInfo.Version, osInfo.Is64bit);

            var api = RestService.For<ILicensingClient>(Constants.XRMS_API_BASE_URL);

            try
            {
                string licenseKey = await api.ActivateTrialLicenseAsync(model);

                var result = DecryptLicenseKey(licenseKey);
                WriteLicenseKey(licenseKey);
                SetLicenseContext(result);
                return ActivationResult.SuccessResult(result);
            }
            catch (ValidationApiException ex)
            {
                return ActivationResult.FailureResult(ex.BuildValidationApiExceptionMessage());
            }
            catch (ApiException ex)
            {
                return ActivationResult.FailureResult(ex.Message);
            }
        }

        /// <summary>
        /// ZalnoRoSecurityStrategyComplex then denies Write, Delete and Create requests while
        /// ForceReadOnly is set.
        /// </summary>
        public void ReadOnlyMode()
        {
            REV23LicenseContext.Instance.ForceReadOnly = true;
            REV23LicenseContext.Instance.RequiresValidation = false;
        }

        /// <summary>
        /// Copies the decrypted model into the shared license context that the rest of the
        /// application reads.
        /// </summary>
        internal void SetLicenseContext(MachineLicenseModel model)
        {
            REV23LicenseContext.Instance.Active = model.Active;
            REV23LicenseContext.Instance.IsTrial = model.IsTrial;
            REV23LicenseContext.Instance.ExpirationDate = model.ExpiresOn;
            REV23LicenseContext.Instance.RequiresValidation = model.RequiresValidation;
            REV23LicenseContext.Instance.IsSubscription = model.SubscriptionId.HasValue;
            REV23LicenseContext.Instance.SubscriptionNumber = model.SubscriptionNumber;
            REV23LicenseContext.Instance.SubscriptionStatus = model.SubscriptionStatus;

            // LocationCount is one base location plus the feature's numeric value. A missing
            // feature or a non-numeric value parses to 0, which gives 1; a value of "3" gives 4.
            string featureValue = model.Features.FirstOrDefault(f => f.FeatureId == new Guid(Constants.ADDITIONALSTUDIOS_FEATURE_ID))?.Value;
            int.TryParse(featureValue, out int locationCount);
            REV23LicenseContext.Instance.LocationCount = 1 + locationCount;
        }

        /// <summary>
        /// Returns null with a message when no key is stored or the key cannot be decrypted. A null
        /// key still goes through the decrypt step; when that step returns null, its message
        /// replaces the earlier one.
        /// </summary>
        private MachineLicenseModel GetMachineLicense(out string message)
        {

            MachineLicenseModel model = null;
            message = string.Empty;

            try
            {
                var key = ReadLicenseKey();
                if (key is null)
                {
                    message = "No key found in store.";
                }

                try
                {
                    model = DecryptLicenseKey(key);
                    if (model is null)
                    {
                        message = "Could not decrypt license model from key.";
                    }
                }
                catch (Exception exd)
                {
                    message = "Error while decrypting license model from key. " + exd.Message;
                }

                return model;

            }
            catch (Exception ex)
            {
                message = ex.Message;
                return null;
            }


        }

        /// <summary>
        /// Runs the checks in this order: machine name (case-insensitive), product id, variant id,
        /// expiry for trials or prepaid subscriptions, licensed version, and validation deadlines.
        /// The first check that fails sets message and returns false. Expiry is checked only when
        /// ExpiresOn has a value, so a trial with no expiry date never expires here.
        /// </summary>
        private bool ValidateMachineLicense(MachineLicenseModel model, out string message)
        {

            message = null;
            if (!model.ComputerName.Equals(machineName, StringComparison.InvariantCultureIgnoreCase))
            {
                message = "Computer name does not match. Expected " + model.ComputerName + ", actual is " + machineName + ".";
                return false;
            }
            else if (model.ProductId != new Guid(productId))
            {
                message = $"Product ID does not match. Expected {model.ProductId}, actual is {productId}.";
                return false;
            }
            else if (model.ProductVariantId != new Guid(productVariantId))
            {
                message = $"Product Variant ID does not match. Expected {model.ProductVariantId}, actual is {productVariantId}.";
                return false;
            }
            else if (model.IsTrial)
            {
                if (model.ExpiresOn.HasValue)
                {
                    if (model.ExpiresOn.Value < DateTime.UtcNow)
                    {
                        message = $"Trial version expired on {model.ExpiresOn}.";
                        return false;
                    }
                }
            }
            else if (model.SubscriptionId.HasValue)
            {
                if (model.ExpiresOn.HasValue)
                {
                    if (model.ExpiresOn.Value < DateTime.UtcNow)
                    {
                        message = $"Prepaid subscription expired on {model.ExpiresOn}.";
                        return false;
                    }
                }
            }

            // ValidationVersion takes priority over ActivationVersion when present, so a
            // revalidated key can change which versions it covers.
            if (!(VersionIsValid(model.ValidationVersion ?? model.ActivationVersion, productVersion)))
            {
                message = "Not authorized for this product version. Expected less than or equal to " + (model.ValidationVersion ?? model.ActivationVersion) + ", actual is " + productVersion + ".";
                return false;
            }
            else if (model.RequiresValidation)
            {
                // Uses the activation date when the key has never been validated.
                DateTime validatedOnDate = model.ValidatedOn.HasValue ? model.ValidatedOn.GetValueOrDefault() : model.ActivatedOn.Value;
                // Days counts whole days rounded toward zero, so 4 days and 23 hours counts as 4.
                int daysToValidate = (DateTime.UtcNow - validatedOnDate).Days;

                if (model.SubscriptionId.HasValue || model.IsTrial)
                {
                   // Trials and subscriptions pass for up to 4 whole days after the last
                   // validation and fail from day 5.
                   if(daysToValidate >= 5)
                    {
                        message = $"You're on a trial or subscription and it's been {daysToValidate} days since last validation.";
                        return false;
                    }
                }

                // Any license flagged for validation also fails once the server-set NextValidation
                // time has passed.
                if (model.NextValidation.HasValue)
                {
                    if (model.NextValidation.Value < DateTime.UtcNow)
                    {
                        message = $"License should have validated by {model.NextValidation.Value}.";
                        return false;
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Compares only the parts chosen by versionComparisonType; in the Major and MajorMinor
        /// modes the license passes when its version is at least the product's. With MajorMinor,
        /// license 2.3.0 and product 2.3.7 reduce to 2.3 against 2.3 and pass, while product 2.4
        /// fails. Exact needs every component to match, so 2.3 and 2.3.0 differ. A null or empty
        /// string returns false.
        /// </summary>
        private bool VersionIsValid(string licenseVersionString, string productVersionString)
        {
            try
            {
                Version licenseVersion = new Version(licenseVersionString);
                Version productVersion = new Version(productVersionString);

                if (this.versionComparisonType == VersionComparisonType.Exact)
                {
                    return licenseVersion.Equals(productVersion);
                }
                else if (versionComparisonType == VersionComparisonType.Major)
                {
                    Version licenseMajorVersion = new Version(licenseVersion.Major, 0);
                    Version productMajorVersion = new Version(productVersion.Major, 0);

                    return licenseMajorVersion >= productMajorVersion;
                }
                else if (versionComparisonType == VersionComparisonType.MajorMinor)
                {
                    Version licenseMajorMinorVersion = new Version(licenseVersion.Major, licenseVersion.Minor);
                    Version productMajorMinorVersion = new Version(productVersion.Major, productVersion.Minor);
                    return licenseMajorMinorVersion >= productMajorMinorVersion;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }

            return false;
        }
    }
}
