using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Templates.ActionContainers;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using System;
using System.Linq;
using System.Text;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.ExpressApp.Module.Win.Model;

namespace ZalnoRo.ExpressApp.Module.Win.WindowControllers {
    public partial class RibbonActionsWindowController : WindowController {

        /// <summary>
        /// These items are static, so they are shared by all instances and each is created and
        /// linked to a ribbon only while it is null; OnDeactivated clears them so the next ribbon
        /// gets its own.
        /// </summary>
        static BarButtonItem helpItem;
        static BarButtonItem youTubeItem;
        static BarButtonItem facebookItem;
        static BarButtonItem instagramItem;

        /// <summary>
        /// Holds the touch mode last applied; the size handler compares against it to detect when
        /// the user switched mode from the ribbon selector.
        /// </summary>
        DefaultBoolean touchModeChanged;
        public RibbonActionsWindowController() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated() {
            base.OnActivated();
            Application.CustomizeTemplate += Application_CustomizeTemplate;
            // The erase-history action is active only for users granted the administrator
            // permission request.
            popupWindowShowActionEraseAuditTrail.Active.SetItemValue("Security", SecuritySystem.IsGranted(new ZalnoRo.ExpressApp.Module.Security.IsAdministratorPermissionRequest()));
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
            Application.CustomizeTemplate -= Application_CustomizeTemplate;
            facebookItem = null;
            instagramItem = null;
            youTubeItem = null;
            helpItem = null;
        }

        void Application_CustomizeTemplate(object sender, CustomizeTemplateEventArgs e) {
            ResolveTemplate(e.Template);
        }

        void ResolveTemplate(IFrameTemplate template) {

            if (template is RibbonForm ribbonForm && ribbonForm.Ribbon != null) {
                InitRibbonOptions(ribbonForm.Ribbon);
            }

        }

        void InitRibbonOptions(RibbonControl ribbonControl) {
            ribbonControl.ShowFullScreenButton = DefaultBoolean.True;
            // The initial touch mode comes from the module's EnableTouchMode model option.
            touchModeChanged = GetIsTouchModeEnabled(((IModelOptionsZalnoRoWinModule)Application.Model.Options).ZalnoRoWinModule.EnableTouchMode);
            ribbonControl.OptionsTouch.TouchUI = touchModeChanged;
            ribbonControl.OptionsTouch.ShowTouchUISelectorInQAT = true;
            ribbonControl.OptionsTouch.ShowTouchUISelectorVisibilityItemInQATMenu = true;
            ribbonControl.OptionsTouch.TouchMouseModeSelectorGlyph = ImageLoader.Instance.GetImageInfo("TouchMode").Image;
            ribbonControl.OptionsTouch.TouchModeGlyph = ImageLoader.Instance.GetLargeImageInfo("TouchMode").Image;
            ribbonControl.OptionsTouch.MouseModeGlyph = ImageLoader.Instance.GetLargeImageInfo("Mouse").Image;
            // Switching touch mode through the quick access toolbar changes the ribbon's size, so
            // this event is the point where the new mode is noticed.
            ribbonControl.SizeChanged += RibbonControl_SizeChanged;
            if(facebookItem == null) {
                facebookItem = new BarButtonItem(ribbonControl.Manager, "Like us on Facebook");
                facebookItem.ItemClick += facebookItem_ItemClick;
                facebookItem.LargeGlyph = ImageLoader.Instance.GetLargeImageInfo("Facebook").Image;
                facebookItem.Glyph = ImageLoader.Instance.GetImageInfo("Facebook").Image;
                ribbonControl.PageHeaderItemLinks.Add(facebookItem);
            }

            if(instagramItem == null) {
                instagramItem = new BarButtonItem(ribbonControl.Manager, "Follow us on Instagram");
                instagramItem.ItemClick += instagramItem_ItemClick;
                instagramItem.LargeGlyph = ImageLoader.Instance.GetLargeImageInfo("Instagram").Image;
                instagramItem.Glyph = ImageLoader.Instance.GetImageInfo("Instagram").Image;
                ribbonControl.PageHeaderItemLinks.Add(instagramItem);
            }

            if(youTubeItem == null) {
                youTubeItem = new BarButtonItem(ribbonControl.Manager, "Visit us on YouTube");
                youTubeItem.ItemClick += trainingItem_ItemClick;
                youTubeItem.LargeGlyph = ImageLoader.Instance.GetLargeImageInfo("YouTube").Image;
                youTubeItem.Glyph = ImageLoader.Instance.GetImageInfo("YouTube").Image;
                ribbonControl.PageHeaderItemLinks.Add(youTubeItem);
            }

            if(helpItem == null) {
                helpItem = new BarButtonItem(ribbonControl.Manager, "User Guide");
                helpItem.ItemClick += helpItem_ItemClick;
                helpItem.LargeGlyph = ImageLoader.Instance.GetLargeImageInfo("Help").Image;
                helpItem.Glyph = ImageLoader.Instance.GetImageInfo("Help").Image;
                ribbonControl.PageHeaderItemLinks.Add(helpItem);
            }
        }

        DefaultBoolean GetIsTouchModeEnabled(bool enableTouchMode) {
            if(enableTouchMode) {
                return DefaultBoolean.True;
            }
            return DefaultBoolean.False;
        }

        void RibbonControl_SizeChanged(object sender, System.EventArgs e) {
            RibbonControl ribbonControl = (RibbonControl)sender;
            // Size changes that leave TouchUI unchanged, such as resizing the window, are ignored.
            if(touchModeChanged == ribbonControl.OptionsTouch.TouchUI) {
                return;
            }

            // SetTouchMode flips the model option rather than reading TouchUI, so it relies on the
            // option and the ribbon agreeing before the switch.
            SetTouchMode();
            touchModeChanged = ribbonControl.OptionsTouch.TouchUI;
        }

        static void trainingItem_ItemClick(object sender, ItemClickEventArgs e) {
            LaunchUrl("https://www.youtube.com/examplevendor/");
        }
        static void instagramItem_ItemClick(object sender, ItemClickEventArgs e) {
            LaunchUrl("https://www.instagram.com/examplevendor/");
        }

        static void facebookItem_ItemClick(object sender, ItemClickEventArgs e) {
            LaunchUrl("https://www.facebook.com/examplevendor/");
        }

        static void helpItem_ItemClick(object sender, ItemClickEventArgs e) {
            LaunchUrl("https://www.vendor.example/support/desktop-docs/");
        }

        void simpleActionGlobalSettings_Execute(object sender, SimpleActionExecuteEventArgs e) {
            using (GlobalOptionsForm globalOptionsForm = new GlobalOptionsForm()) {
                if (globalOptionsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    Properties.Settings.Default.Save();
                }
            }
        }

        public static void LaunchUrl(string url)
        {
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception noBrowser)
            {
                // Only a Win32 error with this code shows a message; other Win32 errors are
                // ignored without notice.
                if (noBrowser.ErrorCode == -2147467259)
                    DevExpress.XtraEditors.XtraMessageBox.Show(noBrowser.Message);
            }
            catch (System.Exception other)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(other.Message);
            }
        }

        void simpleActionRemoteSupport_Execute(object sender, SimpleActionExecuteEventArgs e) {
            SupportHelper.StartRemoteSupport();
        }

        /// <summary>
        /// Toggles the touch option and keeps navigation style, skin touch settings and the current
        /// view in step with it; errors are ignored, leaving whatever part already ran applied.
        /// </summary>
        public void SetTouchMode() {
            try {
                if(((IModelOptionsZalnoRoWinModule)Application.Model.Options).ZalnoRoWinModule.EnableTouchMode == false) {
                    ((IModelOptionsZalnoRoWinModule)Application.Model.Options).ZalnoRoWinModule.EnableTouchMode = true;
                    ((DevExpress.ExpressApp.SystemModule.IModelApplicationNavigationItems)Application.Model).NavigationItems.DefaultChildItemsDisplayStyle = DevExpress.ExpressApp.Templates.ActionContainers.ItemsDisplayStyle.List;
                    ((DevExpress.ExpressApp.SystemModule.IModelApplicationNavigationItems)Application.Model).NavigationItems.NavigationStyle = DevExpress.ExpressApp.Templates.ActionContainers.NavigationStyle.TreeList;
                    // In touch mode the nav bar shows at most 3 groups with small icons; otherwise
                    // the group count is unlimited and icons are large.
                    UpdateNavigationBarForTouchMode(true);
                    DevExpress.XtraEditors.WindowsFormsSettings.TouchUIMode = DevExpress.LookAndFeel.TouchUIMode.True;
                    // Without this the changed TouchUIMode does not reach controls that are
                    // already on screen.
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.UpdateStyleSettings();
                    // The current view is rebuilt in a fresh object space so its editors are
                    // created again under the new mode.
                    SetFrame();
                }
                else {
                    ((IModelOptionsZalnoRoWinModule)Application.Model.Options).ZalnoRoWinModule.EnableTouchMode = false;
                    ((DevExpress.ExpressApp.SystemModule.IModelApplicationNavigationItems)Application.Model).NavigationItems.DefaultChildItemsDisplayStyle = DevExpress.ExpressApp.Templates.ActionContainers.ItemsDisplayStyle.LargeIcons;
                    ((DevExpress.ExpressApp.SystemModule.IModelApplicationNavigationItems)Application.Model).NavigationItems.NavigationStyle = DevExpress.ExpressApp.Templates.ActionContainers.NavigationStyle.TreeList;
                    UpdateNavigationBarForTouchMode(false);
                    DevExpress.XtraEditors.WindowsFormsSettings.TouchUIMode = DevExpress.LookAndFeel.TouchUIMode.False;
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.UpdateStyleSettings();
                    SetFrame();
                }
            }
            catch(Exception) {
            }
        }

        private void SetFrame() {
            // Assumes a view is shown in the frame; the current object is reloaded into the new
            // object space, since an object cannot be shared between spaces.
            var newObjectSpace = Application.CreateObjectSpace(Frame.View.ObjectTypeInfo.Type);
            if(Frame.View is DetailView) {
                Frame.SetView(Application.CreateDetailView(newObjectSpace, newObjectSpace.GetObject(Frame.View.CurrentObject), Frame.View.IsRoot));
                return;
            }
            if(Frame.View is ListView) {
                Frame.SetView(Application.CreateListView(newObjectSpace, Frame.View.ObjectTypeInfo.Type, true));
                return;
            }
            if(Frame.View is DashboardView) {
                Frame.SetView(Application.CreateDashboardView(newObjectSpace, Frame.View.Id, Frame.View.IsRoot));
            }
        }

        void UpdateNavigationBarForTouchMode(bool touchModeEnabled) {
            if(Window.Template != null) {
                foreach(var actionContainer in Window.Template.GetContainers()) {
                    if(!(actionContainer is NavigationActionContainer navContainer)) {
                        continue;
                    }

                    if(navContainer.NavigationControl is NavBarNavigationControl navControl) {
                        navControl.Appearance.Reset();
                        // -1 means no limit on visible groups.
                        navControl.NavigationPaneMaxVisibleGroups = touchModeEnabled ? 3 : -1;
                        foreach(DevExpress.XtraNavBar.NavBarGroup group in navControl.Groups) {
                            group.GroupStyle = touchModeEnabled ? DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsText : DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsText;
                        }
                        // Only the first nav bar control found is updated.
                        return;
                    }
                }
            }
        }

        private void popupWindowShowActionEraseAuditTrail_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            var os = Application.CreateObjectSpace(typeof(AuditTrailEraser));
            // The cutoff defaults to one year ago today, so with today at March 10 it starts at
            // March 10 of last year.
            e.View = Application.CreateDetailView(os, new AuditTrailEraser { DateTime = DateTime.Today.AddYears(-1) });
        }

        private void popupWindowShowActionEraseAuditTrail_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            var data = (AuditTrailEraser)e.PopupWindow.View.CurrentObject;

            // The eraser is non-persistent, so its object space reaches the database through its
            // additional XPO object space.
            if(((e.PopupWindow.View.ObjectSpace as CompositeObjectSpace)?.AdditionalObjectSpaces.OfType<DevExpress.ExpressApp.Xpo.XPObjectSpace>().FirstOrDefault() ?? e.PopupWindow.View.ObjectSpace) is DevExpress.ExpressApp.Xpo.XPObjectSpace xpos) {
                var sb = new StringBuilder();

                // Records modified before the chosen day, taken as midnight in yyyy-MM-dd form,
                // are first marked deleted through GCRecord; the later statements find everything
                // to remove by that mark.
                sb.AppendLine($"update [AuditDataItemPersistent] set GCRecord = 1 where ModifiedOn < '{data.DateTime:yyyy-MM-dd}'");
                sb.AppendLine();
                // Weak references used as new or old object by any marked record, and audited
                // object references used by marked records but by no retained record, are
                // marked too, before the records themselves are deleted and the links lost.
                sb.AppendLine("update [XPWeakReference] set GCRecord = 1");
                sb.AppendLine("where oid in (select NewObject from AuditDataItemPersistent where GCRecord is not null) or");
                sb.AppendLine("oid in (select OldObject from AuditDataItemPersistent where GCRecord is not null) or");
                sb.AppendLine("oid not in (select AuditedObject from AuditDataItemPersistent where GCRecord is null and AuditedObject is not null) and");
                sb.AppendLine("oid in (select AuditedObject from AuditDataItemPersistent where GCRecord is not null)");            
                sb.AppendLine();
                sb.AppendLine("delete from AuditDataItemPersistent where GCRecord is not null");
                // AuditedObjectWeakReference rows are deleted before their XPWeakReference rows,
                // whose marks are still needed to select them.
                sb.AppendLine("delete from AuditedObjectWeakReference where Oid in (select Oid from [XPWeakReference] where GCRecord is not null)");
                sb.AppendLine("delete from [XPWeakReference] where GCRecord is not null");
                // The statements run as one batch straight on the database, bypassing the object
                // space, so objects already loaded in the application are not updated.
                xpos.Session.ExecuteNonQuery(sb.ToString());
            }
        }
    }
}
