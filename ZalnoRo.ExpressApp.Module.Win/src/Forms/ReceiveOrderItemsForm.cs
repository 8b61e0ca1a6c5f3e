/*
 * Each Enter in the text box passes the code to Receive, which finds the item by the same rule as
 * the price check and adds one to its count in the received dictionary. RefreshList then redraws
 * the list from that dictionary. Only the OK handler calls ApplyReceivedItems, which adds the
 * counts to OnHand on the LocationInventoryItem objects of the caller's object space. Cancel
 * closes without touching any object, and this form commits nothing.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    /// <summary>
    /// Receives an order: each scan of an item's name, UPC or barcode counts one more unit of it;
    /// OK adds the counted units to the items' stock at the current location in the caller's
    /// object space, which the caller commits.
    /// </summary>
    public class ReceiveOrderItemsForm : XtraForm
    {
        readonly IObjectSpace objectSpace;
        /// <summary>
        /// Units counted so far for each location entry, filled by Receive and emptied by
        /// ApplyReceivedItems.
        /// </summary>
        readonly Dictionary<LocationInventoryItem, int> received = new Dictionary<LocationInventoryItem, int>();
        TextEdit textEditBarcode;
        ListBoxControl listBoxControlItems;
        SimpleButton buttonOk;
        SimpleButton buttonCancel;

        public ReceiveOrderItemsForm(IObjectSpace objectSpace)
        {
            this.objectSpace = objectSpace;
            InitializeComponent();
        }

        /// <summary>
        /// Counts one unit of the item with this code; false (and a message) when no item of the
        /// current location matches.
        /// </summary>
        public bool Receive(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return false;
            }
            var item = objectSpace.FindObject<InventoryItem>(CriteriaOperator.Parse("Name = ? Or Upc = ? Or (Locations[Location.Oid = CurrentLocationId() And Barcode = ?])", code, code, code));
            // An item with no entry for this location is rejected just like an unknown code.
            var locationItem = item?.LocationContext;
            if (locationItem == null)
            {
                XtraMessageBox.Show($"Could not find item with UPC or Barcode of {code}", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // TryGetValue leaves count at 0 for a new entry, so the first scan stores 1, the next
            // 2, and so on.
            received.TryGetValue(locationItem, out int count);
            received[locationItem] = count + 1;
            RefreshList();
            return true;
        }

        /// <summary>
        /// Adds the counted units to each item's on-hand quantity.
        /// </summary>
        public void ApplyReceivedItems()
        {
            foreach (var pair in received)
            {
                // For example, OnHand 5 with 3 scans becomes 8. The change stays in the object
                // space until the caller commits it.
                pair.Key.OnHand += pair.Value;
            }
            // Cleared so that a second call does not add the same units again.
            received.Clear();
        }

        void RefreshList()
        {
            // Rebuilt in full after every scan, one line per entry, such as "3 x " followed by the
            // item name.
            listBoxControlItems.Items.Clear();
            foreach (var pair in received)
            {
                listBoxControlItems.Items.Add($"{pair.Value} x {pair.Key.InventoryItem.Name}");
            }
        }

        void textEditBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Receive(textEditBarcode.Text);
                textEditBarcode.Text = null;
                textEditBarcode.Focus();
                e.Handled = true;
            }
        }

        void buttonOk_Click(object sender, EventArgs e)
        {
            ApplyReceivedItems();
            // buttonOk has no DialogResult of its own, so it is set here, after the counts are
            // applied, to close the dialog with OK.
            DialogResult = DialogResult.OK;
        }

        void InitializeComponent()
        {
            textEditBarcode = new TextEdit();
            listBoxControlItems = new ListBoxControl();
            buttonOk = new SimpleButton();
            buttonCancel = new SimpleButton();
            SuspendLayout();
            textEditBarcode.Location = new System.Drawing.Point(12, 12);
            textEditBarcode.Name = "textEditBarcode";
            textEditBarcode.Size = new System.Drawing.Size(400, 22);
            textEditBarcode.TabIndex = 0;
            textEditBarcode.KeyDown += textEditBarcode_KeyDown;
            listBoxControlItems.Location = new System.Drawing.Point(12, 44);
            listBoxControlItems.Name = "listBoxControlItems";
            listBoxControlItems.Size = new System.Drawing.Size(400, 240);
            listBoxControlItems.TabIndex = 1;
            buttonOk.Location = new System.Drawing.Point(206, 294);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(100, 28);
            buttonOk.TabIndex = 2;
            buttonOk.Text = "OK";
            buttonOk.Click += buttonOk_Click;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(312, 294);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(100, 28);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Cancel";
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(424, 334);
            Controls.Add(textEditBarcode);
            Controls.Add(listBoxControlItems);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ReceiveOrderItemsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Receive Order Items";
            ResumeLayout(false);
        }
    }
}
