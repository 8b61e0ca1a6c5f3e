using DevExpress.XtraReports.UI;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Reports.Standard {
    /// <summary>
    /// One label per row of the caller's list (a null row is a skipped label), each field on its
    /// own line.
    /// </summary>
    public abstract class LabelReport : XtraReport {
        protected LabelReport(params string[] fields) {
            var detail = new DetailBand();
            foreach (string field in fields) {
                var label = new XRLabel();
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", field));
                detail.Controls.Add(label);
            }
            Bands.Add(detail);
        }
    }

    /// <summary>Mailing labels of the chosen customers (Print Customer Labels): name and address.</summary>
    [RegisterReport("Customer Mailing Labels", typeof(LocationCustomer))]
    public class CustomerMailingLabelsReport : LabelReport {
        public CustomerMailingLabelsReport() : base("[Customer.FullName]", "[Customer.FullAddress]") { }
    }

    /// <summary>Barcode labels of the chosen inventory items (Print Barcodes): name, price and barcode.</summary>
    [RegisterReport("Inventory Barcode Labels", typeof(LocationInventoryItem))]
    public class InventoryBarcodeLabelsReport : LabelReport {
        public InventoryBarcodeLabelsReport() : base("[InventoryItem.Name]", "FormatString('{0:c}', [SalePrice])", "[Barcode]") { }
    }
}
