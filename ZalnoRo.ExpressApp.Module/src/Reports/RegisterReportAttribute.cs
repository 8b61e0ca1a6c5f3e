/*
 * Marks a class as a report to register, carrying a display name plus an optional data type,
 * parameters object type and in-place flag. All values are fixed by the constructor, since the
 * setters are private. At most one may be applied per class, and subclasses do not inherit it.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Reports
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class RegisterReportAttribute : Attribute
    {
        public string DisplayName { get; private set; }
        public Type DataType { get; private set; }
        public Type ParametersObjectType { get; private set; }
        public bool InplaceReport { get; private set; }

        public RegisterReportAttribute(string displayName, Type dataType = null, Type parametersObjectType = null, bool isInplaceReport = false)
        {
            this.DisplayName = displayName;
            this.DataType = dataType;
            this.ParametersObjectType = parametersObjectType;
            this.InplaceReport = isInplaceReport;
        }
    }
}
