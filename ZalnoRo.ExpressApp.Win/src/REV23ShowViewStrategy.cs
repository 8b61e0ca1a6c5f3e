/*
 * Opens each view in its own window, like the base multiple-window strategy, and brings each new
 * form to the front the first time it is shown. The Shown handler detaches itself before it acts,
 * so it runs once per form.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;

namespace ZalnoRo.ExpressApp.Win
{
    public class REV23ShowViewStrategy : ShowInMultipleWindowsStrategy
    {
        public REV23ShowViewStrategy(XafApplication application)
            : base(application)
        {
        }

        protected override void ShowWindow(WinWindow window)
        {
            // Subscribed before the base call, so the handler is attached before the base code
            // shows the form.
            window.Form.Shown += new EventHandler(Form_Shown);
            base.ShowWindow(window);
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            ((Form)sender).Shown -= new EventHandler(Form_Shown);
            ((Form)sender).BringToFront();
        }
    }
}
