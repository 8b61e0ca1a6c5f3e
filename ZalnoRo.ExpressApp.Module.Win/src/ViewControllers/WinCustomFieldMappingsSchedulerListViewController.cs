/*
 * Adds custom field mappings from the shared base controller directly to the WinForms scheduler
 * control's appointment storage. It does this by casting the editor to the Win scheduler list
 * editor.
 */
using System.Collections.Generic;
using DevExpress.XtraScheduler;
using ZalnoRo.ExpressApp.Module.ViewControllers;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class WinCustomFieldMappingsSchedulerListViewController : CustomFieldMappingsSchedulerListViewControllerBase {
        protected override void AddCustomFieldMappings(List<MappingBase> mappings) {
            ((DevExpress.ExpressApp.Scheduler.Win.SchedulerListEditor)SchedulerListEditor).SchedulerControl.Storage.Appointments.CustomFieldMappings.AddRange(mappings);
        }
    }
}
