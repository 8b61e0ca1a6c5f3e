/*
 * Adds a glyph button to the Customer lookup editor on invoice detail views. When the button is
 * clicked, it sets the invoice's customer to the record flagged IsDefaultCustomer. The button is
 * added once the view's controls exist. The click handler tells it apart from the editor's other
 * buttons by its Tag.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors.Controls;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class CustomerInvoiceDefaultCustomerViewController : ViewController<DetailView>
    {
        public CustomerInvoiceDefaultCustomerViewController()
        {
            TargetObjectType = typeof(CustomerInvoice);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            View.ControlsCreated += View_ControlsCreated;
        }

        void View_ControlsCreated(object sender, EventArgs e)
        {
            var cuustomerPropertyEditor = ((CompositeView)View).GetItems<LookupPropertyEditor>();
            foreach (LookupPropertyEditor lookupPropertyEditor in cuustomerPropertyEditor)
            {
                if (lookupPropertyEditor.Id == "Customer")
                {
                    // The button is enabled only when the editor allows editing, so a read-only
                    // invoice shows it disabled.
                    var button = new EditorButton()
                    {
                        Enabled = (bool)lookupPropertyEditor.AllowEdit,
                        Kind = ButtonPredefines.Glyph,
                        Image = (System.Drawing.Image)ImageLoader.Instance.GetImageInfo("DefaultCustomer").Image,
                        IsLeft = false,
                        ToolTip = "Use Default Customer",
                        Tag = "DefaultCustomer"
                    };
                    if (lookupPropertyEditor.Control != null)
                    {
                        // Because the new button goes in at index 0, the last index still points
                        // to the button that was last before the insertion, and that button stays
                        // the action button.
                        lookupPropertyEditor.Control.Properties.Buttons.Insert(0, button);
                        lookupPropertyEditor.Control.Properties.ActionButtonIndex = lookupPropertyEditor.Control.Properties.Buttons.Count - 1;
                        lookupPropertyEditor.Control.Properties.ButtonClick += Control_ButtonClick;
                    }

                }
            }
        }

        void Control_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // ButtonClick fires for every button of the editor, so any button without the
            // DefaultCustomer tag keeps its normal behaviour.
            if (e.Button.Tag as string != "DefaultCustomer")
            {
                return;
            }

            // If no customer is flagged as default, FindObject returns null and the invoice's
            // customer is cleared.
            Customer defaultCustomer = ObjectSpace.FindObject<Customer>(new BinaryOperator("IsDefaultCustomer", true));
            ((CustomerInvoice)(View.CurrentObject)).Customer = defaultCustomer;
        }
    }

    
}
