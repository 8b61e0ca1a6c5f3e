/*
 * Provides a main-window Record Walkout action that opens a walkout entry popup with its own
 * object space and saves the walkout when the popup is accepted.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class QuickActionsViewController : WindowController
    {
        public QuickActionsViewController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void popupWindowShowActionQuickWalkout_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // A separate object space keeps an unsaved walkout out of the main window's data if
            // the popup is cancelled.
            var objectSpace = Application.CreateObjectSpace(typeof(Entities.Walkout));
            var newObject = objectSpace.CreateObject<Entities.Walkout>();
            e.View = Application.CreateDetailView(objectSpace, "Walkout_DetailView_QuickWalkout", true, newObject);
        }

        private void popupWindowShowActionQuickWalkout_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            e.PopupWindowView.ObjectSpace.CommitChanges();
            // Only the walkout list needs reloading to show the new record; other views in the
            // main window are left as they are.
            if (Window.View.Id == "Walkout_ListView") { Window.View.ObjectSpace.Refresh(); }
        }
    }
}
