using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    /// <summary>
    /// First-run setup: names the studio that the database updater created. UpdateDatabase runs
    /// the modules' database updaters on the configured database.
    /// </summary>
    public class SetupWizard : XtraForm
    {
        readonly TextEdit textEditStudioName = new TextEdit { Dock = DockStyle.Top, Name = "StudioName" };

        public SetupWizard(IObjectSpace objectSpace, Location location)
        {
            Text = "RENSATIX Desktop Setup";
            Size = new Size(440, 200);
            StartPosition = FormStartPosition.CenterScreen;
            textEditStudioName.Text = location.Name;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var finish = new SimpleButton { Text = "Finish", DialogResult = DialogResult.OK };
            finish.Click += (s, e) => location.Name = textEditStudioName.Text;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(finish);
            Controls.Add(textEditStudioName);
            Controls.Add(new Label { Text = "Welcome! What is the name of your studio?", Dock = DockStyle.Top, Padding = new Padding(8) });
            Controls.Add(buttons);
            AcceptButton = finish;
            CancelButton = cancel;
        }

        /// <summary>
        /// Creates and updates the schema and the default data (studio, roles, administrator) of
        /// the database that the configuration names.
        /// </summary>
        public static void UpdateDatabase()
        {
            ConfigurationManager.RefreshSection("connectionStrings");
            using (var application = new ExpressAppWindowsFormsApplication())
            {
                application.Setup();
                application.CreateDatabaseUpdater().Update();
            }
        }
    }
}
