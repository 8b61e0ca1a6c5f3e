/*
 * Note linked to one Service through the ServiceNote association; its location attribute carries a
 * criterion that matches notes whose service is at the current location or that are marked visible
 * to all locations.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [LocationContextCriteria("Service.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    public class ServiceNote : ZalnoRoNote
    {
        public ServiceNote(Session session) : base(session) { }

        Service fService;
        [Association("ServiceNote")]
        public Service Service
        {
            get { return fService; }
            set { SetPropertyValue<Service>("Service", ref fService, value); }
        }
    }
}
