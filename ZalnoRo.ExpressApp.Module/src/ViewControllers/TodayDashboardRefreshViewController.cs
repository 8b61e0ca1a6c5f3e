/*
 * Keeps two child list views of a dashboard current when data is committed elsewhere. On
 * activation it waits for each dashboard item's control so it can find the child views, and it
 * hooks every object space the application creates afterwards. Any hooked commit refreshes the
 * "Service_ListView_Today" view. Commits from appointment views also refresh the agenda view.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public class TodayDashboardRefreshViewController: ViewController<DashboardView>
    {
        /// <summary>
        /// The service view refreshed after any hooked commit.
        /// </summary>
        View dependentView;
        /// <summary>
        /// Refreshed only when a commit comes from an appointment list or detail view.
        /// </summary>
        View agendaView;
        public TodayDashboardRefreshViewController()
        {
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            foreach (var item in View.GetItems<DevExpress.ExpressApp.Editors.DashboardViewItem>())
            {
                // Inner views exist only once the controls are created, so discovery waits for
                // this event.
                item.ControlCreated += ViewItem_ControlCreated;
            }

            Application.ObjectSpaceCreated += Application_ObjectSpaceCreated;
        }

        void Application_ObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e)
        {
            e.ObjectSpace.Committed += ObjectSpace_Committed;
            e.ObjectSpace.Disposed += ObjectSpace_Disposed;
        }

        /// <summary>
        /// Drops the Committed hook so disposed spaces stop reaching the refresh handler.
        /// </summary>
        void ObjectSpace_Disposed(object sender, EventArgs e)
        {
            ((IObjectSpace)sender).Committed -= ObjectSpace_Committed;
        }

        void ViewItem_ControlCreated(object sender, EventArgs e)
        {
            if (((DevExpress.ExpressApp.Editors.DashboardViewItem)sender).InnerView is ObjectView childView)
            {
                if (childView.Id == "Service_ListView_Today")
                {
                    dependentView = childView;
                    // Returning early leaves the service view's own object space unhooked on this
                    // path.
                    return;
                }
                else if (childView.Id == "Appointment_ListView_Agenda_Today")
                {
                    agendaView = childView;
                }
                childView.ObjectSpace.Committed += ObjectSpace_Committed;
            }
        }

        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            if (dependentView != null)
            {
                dependentView.ObjectSpace.Refresh();
            }
            // For example, a commit from Appointment_DetailView refreshes both views, while one
            // from any other view refreshes only the service view.
            if (sender is DevExpress.ExpressApp.Xpo.XPObjectSpace objectSpace)
            {
                if (objectSpace.Owner is DevExpress.ExpressApp.View view)
                {
                    if (view.Id  == "Appointment_ListView" || view.Id == "Appointment_DetailView")
                    {
                        agendaView?.ObjectSpace?.Refresh();
                    }
                }
            }
        }

        protected override void OnDeactivated()
        {
            Application.ObjectSpaceCreated -= Application_ObjectSpaceCreated;
            foreach (var item in View.GetItems<DevExpress.ExpressApp.Editors.DashboardViewItem>())
            {
                item.ControlCreated -= ViewItem_ControlCreated;
            }
            dependentView = null;
            base.OnDeactivated();
        }
    }
}
