/*
 * Non-persistent input object pairing a desired after-tax sale price, entered by the user, with a
 * tax rate fixed by the constructor; the rate has only a getter, so it is shown but cannot be
 * edited.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [NonPersistent]
    public class CalculateInventoryItemSalePriceWithTax
    {
        private decimal taxRate;

        [XafDisplayName("Desired sale price after tax")]
        public decimal SalePrice { get; set; }

        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", "##0.##\\%")]
        public decimal TaxRate
        {
            get
            {
                return this.taxRate;
            }
        }

        public CalculateInventoryItemSalePriceWithTax(decimal taxRate)
        {
            this.taxRate = taxRate;
        }
    }
}
