/*
 * Adds resource pictures to the scheduler in Appointment list views at any nesting level. When the
 * list editor creates its controls, the resource image mapping is pointed at the DisplayImage
 * property. Once the view's controls exist, a double-click handler is attached to the scheduler.
 * If the current location enables display pictures, resource headers show the images at 50 by 50,
 * zoomed and aligned left. A static helper opens a picture dialog and returns either the chosen
 * image or the original one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.XtraScheduler;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public partial class SchedulerResourceDisplayImageViewController : ViewController {
        public SchedulerResourceDisplayImageViewController()
            : base() {
            TargetObjectType = typeof(Appointment);
            TargetViewId = "Appointment_ListView";
            TargetViewNesting = Nesting.Any;
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated() {
            base.OnActivated();
            // The direct casts assume the Appointment list view is shown with a
            // SchedulerListEditor.
            View.ControlsCreated += new EventHandler(View_ControlsCreated);
            ((SchedulerListEditor)((ListView)View).Editor).ControlsCreated += new EventHandler(listEditor_ControlsCreated);
        }

        protected override void OnDeactivated() {
            ((SchedulerListEditor)((ListView)View).Editor).ControlsCreated -= new EventHandler(listEditor_ControlsCreated);
            View.ControlsCreated -= new EventHandler(View_ControlsCreated);
            base.OnDeactivated();
        }

        private void View_ControlsCreated(object sender, EventArgs e) {
            SchedulerControl schedulerControl = ((SchedulerListEditor)((ListView)View).Editor).SchedulerControl;
            if(schedulerControl != null) {
                schedulerControl.DoubleClick += new EventHandler(scheduler_DoubleClick);
                // The location comes from the current security location id and is loaded through
                // this view's object space.
                Location location = ObjectSpace.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
                if(location.ShowDisplayPicturesOnScheduler) {
                    // The picture is zoomed to fit a 50 by 50 box at the left of each resource
                    // header.
                    schedulerControl.OptionsView.ResourceHeaders.ImageSize = new Size(50, 50);
                    schedulerControl.OptionsView.ResourceHeaders.ImageSizeMode = HeaderImageSizeMode.ZoomImage;
                    schedulerControl.OptionsView.ResourceHeaders.ImageAlign = HeaderImageAlign.Left;
                }
            }
        }

        private void listEditor_ControlsCreated(object sender, EventArgs e) {
            ((SchedulerListEditor)sender).ResourcesMappings.Image = "DisplayImage";
        }

        /// <summary>
        /// Returns currentImage unchanged unless the dialog closes with OK. The form is disposed by
        /// the using block.
        /// </summary>
        private static Image GetImageFromUserDisplayImageForm(Image currentImage) {
            Image newImage = currentImage;
            // Have the user select an image (or not).
            using(UserDisplayPictureForm displayPictureForm = new UserDisplayPictureForm()) {
                displayPictureForm.SelectedImage = currentImage;
                if(displayPictureForm.ShowDialog() == DialogResult.OK) {
                    newImage = displayPictureForm.SelectedImage;
                }
            }
            return newImage;
        }
    }
}
