/*
 * Builds a list of inventory items from typed or scanned codes and, on OK, writes them into a
 * customer invoice. Each Enter press looks up one item and appends it to the list, where Delete
 * can remove entries. OK walks the list, either raising the quantity of an invoice line that
 * already holds the item or creating a new line, then commits the object space. The handlers need
 * the object space and invoice that only the public constructor supplies.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    public partial class CustomerInvoiceScanBarcodeForm : XtraForm
    {
        CustomerInvoice customerInvoice;
        IObjectSpace objectSpace;

        protected internal CustomerInvoiceScanBarcodeForm()
        {
            InitializeComponent();
            textEditBarcode.Focus();
        }

        public CustomerInvoiceScanBarcodeForm(IObjectSpace objectSpace, CustomerInvoice customerInvoice)
            : this()
        {
            this.objectSpace = objectSpace;
            this.customerInvoice = customerInvoice;
        }

        private void textEditBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter, or Ctrl+M, submits the current text, and other keys fall through to normal
            // editing.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter || (e.Modifiers == Keys.Control && e.KeyCode == Keys.M))
            {
                if(string.IsNullOrWhiteSpace(textEditBarcode.Text))
                {
                    return;
                }
                // The same text is tried as the item name, the UPC, or a barcode on the item's
                // entry for the current location. FindObject yields one match or null.
                var item = objectSpace.FindObject<InventoryItem>(CriteriaOperator.Parse("Name = ? Or Upc = ? Or (Locations[Location.Oid = CurrentLocationId() And Barcode = ?])", textEditBarcode.Text, textEditBarcode.Text, textEditBarcode.Text));
                if(item != null)
                {
                    listBoxControl1.Items.Add(item);
                    // Selecting the new entry keeps the latest scan in view and makes it the one
                    // Delete removes.
                    listBoxControl1.SelectedIndex = listBoxControl1.Items.Count - 1;
                    textEditBarcode.Text = null;
                    textEditBarcode.Focus();
                }
                else
                {
                    XtraMessageBox.Show($"Could not find item with UPC or Barcode of {textEditBarcode.Text}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Clearing after a miss lets the next scan start in an empty box.
                    textEditBarcode.Text = null;
                    textEditBarcode.Focus();
                }
            }
        }

        private void textEditBarcode_EditValueChanged(object sender, EventArgs e)
        {
            
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            foreach (var item in listBoxControl1.Items)
            {
                CustomerInvoiceItem invoiceItem = null;
                var inventoryItem = objectSpace.GetObject<InventoryItem>((InventoryItem)item);
                // Each list entry counts as one unit. A line holding the same item gets its
                // quantity raised by one, and lines that are not CustomerInvoiceItem are skipped.
                foreach (var invoiceItemToSearch in customerInvoice.Items)
                {
                    if (invoiceItemToSearch is CustomerInvoiceItem && ((CustomerInvoiceItem)invoiceItemToSearch).InventoryItem == inventoryItem)
                    {
                        invoiceItem = (CustomerInvoiceItem)invoiceItemToSearch;
                        invoiceItem.Quantity += 1;
                        break;
                    }
                }
                if (invoiceItem == null)
                {
                    invoiceItem = objectSpace.CreateObject<CustomerInvoiceItem>();
                    invoiceItem.Invoice = customerInvoice;
                    invoiceItem.InventoryItem = objectSpace.GetObject<InventoryItem>((InventoryItem)item);
                }
            }
            // A single commit saves every updated and created line before the dialog closes with
            // OK.
            objectSpace.CommitChanges();
            DialogResult = DialogResult.OK;
        }

        private void listBoxControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so Delete on an empty list does
            // nothing.
            if(e.KeyCode == Keys.Delete && listBoxControl1.SelectedIndex > -1)
            {
                listBoxControl1.Items.RemoveAt(listBoxControl1.SelectedIndex);
            }
        }
    }
}
