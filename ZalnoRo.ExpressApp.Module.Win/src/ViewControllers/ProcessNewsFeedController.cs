/*
 * Changes what happens when a news feed item is opened from a list view: the item is marked read,
 * saved, and its URL is launched in the browser in place of the default processing.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {

    public class ProcessNewsFeedController : ViewController<ListView> {

        public ProcessNewsFeedController() {
            TargetObjectType = typeof(NewsFeed);
            TargetViewType = ViewType.Any;
        }

        protected override void OnActivated() {
            base.OnActivated();
            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem += ProcessNewsFeedController_CustomProcessSelectedItem;
        }

        void ProcessNewsFeedController_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e) {
            NewsFeed newsFeed = (NewsFeed)e.InnerArgs.CurrentObject;
            // Commits only when the flag actually changes, so reopening an already read item saves
            // nothing.
            if (!newsFeed.IsRead) {
                newsFeed.IsRead = true;
                ObjectSpace.CommitChanges();
            }
            // Marking the event handled stops the standard processing of the selected item.
            e.Handled = true;
            BrowserHelper.LaunchUrl(newsFeed.Url);
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem -= ProcessNewsFeedController_CustomProcessSelectedItem;
        }
    }

}
