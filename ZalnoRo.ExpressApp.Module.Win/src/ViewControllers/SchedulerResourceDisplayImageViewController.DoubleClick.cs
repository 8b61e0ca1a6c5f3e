/*
 * Handles a double-click on a scheduler resource: when the resource's row object is an employee,
 * its stored picture is offered in a picker form and a different result is written back as PNG
 * bytes and committed.
 */
using System;
using System.Drawing.Imaging;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.XtraScheduler;
using ZalnoRo.Common.Win;
using ZalnoRo.ExpressApp.Module.Entities;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public partial class SchedulerResourceDisplayImageViewController {
        /// <summary>
        /// A double-click on an employee's resource lets the user pick that employee's display
        /// picture; the change is saved at once.
        /// </summary>
        private void scheduler_DoubleClick(object sender, EventArgs e) {
            Resource resource = ((SchedulerListEditor)((ListView)View).Editor).SelectedResource;
            Employee employee = resource?.RowObject as Employee;
            if(employee == null) {
                return;
            }
            // GetObject brings the employee into this view's ObjectSpace, so the change is tracked
            // and committed there.
            employee = ObjectSpace.GetObject(employee);
            var currentImage = employee.DisplayImage?.ToImage();
            var newImage = GetImageFromUserDisplayImageForm(currentImage);
            // Compared by reference: getting back the same Image instance counts as no change,
            // while a null result clears the stored picture.
            if(!ReferenceEquals(newImage, currentImage)) {
                employee.DisplayImage = newImage?.ToByteArray(ImageFormat.Png);
                ObjectSpace.CommitChanges();
            }
        }
    }
}
