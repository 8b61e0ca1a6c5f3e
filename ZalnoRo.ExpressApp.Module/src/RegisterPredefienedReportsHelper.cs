/*
 * Finds report classes in the assembly that holds this helper and describes each one as a
 * predefined report. A type is kept only if it derives from XtraReport and carries
 * RegisterReportAttribute. The attribute's caption, data type, parameters type and in-place flag
 * are copied into a PredefinedReportDataContainer.
 */
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.XtraReports.UI;
using RENSATIX.Encryption;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZalnoRo.ExpressApp.Module.Reports;

namespace ZalnoRo.ExpressApp.Module
{
    //This class registers reports included with this module automatically. 
    public static class RegisterPredefienedReportsHelper
    {

        static Assembly CurrentAssembly
        {
            get { return Assembly.GetExecutingAssembly(); }
        }

        public static IEnumerable<PredefinedReportDataContainer> FindReports()
        {
            List<PredefinedReportDataContainer> list = new List<PredefinedReportDataContainer>();
            // Every type in the executing assembly is scanned each time the method is called.
            foreach (System.Type t in CurrentAssembly.GetTypes())
            {
                //Check if the class is a report
                if(typeof(XtraReport).IsAssignableFrom(t))
                {
                    //check if it has a RegisterReport attribute
                    object[] ob = t.GetCustomAttributes(typeof(RegisterReportAttribute), false);
                    // The inherit flag is false, so an attribute placed only on a base report
                    // class does not register its subclasses. If several attributes are present,
                    // only the first is read.
                    if(ob.Count()>0)
                    {
                        var regAttr = (ob[0] as RegisterReportAttribute);
                        list.Add(new PredefinedReportDataContainer(
                            reportType: t,
                            reportCaption: regAttr.DisplayName,
                            dataType: regAttr.DataType,
                            writeCriteriaParameter: regAttr.ParametersObjectType,
                            hasReportSource: regAttr.InplaceReport
                            ));
                    }
                }
            }
            // Returns an empty list when no type qualifies.
            return list;
        }
    }
}
