/*
 * Creates a deposit credit through a modal form and returns the object the form built when the
 * user confirms with OK.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB.Helpers;
using System.Windows.Forms;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Model;
using ZalnoRo.ExpressApp.Module.ViewControllers;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class MyNewObjectViewControllerWin: MyNewObjectViewController
    {
        public override object OnDepositCreditCreating(IObjectSpace objectSpace) {
            using (NewDepositCreditForm nForm = new NewDepositCreditForm(objectSpace))
            {
                if (nForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return nForm.DepositCredit;
                }
                else 
                {
                    // Any other dialog result discards every unsaved change in the object space,
                    // including changes the form made, and null tells the caller that nothing was
                    // created.
                    objectSpace.Rollback(true);
                    return null;
                }
            }
        }
    }
}
