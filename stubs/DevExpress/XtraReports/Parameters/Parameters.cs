// Stand-in for DevExpress XtraReports parameters (not served by any registry): values the report
// and its expressions read, with their look-up settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; } = typeof(string);
        public object Value { get; set; }
        public bool MultiValue { get; set; }
        public bool Visible { get; set; } = true;
        public LookUpSettings LookUpSettings { get; set; }

        /// <summary>The value as text (the designer's serialized form), converted to Type when set.</summary>
        public string ValueInfo
        {
            get { return Convert.ToString(Value); }
            set { Value = Type == typeof(Guid) ? (object)new Guid(value) : Convert.ChangeType(value, Type, System.Globalization.CultureInfo.InvariantCulture); }
        }
    }

    public class ParameterCollection : List<Parameter>
    {
        public Parameter this[string name] { get { return this.FirstOrDefault(p => p.Name == name); } }
    }

    public abstract class LookUpSettings { }

    public class LookUpValue
    {
        public LookUpValue(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    public class StaticListLookUpSettings : LookUpSettings
    {
        public List<LookUpValue> LookUpValues { get; } = new List<LookUpValue>();
    }

    public class DynamicListLookUpSettings : LookUpSettings
    {
        public object DataSource { get; set; }
        public object DataAdapter { get; set; }
        public string DataMember { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }
}
