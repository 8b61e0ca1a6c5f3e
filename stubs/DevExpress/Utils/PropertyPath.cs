// Part of the DevExpress stand-in (not served by any registry): reads a dotted member path
// ("Customer.FirstName") from a row for the scheduler mappings and the report data members.
using System;
using System.ComponentModel;

namespace DevExpress.Utils
{
    internal static class PropertyPath
    {
        /// <summary>Null when a step is null or the path is empty; an unknown member throws.</summary>
        public static object GetValue(object row, string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            object value = row;
            foreach (var name in path.Split('.'))
            {
                if (value == null)
                    return null;
                var property = TypeDescriptor.GetProperties(value)[name];
                if (property == null)
                    throw new InvalidOperationException(string.Format("'{0}' has no member '{1}' (path '{2}').", value.GetType().Name, name, path));
                value = property.GetValue(value);
            }
            return value;
        }
    }
}
