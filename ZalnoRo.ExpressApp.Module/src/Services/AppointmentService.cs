/*
 * Abstract service that declares Reschedule, which takes a new start time plus an optional
 * rescheduled appointment, duration and resource id; each subclass supplies the behaviour.
 */
using DevExpress.ExpressApp;
using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Services
{
    public abstract class AppointmentService : BaseService
    {
        public AppointmentService(XafApplication application, IObjectSpace objectSpace) : base(application, objectSpace) { }
        public abstract void Reschedule(DateTime newStart, RescheduledAppointment rescheduledAppointment = null, TimeSpan? duration = null, object resourceId = null);
    }
}
