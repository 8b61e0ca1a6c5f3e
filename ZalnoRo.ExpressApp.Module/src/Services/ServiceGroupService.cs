/*
 * Abstract service exposing a parameterless StartServiceGroup; its constructor is protected, so
 * only derived classes can create it.
 */
using DevExpress.ExpressApp;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Services
{
    public abstract class ServiceGroupService : BaseService
    {
        protected ServiceGroupService(XafApplication application, IObjectSpace objectSpace) : base(application, objectSpace) { }

        public abstract void StartServiceGroup();
    }
}
