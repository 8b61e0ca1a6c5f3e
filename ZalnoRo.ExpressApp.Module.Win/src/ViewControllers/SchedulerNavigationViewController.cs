/*
 * Sets up the scheduler shown in the root Appointment list view. When the view's controls exist it
 * configures the date navigation bar, the time indicator, the available views and in-place
 * editing, and it restores the group type stored in the view model. On a ribbon form it also adds
 * zoom and group-by ribbon groups, which a SchedulerBarController binds to the scheduler. Saving
 * the model writes the scheduler's current group type back, so the grouping carries over to the
 * next time the view is opened. Deactivation disposes the ribbon items and detaches the view
 * handlers.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using System;
using SchedulerView = DevExpress.XtraScheduler.SchedulerView;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Model;
using Appointment = ZalnoRo.ExpressApp.Module.Entities.Appointment;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
    public class SchedulerNavigationViewController : ViewController<DevExpress.ExpressApp.ListView> {
        /// <summary>
        /// These ribbon objects are created only by CreateRibbonBars. They stay null when the frame
        /// template is not a ribbon form, which is why OnDeactivated checks for null before
        /// disposing them.
        /// </summary>
        ViewZoomInItem viewZoomInItem1;
        ViewZoomOutItem viewZoomOutItem1;
        GroupByNoneItem groupByNoneItem1;
        GroupByDateItem groupByDateItem1;
        GroupByResourceItem groupByResourceItem1;
        NavigatorRibbonPageGroup navigatorRibbonPageGroup1;
        GroupByRibbonPageGroup groupByRibbonPageGroup1;
        SchedulerBarController schedulerBarController1;
        /// <summary>
        /// Holds the ribbon passed to CreateRibbonBars, so that a missing View page can be inserted
        /// into it.
        /// </summary>
        RibbonControl ribbonControl;

        public SchedulerNavigationViewController()
            : base() {
            // Together these settings limit activation to the root list view with id
            // Appointment_ListView. Appointment lists nested inside other views do not get this
            // ribbon setup.
            TargetObjectType = typeof(Appointment);
            TargetViewId = "Appointment_ListView";
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated() {
            base.OnActivated();
            // Scheduler setup waits for ControlsCreated because the editor's SchedulerControl may
            // not exist yet at activation.
            View.ControlsCreated += View_ControlsCreated;
            View.ModelSaved += View_ModelSaved;
        }

        protected override void OnDeactivated() {
            // All ribbon objects are created together in CreateRibbonBars, so a single null check
            // on the controller covers them all.
            if(schedulerBarController1 != null) {
                schedulerBarController1.Dispose();
                viewZoomInItem1.Dispose();
                viewZoomOutItem1.Dispose();
                groupByRibbonPageGroup1.Dispose();
                groupByNoneItem1.Dispose();
                groupByDateItem1.Dispose();
                groupByResourceItem1.Dispose();
                navigatorRibbonPageGroup1.Dispose();
            }
            // These unsubscriptions mirror OnActivated, so the handlers are not attached twice
            // when the controller is activated again.
            View.ControlsCreated -= View_ControlsCreated;
            View.ModelSaved -= View_ModelSaved;
            base.OnDeactivated();
        }

        private void View_ModelSaved(object sender, EventArgs e) {
            // The as-cast with a null check makes this handler do nothing when the view uses an
            // editor other than the scheduler.
            var schedulerListEditor = View.Editor as SchedulerListEditor;
            if(schedulerListEditor != null) {
                SchedulerControl schedulerControl = schedulerListEditor.SchedulerControl;
                if(schedulerListEditor.Model is IModelListViewSchedulerExtender model) {
                    // The saved group type is read back in View_ControlsCreated, so grouping
                    // survives between sessions.
                    model.SchedulerGroupType = schedulerControl.GroupType;
                }
            }
        }

        private void View_ControlsCreated(object sender, EventArgs e) {
            var schedulerListEditor = View.Editor as SchedulerListEditor;
            if(schedulerListEditor != null) {
                SchedulerControl schedulerControl = schedulerListEditor.SchedulerControl;
                // BeginUpdate is paired with the EndUpdate at the end of this block, so all the
                // settings below are applied as a single batch.
                schedulerControl.BeginUpdate();

                schedulerControl.DayView.TimeIndicatorDisplayOptions.Visibility = TimeIndicatorVisibility.Always;
                schedulerControl.DateNavigationBar.ShowViewSelectorButton = true;
                schedulerControl.DateNavigationBar.ShowNavigationButtons = true;
                schedulerControl.DateNavigationBar.CalendarButton.Show = true;
                schedulerControl.DateNavigationBar.ShowTodayButton = true;
                schedulerControl.DateNavigationBar.CalendarButton.BoldAppointmentDates = true;

                // The ribbon items are added only when the frame template is a RibbonForm with a
                // ribbon. In any other template the scheduler is still configured, but the ribbon
                // fields stay null.
                if(Frame.Template is RibbonForm ribbonForm && ribbonForm.Ribbon != null) {
                    CreateRibbonBars(ribbonForm.Ribbon, schedulerControl);
                }

                // Disabling these views takes Gantt and Year out of the views the scheduler
                // offers.
                schedulerControl.Views.GanttView.Enabled = false;
                schedulerControl.Views.YearView.Enabled = false;

                // UsedAppointmentType.None turns off the in-place editor for every appointment
                // type.
                schedulerControl.OptionsCustomization.AllowInplaceEditor = UsedAppointmentType.None;
                schedulerControl.AgendaView.AppointmentDisplayOptions.ShowResource = true;

                // The model extender is optional. Without it the scheduler keeps its default group
                // type.
                if(schedulerListEditor.Model is IModelListViewSchedulerExtender model) {
                    schedulerControl.GroupType = model.SchedulerGroupType;
                }
                schedulerControl.EndUpdate();
            }
        }

        /// <summary>
        /// Looks up the Home page by its localized caption and makes sure a View page exists. It
        /// then creates the zoom and group-by items, registers them with the ribbon and the bar
        /// controller, and adds both groups to the Home page.
        /// </summary>
        void CreateRibbonBars(RibbonControl ribbonControl1, SchedulerControl schedulerControl1) {
            this.ribbonControl = ribbonControl1;
            string homePage = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Ribbon", "HomePage");
            RibbonPage page = ribbonControl1.Pages[homePage];

            string viewPage = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Captions", "View");
            RibbonPage viewRibbonPage = ribbonControl1.Pages[viewPage];
            // When no page has the localized "View" caption, a new one is inserted at index 1,
            // which makes it the second tab.
            if (viewRibbonPage == null)
            {
                viewRibbonPage = new RibbonPage(viewPage);
                ribbonControl.Pages.Insert(1, viewRibbonPage);
            }

            // Controller
            this.schedulerBarController1 = new DevExpress.XtraScheduler.UI.SchedulerBarController();
            this.navigatorRibbonPageGroup1 = new NavigatorRibbonPageGroup();
            this.viewZoomInItem1 = new ViewZoomInItem();
            this.viewZoomOutItem1 = new ViewZoomOutItem();
            this.groupByRibbonPageGroup1 = new GroupByRibbonPageGroup();
            this.groupByNoneItem1 = new GroupByNoneItem();
            this.groupByDateItem1 = new GroupByDateItem();
            this.groupByResourceItem1 = new GroupByResourceItem();
            ((System.ComponentModel.ISupportInitialize)(this.schedulerBarController1)).BeginInit();
            // 
            // ribbonControl2
            // 
            ribbonControl1.ExpandCollapseItem.Id = 0;
            ribbonControl1.ExpandCollapseItem.Name = "";
            // The ribbon's item collection receives the bar items before the page groups link to
            // them.
            ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            ribbonControl1.ExpandCollapseItem,
            this.viewZoomInItem1,
            this.viewZoomOutItem1,
            this.groupByNoneItem1,
            this.groupByDateItem1,
            this.groupByResourceItem1});
            // 
            // schedulerBarController1
            // 
            this.schedulerBarController1.BarItems.Add(this.viewZoomInItem1);
            // Assigning Control binds every registered bar item to this scheduler, so the zoom and
            // group-by commands act on it.
            this.schedulerBarController1.BarItems.Add(this.viewZoomOutItem1);
            this.schedulerBarController1.BarItems.Add(this.groupByNoneItem1);
            this.schedulerBarController1.BarItems.Add(this.groupByDateItem1);
            this.schedulerBarController1.BarItems.Add(this.groupByResourceItem1);
            this.schedulerBarController1.Control = schedulerControl1;
            // Makes the ribbon the menu manager for the scheduler's menus.
            schedulerControl1.MenuManager = ribbonControl1;
            schedulerControl1.TabIndex = 0;
            schedulerControl1.Text = "schedulerControl1";
            // 
            // ribbonPage3
            // 
            page.Groups.AddRange(new RibbonPageGroup[] {
            this.navigatorRibbonPageGroup1,
            this.groupByRibbonPageGroup1});
            // 
            // navigatorRibbonPageGroup1
            // 
            this.navigatorRibbonPageGroup1.ItemLinks.Add(this.viewZoomInItem1);
            // The navigator group holds only the zoom in and zoom out links.
            this.navigatorRibbonPageGroup1.ItemLinks.Add(this.viewZoomOutItem1);
            this.navigatorRibbonPageGroup1.Name = "navigatorRibbonPageGroup1";
            // 
            // viewZoomInItem1
            // 
            this.viewZoomInItem1.Id = 11;
            this.viewZoomInItem1.Name = "viewZoomInItem1";
            // The small and large glyphs both come from the ImageLoader by image name. The same
            // name pattern is repeated for each item below.
            viewZoomInItem1.Glyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("Action_ZoomIn").Image;
            viewZoomInItem1.LargeGlyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("Action_ZoomIn").Image;
            // 
            // viewZoomOutItem1
            // 
            this.viewZoomOutItem1.Id = 12;
            this.viewZoomOutItem1.Name = "viewZoomOutItem1";
            viewZoomOutItem1.Glyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("Action_ZoomOut").Image;
            viewZoomOutItem1.LargeGlyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("Action_ZoomOut").Image;
            // 
            // groupByRibbonPageGroup1
            // 
            this.groupByRibbonPageGroup1.ItemLinks.Add(this.groupByNoneItem1);
            // The group-by group links three items: none, by date and by resource.
            this.groupByRibbonPageGroup1.ItemLinks.Add(this.groupByDateItem1);
            this.groupByRibbonPageGroup1.ItemLinks.Add(this.groupByResourceItem1);
            this.groupByRibbonPageGroup1.Name = "groupByRibbonPageGroup1";
            // 
            // groupByNoneItem1
            // 
            this.groupByNoneItem1.Id = 19;
            this.groupByNoneItem1.Name = "groupByNoneItem1";
            groupByNoneItem1.Glyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("View_Scheduler_GroupByNone").Image;
            groupByNoneItem1.LargeGlyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("View_Scheduler_GroupByNone").Image;
            // 
            // groupByDateItem1
            // 
            this.groupByDateItem1.Id = 20;
            this.groupByDateItem1.Name = "groupByDateItem1";
            groupByDateItem1.Glyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("View_Scheduler_GroupByDate").Image;
            groupByDateItem1.LargeGlyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("View_Scheduler_GroupByDate").Image;
            // 
            // groupByResourceItem1
            // 
            this.groupByResourceItem1.Id = 21;
            this.groupByResourceItem1.Name = "groupByResourceItem1";
            groupByResourceItem1.Glyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("View_Scheduler_GroupByResource").Image;
            groupByResourceItem1.LargeGlyph = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetLargeImageInfo("View_Scheduler_GroupByResource").Image;
            ((System.ComponentModel.ISupportInitialize)(this.schedulerBarController1)).EndInit();
        }
    }
}
