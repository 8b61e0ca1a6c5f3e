/*
 * On the logon detail view, pressing Ctrl+Alt+Shift+S fills the logon parameters' Employee with
 * the employee whose UserName is "SupportUser".
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win.Editors;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Win;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class LogonHiddenUserViewController : ViewController
    {
        public LogonHiddenUserViewController()
            : base()
        {
            TargetObjectType = typeof(ZalnoRoLogonParameters);
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            View.ControlsCreated += View_ControlsCreated;
        }

        private void View_ControlsCreated(object sender, EventArgs e)
        {
            // The frame is cast to WinWindow, so this controller depends on the Windows Forms
            // frame.
            Form f = ((WinWindow)Frame).Form;
            // KeyPreview lets the form receive key presses before the focused editor does, so the
            // shortcut works from any field.
            f.KeyPreview = true;
            f.KeyDown += new KeyEventHandler(form_KeyDown);
        }

        void form_KeyDown(object sender, KeyEventArgs e)
        {
            // When no such employee exists, FindObject returns null and Employee is set to null.
            if ((e.KeyCode == Keys.S) && e.Alt && e.Control && e.Shift)
            {
                ((ZalnoRoLogonParameters)View.CurrentObject).Employee =
                    View.ObjectSpace.FindObject<Employee>(new BinaryOperator("UserName", "SupportUser"));                
            }
        }
    }
}
