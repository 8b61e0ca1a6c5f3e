/*
 * Runs the backup as a Windows service. OnStart starts Program.ThreadProc on its own thread, and
 * OnStop aborts that thread and waits for it to end. The service name is set by
 * InitializeComponent.
 */
using System.ServiceProcess;


namespace ZalnoRo.Services.Backup
{
    public class BackupServiceWin : ServiceBase
    {
        private System.Threading.Thread thread;
        private System.ComponentModel.IContainer components;

        public BackupServiceWin()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            this.thread = new System.Threading.Thread(Program.ThreadProc);
            this.thread.Start();
        }

        protected override void OnStop()
        {
            // Abort raises a ThreadAbortException inside ThreadProc, which is blocked in
            // Console.ReadLine. Join then waits until that thread has finished unwinding, so
            // OnStop returns only after the worker thread is gone.
            this.thread.Abort();
            this.thread.Join();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "REV23DesktopBackupService";
        }
    }
}
