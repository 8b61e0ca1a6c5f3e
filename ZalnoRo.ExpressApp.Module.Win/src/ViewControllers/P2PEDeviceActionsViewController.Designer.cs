using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using System;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Services;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class P2PEDeviceActionsViewController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction simpleActionConfigure;

        public P2PEDeviceActionsViewController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Saving a terminal first tests the connection to it.
            View.ObjectSpace.Committing += ObjectSpace_Committing;
        }
        protected override void OnDeactivated() {
            View.ObjectSpace.Committing -= ObjectSpace_Committing;
            base.OnDeactivated();
        }
        private async void simpleActionConfigure_Execute(object sender, SimpleActionExecuteEventArgs e) {
            P2PEDeviceServiceWin srv = new P2PEDeviceServiceWin(Application, View.ObjectSpace, View);
            await srv.GetTerminals();
        }
        private async void ObjectSpace_Committing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (View is DetailView) {
                object obj = View.CurrentObject;
                if (obj is P2PEDevice) {
                    e.Cancel = true;
                    var device = (P2PEDevice)obj;
                    try {
                        DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(((System.Windows.Forms.Control)View.Control).FindForm(), typeof(ZalnoRo.Common.Win.Forms.ZalnoRoWaitForm), false, true, DevExpress.XtraSplashScreen.ParentFormState.Locked);
                        DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Testing connection to " + device.Name);
                        DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                        RENSATIX.CardConnect.Bolt.BoltClient client = new RENSATIX.CardConnect.Bolt.BoltClient();
                        var connectResult = await client.SendRequest<RENSATIX.CardConnect.Bolt.BoltConnectRequest, RENSATIX.CardConnect.Bolt.BoltConnectResponse>(RENSATIX.CardConnect.Bolt.BoltConnectRequest.Create(device.MerchantID, device.HSN, null, false));
                        if(!connectResult.Success) {
                            DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);
                            if(connectResult.Error != null) {
                                DevExpress.ExpressApp.XafApplicationExtensions.ShowMessage(Application, "CardPointe connection error", connectResult.Error.ErrorMessage, DevExpress.ExpressApp.InformationType.Error, 2000, DevExpress.ExpressApp.WinMessageType.Alert);
                            }
                        }
                        var pingResult = await client.SendRequest<RENSATIX.CardConnect.Bolt.BoltPingRequest, RENSATIX.CardConnect.Bolt.BoltPingResponse>(RENSATIX.CardConnect.Bolt.BoltPingRequest.Create(device.MerchantID, device.HSN, connectResult.SessionKey));
                        if(!pingResult.Success) if(pingResult.Error != null) {
                                DevExpress.ExpressApp.XafApplicationExtensions.ShowMessage(Application, "CardPointe connection error", pingResult.Error.ErrorMessage, DevExpress.ExpressApp.InformationType.Error, 2000, DevExpress.ExpressApp.WinMessageType.Alert);
                            }
                        var displayResult = await client.SendRequest<RENSATIX.CardConnect.Bolt.BoltDisplayRequest, RENSATIX.CardConnect.Bolt.BoltDisplayResponse>(RENSATIX.CardConnect.Bolt.BoltDisplayRequest.Create(device.MerchantID, device.HSN, connectResult.SessionKey, device.DisplayText));
                        var disconnectResult = await client.SendRequest<RENSATIX.CardConnect.Bolt.BoltDisconnectRequest, RENSATIX.CardConnect.Bolt.BoltDisconnectResponse>(RENSATIX.CardConnect.Bolt.BoltDisconnectRequest.Create(device.MerchantID, device.HSN, connectResult.SessionKey));
                        // The commit was cancelled before the first await; once the terminal
                        // answers, the changes are saved without testing again.
                        View.ObjectSpace.Committing -= ObjectSpace_Committing;
                        try {
                            View.ObjectSpace.CommitChanges();
                        }
                        finally {
                            View.ObjectSpace.Committing += ObjectSpace_Committing;
                        }
                    }
                    catch(Exception exception) {
                        DevExpress.ExpressApp.XafApplicationExtensions.ShowMessage(Application, "CardPointe connection error", exception.Message, DevExpress.ExpressApp.InformationType.Error, 2000, DevExpress.ExpressApp.WinMessageType.Alert);
                    }
                    finally {
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);
                    }
                }
            }
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.simpleActionConfigure = new SimpleAction();
            // 
            // simpleActionConfigure
            // 
            this.simpleActionConfigure.Caption = "Configure CardPointe";
            this.simpleActionConfigure.Category = "ObjectsCreation";
            this.simpleActionConfigure.ConfirmationMessage = null;
            this.simpleActionConfigure.Id = "ConfigureCloverConnect";
            this.simpleActionConfigure.ImageName = "BO_P2PEDevice";
            this.simpleActionConfigure.TargetViewNesting = Nesting.Root;
            this.simpleActionConfigure.TargetViewType = ViewType.ListView;
            this.simpleActionConfigure.ToolTip = null;
            this.simpleActionConfigure.TypeOfView = typeof(ListView);
            this.simpleActionConfigure.Execute += simpleActionConfigure_Execute;
            //
            // P2PEDeviceActionsViewController
            //
            this.Actions.Add(this.simpleActionConfigure);
            this.TargetObjectType = typeof(P2PEDevice);
        }

        #endregion
    }
}
