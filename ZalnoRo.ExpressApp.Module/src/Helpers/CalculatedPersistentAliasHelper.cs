using System;
using System.Reflection;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module
{
    /// <summary>
    /// Gives the property a persistent alias taken from a static string property of the class, so
    /// the alias can be built in code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class CalculatedPersistentAliasAttribute : Attribute
    {
        public CalculatedPersistentAliasAttribute(string propertyName, string aliasPropertyName)
        {
            PropertyName = propertyName;
            AliasPropertyName = aliasPropertyName;
        }

        public string PropertyName { get; }

        public string AliasPropertyName { get; }
    }

    public static class CalculatedPersistentAliasHelper
    {
        /// <summary>
        /// Adds a PersistentAlias to each member that a CalculatedPersistentAlias names.
        /// </summary>
        public static void CustomizeTypesInfo(ITypesInfo typesInfo)
        {
            foreach (var type in typeof(CalculatedPersistentAliasHelper).Assembly.GetTypes())
            {
                foreach (CalculatedPersistentAliasAttribute attribute in type.GetCustomAttributes(typeof(CalculatedPersistentAliasAttribute), false))
                {
                    var aliasProperty = type.GetProperty(attribute.AliasPropertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                    var member = typesInfo.FindTypeInfo(type)?.FindMember(attribute.PropertyName);
                    if (aliasProperty != null && member != null)
                    {
                        member.AddAttribute(new PersistentAliasAttribute((string)aliasProperty.GetValue(null, null)));
                    }
                }
            }
        }
    }
}
