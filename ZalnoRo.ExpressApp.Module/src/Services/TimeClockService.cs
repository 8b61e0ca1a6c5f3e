/*
 * Finds who is clocked in at a location and may share tips. The query looks for time entries at
 * that location with no clock-out time whose employee has a link to the same location with
 * AllowTipShare set. It can optionally exclude one employee and returns the employee of each
 * matching entry.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Services;

public class TimeClockService : BaseService
{
    public TimeClockService(XafApplication application, IObjectSpace objectSpace)
        : base(application, objectSpace)
    {
    }

    public IList<Employee> GetClockedInTipShareUsers(Location location, Employee excludeEmployee = null)
    {
        // The location key is passed twice because the criteria has two placeholders, one for the
        // employee link and one for the entry's own location.
        CriteriaOperator criteria = CriteriaOperator.Parse(
            "Employee.Locations[Location.Oid = ? And AllowTipShare = True] And [ClockOutDateTime] Is Null And [Location.Oid] = ?",
            location.Oid,
            location.Oid);

        if (excludeEmployee != null)
        {
            criteria = new GroupOperator(
                GroupOperatorType.And,
                criteria,
                new BinaryOperator("Employee.Oid", excludeEmployee.Oid, BinaryOperatorType.NotEqual));
        }

        // Returns one item per matching time entry, not per distinct employee.
        return ObjectSpace.GetObjects<EmployeeTimeEntry>(criteria)
            .Select(x => x.Employee)
            .ToList();
    }
}
