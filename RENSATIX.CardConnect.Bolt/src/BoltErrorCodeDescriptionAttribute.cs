/*
 * Attaches a description and a BoltErrorCodeType to enum fields. Several may be placed on one
 * field, and both values are fixed at construction.
 */
using System;

namespace RENSATIX.CardConnect.Bolt
{
    /// <summary>
    /// Internal and sealed, so only this assembly can apply it or read it by type.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = false, AllowMultiple = true)]
    sealed class BoltErrorCodeDescriptionAttribute : Attribute
    {
        readonly string description;
        readonly BoltErrorCodeType errorCodeType;

        public BoltErrorCodeDescriptionAttribute(string description, BoltErrorCodeType errorCodeType)
        {
            this.description = description;
            this.errorCodeType = errorCodeType;
        }

        public string Description => description;
        public BoltErrorCodeType ErrorCodeType => errorCodeType;
    }
}
