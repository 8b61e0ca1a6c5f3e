/*
 * Customizes the navigation bar for the current location, read by
 * ZalnoRoSecuritySystem.CurrentLocationId into a fresh object space each time. When an item is
 * chosen, three ids are intercepted and open a view bound to that location in a new window; every
 * other id goes to the base controller. When the items are initialized, items are shown or hidden
 * by key: by the location's scheduler and service-queue flags, the licensed location count,
 * whether the current user is a service account, and whether batch settlements exist for the
 * location.
 */
using System.Reflection;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.Xpo;
using System;
using DevExpress.XtraPrinting;
using System.Linq;
using DevExpress.Persistent.Base;
using RENSATIX.Encryption;
using ZalnoRo.ExpressApp.Module.BLL;

namespace ZalnoRo.ExpressApp.Module
{
    public class MyShowNavigationItemController : ShowNavigationItemController
    {
        protected override void ShowNavigationItem(SingleChoiceActionExecuteEventArgs args)
        {
            // Ids are matched exactly here, while OnItemsInitialized matches by substring.
            if (args.SelectedChoiceActionItem.Id == "MyStudio_DetailView")
            {
                var objectSpace = Application.CreateObjectSpace(typeof(Location));
                // The location is looked up with a criteria on Oid instead of by key. Passing true
                // makes the detail view a root view over this object space.
                args.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, "Location_DetailView", true, objectSpace.FindObject<Location>(new BinaryOperator("Oid", ZalnoRoSecuritySystem.CurrentLocationId)));
                args.ShowViewParameters.TargetWindow = TargetWindow.NewWindow;
            }
            else if (args.SelectedChoiceActionItem.Id== "WorkflowOptions_DetailView")
            {
                var objectSpace = Application.CreateObjectSpace(typeof(Location));
                var loc = objectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                // On first open the location gets a new WorkflowOptions object. It stays
                // uncommitted in this object space until the detail view is saved.
                if (loc.WorkflowOptions == null)
                {
                    loc.WorkflowOptions = objectSpace.CreateObject<WorkflowOptions>();
                }
                args.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, "WorkflowOptions_DetailView", true, loc.WorkflowOptions);
                args.ShowViewParameters.TargetWindow = TargetWindow.NewWindow;
            }
            else if( args.SelectedChoiceActionItem.Id=="Today_Dashboard")
            {
                var objectSpace = Application.CreateObjectSpace(typeof(Location));
                Location loc = objectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                // If no location matches the id, no view is assigned and the base method is not
                // called, so nothing opens.
                if (loc != null)
                {
                    // Both branches use the same dashboard slot. Only the view id changes:
                    // "Today_Dashboard" with the service queue, "Today_Dashboard_NoQueue" without
                    // it.
                    if( loc.EnableServiceQueue)
                    {
                        args.ShowViewParameters.CreatedView = Application.CreateDashboardView(objectSpace, "Today_Dashboard",true);
                        args.ShowViewParameters.TargetWindow = TargetWindow.NewWindow;
                    }
                    else
                    {
                        args.ShowViewParameters.CreatedView = Application.CreateDashboardView(objectSpace, "Today_Dashboard_NoQueue", true);
                        args.ShowViewParameters.TargetWindow = TargetWindow.NewWindow;
                    }
                }
            

            }
            else
            {
                base.ShowNavigationItem(args);
            }
        }

       


        protected override void OnItemsInitialized()
        {
            // The base call comes first so that ShowNavigationItemAction.Items is filled before
            // its items are switched on or off.
            base.OnItemsInitialized();

            IObjectSpace objectSpace = Application.CreateObjectSpace<Location>();
            var loc = objectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
            // Only groups and their direct children are visited. Items nested deeper keep their
            // default state.
            foreach( var grpItem in ShowNavigationItemAction.Items)
            {
                foreach(ChoiceActionItem item in grpItem.Items)
                {
                    // Matching is by substring and the first matching branch wins, so an id such
                    // as "Today_Dashboard_NoQueue" falls under the Today_Dashboard rule.
                    if(item.Id.Contains("Location_ListView"))
                    {
                        // An item is hidden while any of its Active keys is false. A location
                        // count of 1 gives false and hides the list; 2 or more shows it.
                        item.Active.SetItemValue("MultipleLocationsLicensed", REV23LicenseContext.Instance.LocationCount>1);
                    }
                    else if (item.Id.Contains("Appointment_ListView"))
                    {
                        item.Active.SetItemValue("SchedulerEnabled", loc.EnableScheduler);
                    }
                    else if (item.Id.Contains("Today_Dashboard"))
                    {
                        // Shown when either feature is on. With the scheduler off and the queue
                        // on, the value is true.
                        item.Active.SetItemValue("SchedulerOrServiceQueueEnabled", loc.EnableScheduler || loc.EnableServiceQueue);
                    }
                    else if (item.Id.Contains("ServiceQueueItem_ListView"))
                    {
                        item.Active.SetItemValue("ServiceQueueEnabled",loc.EnableServiceQueue);
                    }
                    else if(item.Id.Contains("MyDetails"))
                    {
                        // The current user is cast to Employee, so it must be of that type for
                        // this line to run.
                        item.Active.SetItemValue("MyDetailsVisible", !((Employee)SecuritySystem.CurrentUser).IsServiceAccount);
                    }
                    else if(item.Id.Contains("BatchSettlement"))
                    {
                        // The location id is turned into a Guid through its string form. The item
                        // stays active only when at least one BatchSettlement row points to this
                        // location.
                        item.Active.SetItemValue("LegacyCreditCards", objectSpace.GetObjectsCount(typeof(BatchSettlement), new BinaryOperator("Location.Oid", new Guid(ZalnoRoSecuritySystem.CurrentLocationId.ToString())))>0);
                    }
                }
            }
            
        }
    }
}
