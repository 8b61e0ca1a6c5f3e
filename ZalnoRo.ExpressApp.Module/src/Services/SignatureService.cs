/*
 * Abstract service whose subclasses handle the consent form for a Service, with a flag to skip the
 * agreement, and return a bool.
 */
using DevExpress.ExpressApp;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Services
{
    public abstract class SignatureService : BaseService
    {
        public SignatureService(XafApplication application, IObjectSpace objectSpace) : base(application, objectSpace) { }

        public abstract bool SignConsentForm(Service service, bool skipAgreement);
    }
}
