/*
 * Base for root list views of Appointment that limit what the scheduler shows according to a
 * permission. On activation, users without SchedulerResourceVisibilityPermissionRequest see only
 * appointments that list them as an employee or list no employees. When the scheduler editor
 * creates its resource data source, the resources are sorted and then filtered. Subclasses can
 * override GetResources and FilterResources to handle other data source types.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Security;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public abstract class SchedulerFilterResourcesListViewControllerBase : ViewController
    {
        /// <summary>
        /// Kept so that OnDeactivated detaches from the same editor it subscribed to.
        /// </summary>
        private SchedulerListEditorBase schedulerListEditorCore;

        public SchedulerFilterResourcesListViewControllerBase()
        {
            TargetObjectType = typeof(Appointment);
            TargetViewType = ViewType.ListView;
            TargetViewNesting = Nesting.Root;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            if (!SecuritySystem.IsGranted(new SchedulerResourceVisibilityPermissionRequest()))
            {
                FilterActivities(CriteriaOperator.Parse(@"Employees[Oid = CurrentUserId()] Or Employees.Count() = 0"));
            }

            // If the editor is not a scheduler editor, activities are still filtered but resources
            // are left untouched.
            schedulerListEditorCore = ((ListView)View).Editor as SchedulerListEditorBase;
            if (schedulerListEditorCore != null)
            {
                schedulerListEditorCore.ResourceDataSourceCreated += schedulerListEditorCore_ResourceDataSourceCreated;
            }
        }
        protected override void OnDeactivated()
        {
            if (schedulerListEditorCore != null)
            {
                schedulerListEditorCore.ResourceDataSourceCreated -= schedulerListEditorCore_ResourceDataSourceCreated;
            }
            base.OnDeactivated();
        }

        private void schedulerListEditorCore_ResourceDataSourceCreated(object sender, ResourceDataSourceCreatedEventArgs e)
        {
            // Each GetResources call yields null for a source that is not an XPCollection, and
            // then both sorting and filtering do nothing.
            SortResources(GetResources(e.DataSource));
            FilterResources(GetResources(e.DataSource), GetResourcesFilter());
        }

        private static CriteriaOperator GetResourcesFilter()
        {
            CriteriaOperator criteria = null;
            // The permission is checked again each time a data source is created.
            if (!SecuritySystem.IsGranted(new SchedulerResourceVisibilityPermissionRequest()))
            {
                criteria = CriteriaOperator.Parse("Oid = CurrentUserId()");
            }
            else
            {
                // Users with the permission see themselves plus active users whose link to the
                // current location has UseCalendar set. Accounts named Administrator and service
                // accounts are always excluded.
                criteria = CriteriaOperator.Parse(@"(Locations[Location.Oid = CurrentLocationId() And UseCalendar = True And IsActive = True] Or Oid = CurrentUserId()) And (UserName <> 'Administrator' And IsServiceAccount = False)");
            }
            return criteria;
        }

        /// <summary>
        /// Returns null for any data source that is not an XPCollection.
        /// </summary>
        protected virtual XPCollection GetResources(object resourcesDataSource)
        {
            return resourcesDataSource as XPCollection;
        }

        /// <summary>
        /// The filter is stored under a fixed key, so a repeated activation replaces the entry
        /// instead of adding another.
        /// </summary>
        private void FilterActivities(CriteriaOperator criteria)
        {
            ((ListView)View).CollectionSource.Criteria["FilterActivitiesByEmployee"] = criteria;
        }

        /// <summary>
        /// A null collection is skipped. The three sort calls run in this fixed order on the same
        /// collection.
        /// </summary>
        protected static void SortResources(XPCollection resources)
        {
            if (resources != null)
            {
                XpoSortingHelper.Sort(resources, "LocationContext.UseCalendar", DevExpress.Xpo.DB.SortingDirection.Descending);
                XpoSortingHelper.Sort(resources, "LocationContext.CalendarIndex", DevExpress.Xpo.DB.SortingDirection.Ascending);
                XpoSortingHelper.Sort(resources, "Caption", DevExpress.Xpo.DB.SortingDirection.Ascending);
            }
        }

        /// <summary>
        /// The new criteria replace any criteria already on the collection. A null collection or
        /// null criteria leaves it unchanged.
        /// </summary>
        protected virtual void FilterResources(XPCollection resources, CriteriaOperator criteria)
        {
            if (resources != null && criteria != null)
            {
                resources.Criteria = criteria;
            }
        }
    }
}
