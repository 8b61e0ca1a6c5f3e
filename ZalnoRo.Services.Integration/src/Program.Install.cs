/*
 * Windows service host that runs Program.ThreadProc on its own thread, which is started in
 * OnStart. OnStop aborts that thread and waits for it. InitializeComponent, which the constructor
 * calls, sets the service name.
 */
using System.ServiceProcess;

namespace ZalnoRo.Services.Integration {
    public class IntegrationServiceWin : ServiceBase {
        private System.Threading.Thread thread;
        private System.ComponentModel.IContainer components = null;
        public IntegrationServiceWin() {
            this.InitializeComponent();
        }
        protected override void OnStart(string[] args) {
            this.thread = new System.Threading.Thread(Program.ThreadProc);
            this.thread.Start();
        }
        protected override void OnStop() {
            // Abort raises ThreadAbortException inside ThreadProc; Join then blocks OnStop until
            // that thread has unwound and exited.
            this.thread.Abort();
            this.thread.Join();
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.ServiceName = "REV23DesktopIntegrationService";
        }
    }
}
