/*
 * Lists recent matching Application event log entries and lets the user copy them. The constructor
 * shows a wait form while LoadEventViewer runs a WMI query over Win32_NTLogEvent. Each returned
 * entry becomes one "Name: value" line per non-null property in the list box, followed by a dashed
 * separator line. The Copy button joins every list line into clipboard text.
 */
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using System;
using System.Management;
using System.Text;
using System.Windows.Forms;

namespace ZalnoRo.ControlPanel.Forms
{
    public partial class EventViewerForm : XtraForm
    {
        public EventViewerForm()
        {
            InitializeComponent();
            try
            {
                // The wait form is shown before the load because the query runs on this thread and
                // blocks until every entry is read.
                DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(FindForm(), typeof(MyWaitForm), true, true);
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Reading Event Log");
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
                LoadEventViewer();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                // If the query or the listing throws, the user sees the message and the form is
                // closed rather than left half filled.
                Close();
            }
            finally
            {
                // This runs on success and on failure alike, so the wait form is always taken
                // down.
                DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);
            }
        }   

        private void LoadEventViewer()
        {
            string dateYesterday;
            DateTime myDate = DateTime.Now;
            // The cutoff is 90 days before now, whatever the variable name says.
            myDate = myDate.AddDays(-90);
           
            // WMI compares TimeGenerated as a DMTF datetime string, so the cutoff is converted to
            // that format first.
            dateYesterday = ManagementDateTimeConverter.ToDmtfDateTime(myDate);

            // An entry passes if it matches either the source name or the message text, and also
            // both the EventType and time filters; the % signs let the namespace text appear
            // anywhere in the message.
            var query = string.Format("SELECT * FROM Win32_NTLogEvent WHERE Logfile = 'Application' And (SourceName = 'REV23DesktopWorkflowService' Or Message Like '%ZalnoRo.Services.Workflow%') And EventType = 1 AND TimeGenerated > '{0}'", dateYesterday);

            var searcher = new ManagementObjectSearcher(query);

            foreach (ManagementObject entry in searcher.Get())
            {
                foreach (var prop in entry.Properties)
                {
                    // Properties with no value are skipped, so an entry can produce fewer lines
                    // than it has properties.
                    if (entry[prop.Name] != null)
                    {
                        listBoxControl1.Items.Add(string.Format("{0}: {1}", prop.Name, entry[prop.Name].ToString()));
                    }
                }
                listBoxControl1.Items.Add("---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
            }
        }

        private void windowsUIButtonPanel1_ButtonClick(object sender, ButtonEventArgs e)
        {
            // The button is found by its caption text, so this must match the caption set in the
            // designer.
            if (((WindowsUIButton)e.Button).Properties.Caption == "Copy")
            {
                StringBuilder sb = new StringBuilder();

                foreach (var obj in listBoxControl1.Items)
                {
                    sb.AppendLine(obj.ToString());
                }

                // An empty list leaves the clipboard untouched; Clipboard.SetText rejects an empty
                // string.
                if (sb.Length > 0)
                {
                    Clipboard.SetText(sb.ToString());
                }
            }
        }
    }
}
