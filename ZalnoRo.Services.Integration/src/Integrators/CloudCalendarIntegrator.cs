/*
 * Integrator that keeps a unit of work together with one location employee, and the employee is
 * reloaded inside that unit of work.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Managers;
using ZalnoRo.Services.Core;


namespace ZalnoRo.Services.Integration.Integrators {
    public class CloudCalendarIntegrator : IntegratorBase {
        private readonly ZalnoRo.ExpressApp.Module.Entities.LocationEmployee locationEmployee;
        private readonly UnitOfWork unitOfWork;
        public CloudCalendarIntegrator(UnitOfWork unitOfWork, ZalnoRo.ExpressApp.Module.Entities.LocationEmployee locationEmployee) {
            this.unitOfWork = unitOfWork;
            // The object is fetched again by its Oid, so that the stored instance belongs to this
            // unitOfWork rather than to the session the caller's object came from.
            this.locationEmployee = unitOfWork.GetObjectByKey<ZalnoRo.ExpressApp.Module.Entities.LocationEmployee>(locationEmployee.Oid);
        }
    }
}
