/*
 * Each Enter in the text box runs CheckPrice, which looks the code up through the object space
 * passed in and writes the result into the label. The box is then cleared and refocused, ready for
 * the next scan. CheckPrice only reads objects and returns the text it displayed.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Xpo;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.Forms
{
    /// <summary>
    /// Looks up an item by name, UPC or the current location's barcode and shows its price and
    /// stock at the current location. Nothing is changed.
    /// </summary>
    public class PriceCheckForm : XtraForm
    {
        readonly XPObjectSpace objectSpace;
        TextEdit textEditBarcode;
        LabelControl labelControlResult;
        SimpleButton buttonClose;

        public PriceCheckForm(XPObjectSpace objectSpace)
        {
            this.objectSpace = objectSpace;
            InitializeComponent();
        }

        /// <summary>
        /// The text shown for the scanned or typed code; the same match rules as the invoice's
        /// item scan.
        /// </summary>
        public string CheckPrice(string code)
        {
            // A blank code returns null and leaves the previous result on screen.
            if (string.IsNullOrWhiteSpace(code))
            {
                return null;
            }
            // The same code is tested against the name, the UPC and the barcode of this location's
            // entries. A barcode set only for another location does not match.
            var item = objectSpace.FindObject<InventoryItem>(CriteriaOperator.Parse("Name = ? Or Upc = ? Or (Locations[Location.Oid = CurrentLocationId() And Barcode = ?])", code, code, code));
            if (item == null)
            {
                labelControlResult.Text = $"Could not find item with UPC or Barcode of {code}";
            }
            else if (item.LocationContext == null)
            {
                // The item matched by name or UPC but has no LocationContext, so there is no price
                // or stock to show.
                labelControlResult.Text = $"{item.Name}\r\nNot stocked at this location.";
            }
            else
            {
                // Formatted with the current culture: price as currency, on-hand as a whole number
                // with separators (1234 becomes 1,234).
                labelControlResult.Text = $"{item.Name}\r\nPrice: {item.LocationContext.SalePrice:c}\r\nOn hand: {item.LocationContext.OnHand:n0}";
            }
            // Returned so a caller can use the same text that was displayed.
            return labelControlResult.Text;
        }

        void textEditBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                CheckPrice(textEditBarcode.Text);
                // Cleared and refocused for the next scan. Handled keeps the Enter from being
                // processed further.
                textEditBarcode.Text = null;
                textEditBarcode.Focus();
                e.Handled = true;
            }
        }

        void InitializeComponent()
        {
            textEditBarcode = new TextEdit();
            labelControlResult = new LabelControl();
            buttonClose = new SimpleButton();
            SuspendLayout();
            textEditBarcode.Location = new System.Drawing.Point(12, 12);
            textEditBarcode.Name = "textEditBarcode";
            textEditBarcode.Size = new System.Drawing.Size(360, 22);
            textEditBarcode.TabIndex = 0;
            textEditBarcode.KeyDown += textEditBarcode_KeyDown;
            labelControlResult.AutoSizeMode = LabelAutoSizeMode.None;
            labelControlResult.Location = new System.Drawing.Point(12, 44);
            labelControlResult.Name = "labelControlResult";
            labelControlResult.Size = new System.Drawing.Size(360, 80);
            labelControlResult.Text = "Scan or type an item's barcode, UPC or name and press Enter.";
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new System.Drawing.Point(272, 132);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(100, 28);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "Close";
            CancelButton = buttonClose;
            ClientSize = new System.Drawing.Size(384, 172);
            Controls.Add(textEditBarcode);
            Controls.Add(labelControlResult);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PriceCheckForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Price Check";
            ResumeLayout(false);
        }
    }
}
