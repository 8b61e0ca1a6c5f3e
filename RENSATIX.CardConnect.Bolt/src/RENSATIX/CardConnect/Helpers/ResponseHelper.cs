/*
 * Turns Bolt error and status codes into readable text by reading attributes placed on the enum
 * members.
 */
using System;
using System.ComponentModel;
using System.Linq;
using RENSATIX.CardConnect.Bolt;

namespace RENSATIX.CardConnect.Helpers
{
    public static class ResponseHelper
    {
        /// <summary>
        /// The description of a Bolt error code; a code without one gives its number.
        /// </summary>
        public static (BoltErrorCodeType Type, string Description) GetBoltErrorDescription(BoltErrorCode errorCode)
        {
            var attribute = GetAttribute<BoltErrorCodeDescriptionAttribute>(errorCode);
            // For example, TerminalInUse gives (Terminal, "Terminal in use"), while
            // (BoltErrorCode)3 has no member and gives (Api, "3").
            return attribute == null ? (BoltErrorCodeType.Api, errorCode.ToString()) : (attribute.ErrorCodeType, attribute.Description);
        }

        public static string GetBoltStatusCodeDescription(BoltStatusCode statusCode)
        {
            // Uses the standard DescriptionAttribute; without one the member name, or the number
            // for an undefined value, is returned.
            return GetAttribute<DescriptionAttribute>(statusCode)?.Description ?? statusCode.ToString();
        }

        static T GetAttribute<T>(Enum value) where T : Attribute
        {
            // ToString gives the member name that GetField looks up; an undefined value's digits
            // match no field, so the null-conditional yields null.
            return value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(T), false).Cast<T>().FirstOrDefault();
        }
    }
}
