/*
 * A License whose IsEvaluation flag is fixed at construction. The key passed in is compared with
 * tempKey, and any other key yields an evaluation license. REV23LicenseProvider creates instances
 * through CreateLicense and CreateEvaluationLicense.
 */
using System;
using System.ComponentModel;

namespace RENSATIX.Identification.Licensing
{
    public class REV23IdentificationLicense : License
    {
        protected internal static readonly string tempKey = "YOUR-LICENSE-KEY";
        readonly string licenseKey;

        public override string LicenseKey => licenseKey;

        /// <summary>
        /// Has no setter, so it is set only in the constructor, and it stays false only when
        /// VerifyKey succeeds.
        /// </summary>
        public bool IsEvaluation { get; }

        public REV23IdentificationLicense(string licenseKey)
        {
            this.licenseKey = licenseKey;

            if (!VerifyKey())
                IsEvaluation = true;
        }

        private bool VerifyKey()
        {
            return (licenseKey == tempKey);
        }

        internal static REV23IdentificationLicense CreateEvaluationLicense()
        {
            return new REV23IdentificationLicense(String.Empty);
        }

        internal static REV23IdentificationLicense CreateLicense(string developerKey)
        {
            return new REV23IdentificationLicense(developerKey);
        }

        bool _disposed; // To detect redundant calls

        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only records that disposal happened; no resources are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    _disposed = true;
                }
            }
        }
    }
}
