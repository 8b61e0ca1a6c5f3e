/*
 * Offers a Receive Order Items action on root inventory item list views, shown only to users who
 * may write inventory items. The form edits the list view's own object space, and changes are
 * committed only when it closes with OK.
 */
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Forms;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public partial class InventoryItemReceiveOrderController : ViewController
    {
        public InventoryItemReceiveOrderController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            bool userCanEdit = SecuritySystem.IsGranted(
                    new PermissionRequest(View.ObjectSpace, typeof(InventoryItem), "Write", null, null));

            // The "Security" key on the Active list hides the action whenever write access is not
            // granted.
            simpleActionReceiveOrderItems.Active.SetItemValue("Security", userCanEdit);
        }

        private void simpleActionReceiveOrderItems_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            using (ReceiveOrderItemsForm roiForm = new ReceiveOrderItemsForm(View.ObjectSpace))
            {
                if (roiForm.ShowDialog() == DialogResult.OK)
                    View.ObjectSpace.CommitChanges();
            }
        }
    }
}
