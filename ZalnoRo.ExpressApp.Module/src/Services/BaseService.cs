/*
 * Holds the XafApplication and object space that every derived service works with; both are set
 * once in the constructor and are read-only afterwards.
 */
using DevExpress.ExpressApp;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Services
{
    public class BaseService
    {
        public XafApplication Application { get; }
        public IObjectSpace ObjectSpace { get; }
        public BaseService(XafApplication application, IObjectSpace objectSpace)
        {
            Application = application;
            ObjectSpace = objectSpace;
        }
    }
}
