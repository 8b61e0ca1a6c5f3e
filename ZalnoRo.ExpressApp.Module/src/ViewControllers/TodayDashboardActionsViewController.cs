/*
 * Adds creation and viewing shortcuts to dashboard views: new sale, new walk-in, queued walk-in,
 * the appointments list and news. OnActivated makes each action depend on the current user's
 * permission for its entity type, and makes the queued walk-in also depend on the current
 * location's setting. Each shortcut works in its own new object space. A Committed handler on that
 * object space then refreshes the dashboard's embedded views, or for news recomputes the unread
 * icon, so saved changes show without reopening the dashboard.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp.Editors;
using DevExpress.Data.Filtering;
using System.Linq;
using DevExpress.ExpressApp.Security;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class TodayDashboardActionsViewController : ViewController
    {
        public TodayDashboardActionsViewController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Each action gets a "Security" key in its Active list; XAF shows an action only when
            // every key is true, so the queue action below can also be switched off by a second
            // key.
            simpleActionPopoutScheduler.Active["Security"] = SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Appointment), SecurityOperations.Read));
            simpleActionQuickSale.Active["Security"] = SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(CustomerInvoice), SecurityOperations.Create));
            simpleActionQuickService.Active["Security"] = SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(Service), SecurityOperations.Create));
            simpleActionQuickWalkInQueue.Active["Security"] = SecuritySystem.IsGranted(new PermissionRequest(View.ObjectSpace, typeof(ServiceQueueItem), SecurityOperations.Create));
            var location = ObjectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            // If the current location id matches no Location, the ServiceQueueEnabled key is never
            // set, and only the permission check decides whether the queue action is shown.
            if (location != null)
            {
                simpleActionQuickWalkInQueue.Active["ServiceQueueEnabled"] = location.EnableServiceQueue;
            }
            // Runs on every activation so the news icon matches the unread count whenever the
            // dashboard opens.
            UpdateNewsFeedImage();
        }

        /// <summary>
        /// Only the icon is swapped, and the news action stays available either way. For example, 2
        /// unread items give BO_NewsFeed, and 0 give BO_NewsFeed_Disabled.
        /// </summary>
        private void UpdateNewsFeedImage()
        {
            var unreadCount = ObjectSpace.GetObjectsCount(typeof(NewsFeed), CriteriaOperator.Parse("[IsRead] = False"));
            simpleActionNews.ImageName = unreadCount > 0 ? "BO_NewsFeed" : "BO_NewsFeed_Disabled";
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// Opens the appointment list in a separate window through ShowViewStrategy instead of
        /// e.ShowViewParameters, so it is not shown in a modal window.
        /// </summary>
        private void simpleActionPopoutScheduler_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var newObjectSpace = Application.CreateObjectSpace(typeof(Entities.Appointment));
            // Refreshing each dashboard item's inner object space makes records saved in the
            // popout visible on the dashboard; the null checks skip items with no inner view or
            // object space.
            newObjectSpace.Committed += (s, e2) => {
                if (View is DashboardView dashboardView)
                {
                    dashboardView.GetItems<DashboardViewItem>().ToList().ForEach(di =>
                    {
                        di.InnerView?.ObjectSpace?.Refresh();
                    });
                }
            };
            var showViewParameters = new ShowViewParameters
            {
                CreatedView = Application.CreateListView(newObjectSpace, typeof(Entities.Appointment), true),
                TargetWindow = TargetWindow.NewWindow,
                NewWindowTarget = DevExpress.ExpressApp.NewWindowTarget.Separate,
                CreateAllControllers = true
            };
            Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(null, null));
        }

        /// <summary>
        /// Creates a new invoice in its own object space, so discarding the dialog leaves the
        /// dashboard's object space untouched.
        /// </summary>
        private void simpleActionQuickSale_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var newObjectSpace = Application.CreateObjectSpace(typeof(Entities.CustomerInvoice));
            // This is the same dashboard refresh as the scheduler popout, and it runs once the
            // invoice is saved.
            newObjectSpace.Committed += (s, e2) => {
                if (View is DashboardView dashboardView)
                {
                    dashboardView.GetItems<DashboardViewItem>().ToList().ForEach(di =>
                    {
                        di.InnerView?.ObjectSpace?.Refresh();
                    });
                }
            };
            var newObject = newObjectSpace.CreateObject<Entities.CustomerInvoice>();
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(newObjectSpace, newObject);
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            e.ShowViewParameters.Context = TemplateContext.View;
            e.ShowViewParameters.CreateAllControllers = true;
            // DialogController supplies the accept and cancel buttons for the modal window that
            // holds the new object.
            e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
        }

        /// <summary>
        /// Follows the same flow as a quick sale, but for a new Service record.
        /// </summary>
        private void simpleActionQuickService_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var newObjectSpace = Application.CreateObjectSpace(typeof(Entities.Service));
            newObjectSpace.Committed += (s, e2) => {
                if (View is DashboardView dashboardView)
                {
                    dashboardView.GetItems<DashboardViewItem>().ToList().ForEach(di =>
                    {
                        di.InnerView?.ObjectSpace?.Refresh();
                    });
                }
            };
            var newObject = newObjectSpace.CreateObject<Entities.Service>();
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(newObjectSpace, newObject);
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            e.ShowViewParameters.Context = TemplateContext.View;
            e.ShowViewParameters.CreateAllControllers = true;
            e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
        }

        /// <summary>
        /// Follows the same modal flow as a quick sale, but for a ServiceQueueItem, and it is shown
        /// with the PopupWindow template context instead of View.
        /// </summary>
        private void simpleActionQuickWalkInQueue_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var newObjectSpace = Application.CreateObjectSpace(typeof(Entities.ServiceQueueItem));
            newObjectSpace.Committed += (s, e2) => {
                if (View is DashboardView dashboardView)
                {
                    dashboardView.GetItems<DashboardViewItem>().ToList().ForEach(di =>
                    {
                        di.InnerView?.ObjectSpace?.Refresh();
                    });
                }
            };
            var newObject = newObjectSpace.CreateObject<ServiceQueueItem>();
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(newObjectSpace, newObject);
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            e.ShowViewParameters.Context = TemplateContext.PopupWindow;
            e.ShowViewParameters.CreateAllControllers = true;
            e.ShowViewParameters.Controllers.Add(Application.CreateController<DialogController>());
        }

        /// <summary>
        /// Opens unread news in a new window; when items are saved there, for example after being
        /// marked read, the Committed handler recomputes the dashboard's news icon.
        /// </summary>
        private void simpleActionNews_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var newObjectSpace = Application.CreateObjectSpace(typeof(NewsFeed));
            newObjectSpace.Committed += (s, e2) => {
                // Skips the icon update if this controller no longer has an object space to count
                // with.
                if (ObjectSpace != null)
                {
                    UpdateNewsFeedImage();
                }
            };
            // In server data access mode, filtering and loading are left to the data store; the
            // criteria entry named UnreadOnly limits the list to items whose IsRead is false.
            var collectionCriteria = new CollectionSource(newObjectSpace, typeof(NewsFeed), CollectionSourceDataAccessMode.Server, CollectionSourceMode.Normal);
            collectionCriteria.Criteria["UnreadOnly"] = new BinaryOperator(nameof(NewsFeed.IsRead), false);
            var showViewParameters = new ShowViewParameters
            {
                CreatedView = Application.CreateListView(Application.FindListViewId(typeof(NewsFeed)), collectionCriteria, false),
                TargetWindow = TargetWindow.NewWindow,
                Context = TemplateContext.PopupWindow,
                NewWindowTarget = NewWindowTarget.Default,
                CreateAllControllers = true
            };
            Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(null, null));
        }
    }
}
