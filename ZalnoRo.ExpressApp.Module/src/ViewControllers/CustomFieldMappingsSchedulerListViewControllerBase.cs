using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.XtraScheduler;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    /// <summary>
    /// Gives the appointments of a scheduler list view the customer's names and the quoted amount
    /// as custom fields (the names the calendar export reads); the platform controller puts them
    /// into its scheduler's storage.
    /// </summary>
    public abstract class CustomFieldMappingsSchedulerListViewControllerBase : ViewController
    {
        public CustomFieldMappingsSchedulerListViewControllerBase()
        {
            TargetObjectType = typeof(Entities.Appointment);
            TargetViewType = ViewType.ListView;
        }

        protected SchedulerListEditorBase SchedulerListEditor
        {
            get { return ((ListView)View).Editor as SchedulerListEditorBase; }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (SchedulerListEditor != null)
            {
                AddCustomFieldMappings(new List<MappingBase>
                {
                    new AppointmentCustomFieldMapping("CustomerFirstName", "Customer.FirstName"),
                    new AppointmentCustomFieldMapping("CustomerLastName", "Customer.LastName"),
                    new AppointmentCustomFieldMapping("QuotedAmount", "QuotedAmount")
                });
            }
        }

        protected abstract void AddCustomFieldMappings(List<MappingBase> mappings);
    }
}
