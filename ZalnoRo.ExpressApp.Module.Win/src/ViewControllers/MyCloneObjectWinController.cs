using DevExpress.ExpressApp;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.DashboardWin;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.Persistent.BaseImpl;
using DevExpress.DashboardCommon;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    /// <summary>
    /// Customizes how a cloned object is shown: a dashboard cloned from a list view is renamed and
    /// opened in the dashboard designer, and any other clone is left to the base controller.
    /// </summary>
    public class MyCloneObjectWinController : ZalnoRo.ExpressApp.Module.ViewControllers.MyCloneObjectController
    {
        protected override void OnCustomShowClonedObject(DevExpress.ExpressApp.CloneObject.CustomShowClonedObjectEventArgs showClonedObjectArgs)
        {
            if (View is ListView && showClonedObjectArgs.ClonedObject is DashboardData)
            {
                var clonedObj = (DashboardData)showClonedObjectArgs.ClonedObject;
                var dashboard = clonedObj.LoadDashboard();
                // For example, a dashboard titled "Sales" becomes "Copy of Sales", and the stored
                // Title is synced before the layout is saved back.
                dashboard.Title.Text = "Copy of " + dashboard.Title.Text;
                clonedObj.Title = dashboard.Title.Text;
                clonedObj.SaveDashboard(dashboard);

                var ctrl = Frame.GetController<WinShowDashboardDesignerController>();
                
                if (ctrl != null)
                {
                    ctrl.ShowDesigner(this.View.ObjectSpace, typeof(DashboardData), clonedObj);
                    showClonedObjectArgs.TargetObjectSpace.CommitChanges();
                    base.ObjectSpace.Refresh();
                }

                // Handled is set even when the designer controller is missing, so the base display
                // never runs for dashboard clones made from a list view.
                showClonedObjectArgs.Handled = true;
            }
            else
                base.OnCustomShowClonedObject(showClonedObjectArgs);    
        }
    }
}
