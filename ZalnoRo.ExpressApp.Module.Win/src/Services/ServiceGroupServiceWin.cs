using System.Windows.Forms;
using DevExpress.ExpressApp;
using View = DevExpress.ExpressApp.View;
using ZalnoRo.ExpressApp.Module.Services;


namespace ZalnoRo.ExpressApp.Module.Win.Services
{
    /// <summary>
    /// Keeps the owning control and view for dialogs this service shows.
    /// </summary>
    public class ServiceGroupServiceWin : ServiceGroupService
    {
        private readonly Control owner;
        private readonly View view;

        public ServiceGroupServiceWin(XafApplication application, IObjectSpace objectSpace, View view, Control owner) :
            base(application,
                objectSpace)
        {
            this.owner = owner;
            this.view = view;
        }

        /// <summary>
        /// The service group popups of the appointment, queue and dashboard controllers create the
        /// services themselves; this service adds nothing to them.
        /// </summary>
        public override void StartServiceGroup() {
        }
    }
}
