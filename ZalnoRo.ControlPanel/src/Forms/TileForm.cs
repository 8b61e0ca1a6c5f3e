/*
 * Shows a tile dashboard of Windows services and tools, and opens a tool module in the side detail
 * panel when a tile or a menu item is picked. Each tile's Tag starts as a module Type; InitModule
 * builds the module on first use, and ShowModule swaps the Tag for the instance when the module
 * allows reuse, so later visits show the same object. ModuleChanger switches between the tile view
 * and the detail view, while CloseModule saves, hides and possibly disposes the open module. A
 * one-second timer polls four service controllers and redraws their tiles' status image, text and
 * colour.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZalnoRo.ControlPanel.BaseModules;
using ZalnoRo.ControlPanel.Controls;
using ZalnoRo.ControlPanel.Controls.Data;
using ZalnoRo.ControlPanel.Modules;
using ZalnoRo.Common.Win.Helpers;
using ZalnoRo.Common.Win.Utils;
using ZalnoRo.SqlServer;
using DevExpress.XtraEditors;
using ZalnoRo.ControlPanel.Properties;
using System.ServiceProcess;

namespace ZalnoRo.ControlPanel.Forms
{
    public partial class TileForm : XtraForm
    {
        /// <summary>
        /// Moves the view between the tile control and the detail panel; it is given the
        /// separator's width, 40 pixels in the designer layout.
        /// </summary>
        ModuleChanger changer;
        /// <summary>
        /// The plain caption, which SetFormCaption restores whenever no module is open.
        /// </summary>
        const string MainCaption = "RENSATIX Desktop Control Panel";

        public TileForm()
        {
            InitializeComponent();
            SetFormCaption();

            // ConnectionStrings returns null for a missing "ConnectionString" entry, so the form
            // cannot be built without it.
            var connStr = ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
            var SqlServerInstance = SqlTools.GetSqlServerInstanceNameFromConnectionString(connStr);

            // The database tile tracks the service named by the configured SQL Server instance,
            // replacing the name set in the designer.
            serviceControllerDatabaseService.ServiceName = SqlServerInstance;

            changer = new ModuleChanger(this, tileControlMain, pnlDetail, pnlSeparator.Width);
            // The top panel is sized to the label before the label docks left, so the strip is
            // exactly the back arrow's height.
            pnlTop.Height = backLabel1.Height;
            backLabel1.Dock = System.Windows.Forms.DockStyle.Left;
            // With GetDPI returning 96 the tile size is 96 + 69 = 165, the same size the designer
            // uses.
            tileControlMain.ItemSize = DisplayHelper.GetDPI() + 69;

            RegisterItems();
        }

        void RegisterItems()
        {
            // Tags hold module types here; ShowModule may later replace a tag with a built,
            // reusable module instance.
            tileItemIntegrationService.Tag = typeof(IntegrationServiceModule);
            tileItemBackupService.Tag = typeof(BackupServiceModule);
            tileItemWorkflowService.Tag = typeof(WorkflowServiceModule);
            tileItemDatabaseService.Tag = typeof(DatabaseServiceModule);
            tileItemResetAdministratorPassword.Tag = typeof(ResetAdministratorPasswordModule);
            tileItemBackupRestoreDatabase.Tag = typeof(BackupRestoreDatabaseModule);
        }

        void MainForm_Shown(object sender, EventArgs e)
        {
            changer.ShowPanel(true, false);
        }

        /// <summary>
        /// Starts a second copy of this program with elevation and closes the current one only if
        /// that start succeeds.
        /// </summary>
        internal static void RestartElevated()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = true;
            startInfo.WorkingDirectory = Environment.CurrentDirectory;
            startInfo.FileName = Application.ExecutablePath;
            startInfo.Verb = "runas"; // this is what actually runs the process as administrator

            try
            {
                // Disposing the Process object only releases its handle; the started program keeps
                // running.
                using (Process p = Process.Start(startInfo))
                {
                }
            }
            catch (Win32Exception)
            {
                //The user may have cancelled the UAC elevation
                return;
            }
            Application.Exit();
        }

        BaseModule InitModule(object tag, object current, bool directSwitching, TileItem item)
        {
            // A null tag means the tile has no module, so nothing is shown.
            if (tag == null) return null;
            BaseModule module = null;
            Cursor.Current = Cursors.WaitCursor;
            // Stays true only when the tag is already a module instance, i.e. a reused module; a
            // Type tag means the module is being created now.
            bool defaultModule = true;
            try
            {
                if (tag is Type)
                {
                    defaultModule = false;
                    // Modules need a public parameterless constructor; without one the tile does
                    // nothing.
                    var ci = (tag as Type).GetConstructor(Type.EmptyTypes);
                    if (ci == null) return null;
                    tag = ci.Invoke(null);
                    // Major version 6 and above is Windows Vista onward, where UAC applies; there
                    // a module needing elevation restarts the program instead of opening.
                    if (((BaseModule)tag).RequiresElevation && !Common.Win.UAC.IsAdministrator &&
                        Environment.OSVersion.Version.Major >= 6)
                    {
                        // Restart program and run as admin
                        RestartElevated();
                        return null;
                    }
                    ((BaseModule)tag).InitModule(barManager1, null);
                    ((BaseModule)tag).ModuleClosed += TileForm_ModuleClosed;
                    ((BaseModule)tag).RequestModuleChange += TileForm_RequestModuleChange;
                }
                module = tag as BaseModule;
                if (module != null)
                {
                    // For a reused module reached by direct switching, a draft image is taken
                    // before the container is cleared and shown afterwards by ShowDraftPanel.
                    if (defaultModule && directSwitching) changer.SetDraftImage();
                    pnlDetailContainer.Controls.Clear();
                    pnlDetailContainer.Controls.Add(module);

                    // Marks the chosen tile as current in the top menu panel.
                    menuPanel1.SetCurrentModule(item);

                    module.Dock = DockStyle.Fill;
                    module.ShowModule(current);
                    if (defaultModule && directSwitching) changer.ShowDraftPanel();
                    else
                        changer.ShowPanel(false, defaultModule);
                    HtmlText = string.Format("{0} {1}", MainCaption, module.ModuleCaption, AppConst.HtmlInformationColor);
                }
            }
            finally
            {
                // The wait cursor is reset even when construction or ShowModule throws.
                Cursor.Current = Cursors.Default;
            }
            return module;
        }

        void TileForm_RequestModuleChange(object sender, RequestModuleChangeEventArgs e)
        {
            // The requesting module names the type to switch to; the switch is always treated as
            // direct.
            ShowModuleByType(e.ModuleType, null, true);
        }

        void TileForm_ModuleClosed(object sender, EventArgs e)
        {
            CloseModule();
        }

        /// <summary>
        /// Saves the settings of the module currently in the container before InitModule replaces
        /// it.
        /// </summary>
        void ShowModule(TileItem item, object current, bool directSwitching)
        {
            if (pnlDetailContainer.Controls.Count > 0 &&
                pnlDetailContainer.Controls[0] is BaseModule)
                ((BaseModule)pnlDetailContainer.Controls[0]).SaveSettings();

            BaseModule module = InitModule(item.Tag, current, directSwitching, item);
            // Storing the instance in the tag makes later calls take InitModule's reuse path;
            // modules without AllowReuse are rebuilt each time.
            if (module != null && item.Tag != module && module.AllowReuse)
            {
                item.Tag = module;
            }
        }

        /// <summary>
        /// Compares exact runtime types, so a subclass of the requested type does not match; each
        /// matching tile is shown in turn.
        /// </summary>
        void ShowModuleByType(object baseModule, object current, bool directSwitching)
        {
            foreach (TileGroup grp in tileControlMain.Groups)
            {
                foreach (TileItem item in grp.Items)
                {
                    if (item.Tag is Type)
                    {
                        if ((Type)item.Tag == (Type)baseModule) ShowModule(item, null, true);
                    }
                    else if (item.Tag is BaseModule)
                    {
                        if ((item.Tag as BaseModule).GetType() == (Type)baseModule) ShowModule(item, null, true);
                    }
                }
            }
        }

        private void tileControlMain_ItemClick(object sender, DevExpress.XtraEditors.TileItemEventArgs e)
        {
            // Tile clicks are not direct switches; the current frame's tag, or null when there is
            // none, is passed as the module's context.
            ShowModule(e.Item, e.Item.CurrentFrame != null ? e.Item.CurrentFrame.Tag : null, false);
        }

        private void backLabel1_Click(object sender, EventArgs e)
        {
            CloseModule();
        }

        private void menuPanel1_ItemClick(object sender, System.EventArgs e)
        {
            var item = sender as TileItem;
            if (item == null) return;
            // The menu panel raises the event with the clicked TileItem as sender; any other
            // sender is ignored.
            ShowModule(item, item.CurrentFrame != null ? item.CurrentFrame.Tag : null, true);
        }

        private void SetFormCaption()
        {
            this.HtmlText = string.Format("{0}", MainCaption);
        }

        /// <summary>
        /// The view returns to the tiles first; then the open module saves its settings, is hidden,
        /// and is disposed unless its instance is kept in a tile tag for reuse.
        /// </summary>
        void CloseModule()
        {
            changer.ShowPanel(true, true);
            ((BaseModule)pnlDetailContainer.Controls[0]).SaveSettings();
            ((BaseModule)pnlDetailContainer.Controls[0]).HideModule();
            if (!((BaseModule)pnlDetailContainer.Controls[0]).AllowReuse) ((BaseModule)pnlDetailContainer.Controls[0]).Dispose();
            SetFormCaption();
        }

        /// <summary>
        /// Runs every 1000 ms; only the four service tiles are updated, the tool tiles are not.
        /// </summary>
        private void timerServiceStatus_Tick(object sender, EventArgs e)
        {
            SetServiceTileIcon(tileItemDatabaseService, serviceControllerDatabaseService);
            SetServiceTileIcon(tileItemIntegrationService, serviceControllerIntegrationService);
            SetServiceTileIcon(tileItemWorkflowService, serviceControllerWorkflowService);
            SetServiceTileIcon(tileItemBackupService, serviceControllerBackupService);
        }

        /// <summary>
        /// Works like SetServiceTileIcon but writes to the first frame's image and third element,
        /// and also turns timerDatabaseSize on only while the service is running.
        /// </summary>
        private void SetDatabaseServiceTileIcon(TileItem tileItem, ServiceControllerEx serviceController)
        {
            try
            {
                if (tileItem.Tag == null)
                {
                    return;
                }

                serviceController.Refresh();
                // A disabled startup type wins over the run state; the method returns before the
                // status text or colour is touched.
                if (serviceController.StartupType == "Disabled")
                {
                    // Set the icon to 'Disabled"
                    tileItem.Frames[0].BackgroundImage = Resources.ServiceDisabled;
                    tileItem.Frames[0].Elements[2].Text = "<size=-3>Disabled</size>";
                    tileItem.CurrentFrameIndex = 0;
                    tileItem.StopAnimation();
                    timerDatabaseSize.Enabled = false;
                    return;
                }

                switch (serviceController.Status)
                {
                    case ServiceControllerStatus.Running:
                        tileItem.Frames[0].BackgroundImage = Resources.StartService;
                        timerDatabaseSize.Enabled = true;
                        break;

                    case ServiceControllerStatus.StartPending:
                    case ServiceControllerStatus.StopPending:
                    case ServiceControllerStatus.ContinuePending:
                    case ServiceControllerStatus.PausePending:
                        tileItem.Frames[0].BackgroundImage = Resources.ServiceWaiting;
                        timerDatabaseSize.Enabled = false;
                        break;

                    case ServiceControllerStatus.Paused:
                        tileItem.Frames[0].BackgroundImage = Resources.PauseService;
                        timerDatabaseSize.Enabled = false;
                        break;

                    case ServiceControllerStatus.Stopped:
                        tileItem.Frames[0].BackgroundImage = Resources.StopService;
                        timerDatabaseSize.Enabled = false;
                        break;

                    default:
                        break;
                }

                // The status name is written for every state, including those the switch leaves
                // without a new image.
                tileItem.Frames[0].Elements[2].Text = string.Format("<size=-2>{0}</size>", serviceController.Status.ToString());
                tileItem.Appearance.BackColor = tileControlMain.ItemAppearance.BackColor;
            }
            catch
            {
                // On any failure the tile returns to its first frame with animation stopped and
                // turns red (RGB 185, 19, 26).
                tileItem.CurrentFrameIndex = 0;
                tileItem.StopAnimation();

                tileItem.Appearance.BackColor = Color.FromArgb(185, 19, 26);
            }
        }

        private void SetServiceTileIcon(TileItem tileItem, ServiceControllerEx serviceController)
        {
            try
            {
                if (tileItem.Tag == null)
                    return;
                // Refresh runs before StartupType and Status are read, so each tick reads the
                // service as it is now.
                serviceController.Refresh();
                if (serviceController.StartupType == "Disabled")
                {
                    // Set the icon to 'Disabled"
                    tileItem.BackgroundImage = Resources.ServiceDisabled;
                    tileItem.Text = "<size=-3>Disabled</size>";
                    return;
                }

                switch (serviceController.Status)
                {
                    // Running, pending, paused and stopped states each get their own background
                    // image; any other status keeps the previous image.
                    case ServiceControllerStatus.Running:
                        tileItem.BackgroundImage = Resources.StartService;
                        break;

                    case ServiceControllerStatus.StartPending:
                    case ServiceControllerStatus.StopPending:
                    case ServiceControllerStatus.ContinuePending:
                    case ServiceControllerStatus.PausePending:
                        tileItem.BackgroundImage = Resources.ServiceWaiting;
                        break;

                    case ServiceControllerStatus.Paused:
                        tileItem.BackgroundImage = Resources.PauseService;
                        break;

                    case ServiceControllerStatus.Stopped:
                        tileItem.BackgroundImage = Resources.StopService;
                        break;

                    default:
                        break;
                }

                tileItem.Text = string.Format("<size=-2>{0}</size>", serviceController.Status.ToString());
                // A successful read resets the tile's back colour, clearing any red left by an
                // earlier failed tick.
                tileItem.Appearance.BackColor = tileControlMain.ItemAppearance.BackColor;

            }
            catch
            {
                // Any exception from the refresh or the status reads turns the tile red and leaves
                // its image and text as they were.
                tileItem.Appearance.BackColor = Color.FromArgb(185, 19, 26);
            }
        }

        private void TileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A detail panel docked to Fill is taken to mean a module is open, so its settings are
            // saved before the form closes.
            if (pnlDetail.Dock == System.Windows.Forms.DockStyle.Fill)
                ((BaseModule)pnlDetailContainer.Controls[0]).SaveSettings();
        }

        private void TileForm_Load(object sender, EventArgs e)
        {
            // Only the four service tiles are added to the top menu, each under a short upper-case
            // label.
            menuPanel1.AddItem(tileItemIntegrationService, "INTEGRATION");
            menuPanel1.AddItem(tileItemWorkflowService, "RECEPTIONIST");
            menuPanel1.AddItem(tileItemBackupService, "BACKUP");
            menuPanel1.AddItem(tileItemDatabaseService, "DATABASE");
        }

        private void timerDatabaseSize_Tick(object sender, EventArgs e)
        {
        }
    }
}
