/*
 * Abstract service whose subclasses sign a deposit agreement for a DepositCredit and report the
 * outcome as a DepositSignatureResult.
 */
using DevExpress.ExpressApp;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Services
{
    public abstract class DepositService : BaseService
    {
        public DepositService(XafApplication application, IObjectSpace objectSpace) : base(application, objectSpace) { }
        public abstract DepositSignatureResult SignDepositAgreement(DepositCredit deposit);
    }
}
