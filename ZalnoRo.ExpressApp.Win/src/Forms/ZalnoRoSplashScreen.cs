using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.ExpressApp.Win.Forms
{
    /// <summary>
    /// Shown while the application loads its modules and opens the database.
    /// </summary>
    public class ZalnoRoSplashScreen : XtraForm
    {
        public ZalnoRoSplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            Size = new Size(420, 160);
            BackColor = Color.White;
            Controls.Add(new Label { Text = $"{Application.ProductName} {Application.ProductVersion}\r\nStarting...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 12f) });
        }
    }
}
