using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Templates.ActionContainers;
using DevExpress.XtraNavBar;
using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.WindowControllers {
	/// <summary>
	/// Keeps the navigation captions for tasks, system messages and news showing live counts,
	/// refreshed by a timer while the main window is active.
	/// </summary>
	public class NavbarItemsCountWindowController : WindowController {
		private NavigationActionContainer navActionContainer;
		private NavBarNavigationControl navBar;
		private NavBarGroup lastSelectedGroup;
		private System.Windows.Forms.Timer timer;
		private IObjectSpace objectSpace;

		public NavbarItemsCountWindowController() {
			this.TargetWindowType = WindowType.Main;
		}

		protected override void OnActivated() {
			base.OnActivated();
			this.Window.ProcessActionContainer += Window_ProcessActionContainer;
			this.Window.ViewChanged += Window_ViewChanged;
			// One object space is kept for the controller's lifetime and reused by every refresh,
			// so it must exist before the first count and the first tick.
			objectSpace = base.Application.CreateObjectSpace(typeof(ZalnoRoTask));
			UpdateItemsCount();

			// OnActivated can run again after OnDeactivated, which disposes and clears the timer,
			// so a new timer is built here whenever needed.
			if (timer == null) {
				timer = new System.Windows.Forms.Timer();
				timer.Interval = 10000;
			}

			timer.Tick += timer_Tick;
			timer.Enabled = true;
		}

		private void Window_ViewChanged(object sender, ViewChangedEventArgs e) {
			if(timer is null) {
				return;
			}

			// While one of the three counted lists is shown the refresh runs every second so its
			// caption keeps up with edits; every other view goes back to ten seconds.
			if(e.SourceFrame?.View?.Id == "ZalnoRoTask_ListView" || e.SourceFrame?.View?.Id == "SystemMessage_ListView" || e.SourceFrame?.View?.Id == "NewsFeed_ListView") {
				timer.Interval = 1000;
				return;
			}

			timer.Interval = 10000;
		}

		void timer_Tick(object sender, System.EventArgs e) {
			UpdateItemsCount();
		}

		private void UpdateItemsCount() {
			try {
				// Changing captions can rebuild the nav bar and raise ActiveGroupChanged; the
				// handler is detached so that event cannot overwrite the group the user picked.
				UnbindNavBarEvents();
				// Counts tasks not yet completed that are assigned to the current user directly or
				// through the Employees collection.
				int CountValue = objectSpace.GetObjectsCount(typeof(ZalnoRoTask), CriteriaOperator.Parse("[Status] != 'Completed' And (AssignedTo.Oid = CurrentUserId() Or Employees[Oid = CurrentUserId()])"));
				ChoiceActionItem NavigationView1 = Frame.GetController<ShowNavigationItemController>().ShowNavigationItemAction.FindItemByIdPath("Default/ZalnoRoTask_ListView");
				if(NavigationView1 != null) {
					NavigationView1.Caption = string.Format("Tasks ({0})", CountValue);
				}

				// Messages count when they belong to the current location or to no location at
				// all.
				int CountValue2 = objectSpace.GetObjectsCount(typeof(SystemMessage), CriteriaOperator.Parse("([Location.Oid] = CurrentLocationId() Or [Location] Is Null) And IsRead = False"));
				ChoiceActionItem NavigationView2 = Frame.GetController<ShowNavigationItemController>().ShowNavigationItemAction.FindItemByIdPath("Default/SystemMessage_ListView");
				if(NavigationView2 != null) {
					NavigationView2.Caption = string.Format("System Messages ({0})", CountValue2);
				}

				int CountValue3 = objectSpace.GetObjectsCount(typeof(NewsFeed), CriteriaOperator.Parse("IsRead = False"));
				ChoiceActionItem NavigationView3 = Frame.GetController<ShowNavigationItemController>().ShowNavigationItemAction.FindItemByIdPath("Default/NewsFeed_ListView");
				if(NavigationView3 != null) {
					NavigationView3.Caption = string.Format("News ({0})", CountValue3);
				}

				// Reapplies the group recorded before the captions changed, looked up by name
				// because the group objects may have been recreated.
				RestoreActiveGroup();
				BindNavBarEvents();
			}
			catch(Exception) {
			}
		}

		void RestoreActiveGroup() {
			if((lastSelectedGroup != null) && (navBar != null)) {
				navBar.ActiveGroup = navBar.Groups[lastSelectedGroup.Name];
			}
		}
		void BindNavBarEvents() {
			if(navBar != null) {
				navBar.ActiveGroupChanged += navBar_ActiveGroupChanged;
			}
		}
		void UnbindNavBarEvents() {
			if(navBar != null) {
				navBar.ActiveGroupChanged -= navBar_ActiveGroupChanged;
			}
		}
		void navBar_ActiveGroupChanged(object sender, NavBarGroupEventArgs e) {
			lastSelectedGroup = e.Group;
		}

		protected override void OnDeactivated() {
			this.Window.ProcessActionContainer -= Window_ProcessActionContainer;
			UnsubscribeFromContainerEvents();
			navActionContainer = null;
			UnbindNavBarEvents();
			navBar = null;
			lastSelectedGroup = null;
			objectSpace.Dispose();
			if (timer != null) {
				timer.Dispose();
				timer = null;
			}
			if(objectSpace != null) {
				objectSpace.Dispose();
				objectSpace = null;
			}
			base.OnDeactivated();
		}

		private void Window_ProcessActionContainer(object sender, ProcessActionContainerEventArgs e) {
			// The container can change, so the handler is first removed from the previous one to
			// avoid duplicate subscriptions.
			UnsubscribeFromContainerEvents();
			if(e.ActionContainer is NavigationActionContainer) {
				navActionContainer = (NavigationActionContainer)e.ActionContainer;
				SubscribeToContainerEvents();
				SetupNavBar();
			}
		}

		void SubscribeToContainerEvents() {
			if(navActionContainer != null) {
				navActionContainer.NavigationControlCreated += navigationControlCreated;
			}
		}
		void UnsubscribeFromContainerEvents() {
			if(navActionContainer != null) {
				navActionContainer.NavigationControlCreated -= navigationControlCreated;
			}
		}

		/// <summary>
		/// The container can create its navigation control after the container itself is processed,
		/// so setup is repeated once the control exists.
		/// </summary>
		void navigationControlCreated(object sender, System.EventArgs e) {
			SetupNavBar();
		}

		private void SetupNavBar() {
			if((navActionContainer != null) && (navActionContainer.NavigationControl is NavBarNavigationControl)) {
				navBar = (NavBarNavigationControl)navActionContainer.NavigationControl;
				// Unbinding before binding keeps exactly one ActiveGroupChanged handler when setup
				// runs more than once.
				UnbindNavBarEvents();
				BindNavBarEvents();
			}
		}
	}
}
