/*
 * Supplies the license that LicenseManager.Validate asks for. It reads the licensed type's static
 * DeveloperKey property by reflection and wraps its value in a REV23IdentificationLicense.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace RENSATIX.Identification.Licensing
{
    internal class REV23LicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            try
            {
                return REV23IdentificationLicense.CreateLicense(GetDeveloperKey(type));
            }
            catch (LicenseException exception)
            {
                // When allowExceptions is false, a missing DeveloperKey property produces an
                // evaluation license instead of an exception.
                if (allowExceptions)
                    throw exception;
                return REV23IdentificationLicense.CreateEvaluationLicense();
            }
        }

        private string GetDeveloperKey(Type type)
        {
            PropertyInfo propInfo = type.GetProperty("DeveloperKey");

            if (propInfo == null)
                throw new LicenseException(type, null, "The licensed control does not contain a DeveloperKey static field. Contact the developer for assistance.");

            // Read with a null target, so the property must be static. A value that is not a
            // string becomes null.
            return propInfo.GetValue(null, null) as string;
        }
    }
}
