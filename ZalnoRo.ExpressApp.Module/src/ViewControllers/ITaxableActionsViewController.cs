/*
 * Adds a popup action to root detail views of LocationInventoryItem so the user can enter a
 * tax-inclusive sale price and have the pre-tax price stored on the item. The customize handler
 * builds a CalculateInventoryItemSalePriceWithTax helper seeded with the item's tax rate, and the
 * execute handler reads the entered price back from that popup object and divides the tax out.
 */
using System;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp.SystemModule;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using DevExpress.Xpo.DB;

namespace ZalnoRo.ExpressApp.Module.ViewControllers
{
    public partial class ITaxableActionsViewController : ViewController
    {
        public ITaxableActionsViewController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void popupWindowShowActionCalculatePriceTax_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {

            // The helper object gets its own object space rather than the item's view object
            // space.
            var newObjectSpace = Application.CreateObjectSpace(typeof(LocationInventoryItem));

            LocationInventoryItem currentLocationInventoryItem = View.CurrentObject as LocationInventoryItem;
            if (currentLocationInventoryItem == null)
            {
                return;
            }

            decimal taxRate = currentLocationInventoryItem.Tax.Rate;

            e.View = Application.CreateDetailView(newObjectSpace, new CalculateInventoryItemSalePriceWithTax(taxRate));
        }

        private void popupWindowShowActionCalculatePriceTax_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            CalculateInventoryItemSalePriceWithTax newRecord =
                    e.PopupWindowViewCurrentObject as CalculateInventoryItemSalePriceWithTax;

            if (newRecord != null)
            {
                LocationInventoryItem currentLocationInventoryItem = e.CurrentObject as LocationInventoryItem;
                if (currentLocationInventoryItem != null && currentLocationInventoryItem.Tax != null && currentLocationInventoryItem.Tax.Rate > 0)
                {
                    // Rate is a percentage, so the divisor is 1 + Rate/100: an entered 119 with
                    // Rate 19 gives 119 / 1.19 = 100.00, rounded to cents with midpoint values
                    // going to the even digit.
                    currentLocationInventoryItem.SalePrice = Math.Round((newRecord.SalePrice) / ((currentLocationInventoryItem.Tax.Rate / 100) + 1), 2, MidpointRounding.ToEven);
                }
                else
                {
                    // With no tax or a rate of zero or below, the entered price is stored
                    // unchanged.
                    currentLocationInventoryItem.SalePrice = newRecord.SalePrice;
                }
            }
        }
    }
}
