/*
 * Prints barcode labels for inventory items through a popup that holds a non-persistent
 * BarcodePrinter. The popup is prepared first, then Execute turns the chosen quantities into a
 * report data source and shows a report preview.
 */
using System.Collections.Generic;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.ExpressApp.ReportsV2;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.HelperEntities;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base.ReportsV2;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public partial class InventoryItemActionsViewController : ViewController
    {
        public InventoryItemActionsViewController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        private void popupWindowShowActionPrintBarcodes_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(InventoryItem));

            // The BarcodePrinter lives in a non-persistent object space; adding the inventory
            // object space as an additional space lets it reach persistent objects, and the
            // printer also receives that space directly.
            NonPersistentObjectSpace nonPersistentObjectSpace =
                (NonPersistentObjectSpace)Application.CreateObjectSpace(typeof(BarcodePrinter));

            nonPersistentObjectSpace.AdditionalObjectSpaces.Add(objectSpace);

            e.View = Application.CreateDetailView(nonPersistentObjectSpace, new BarcodePrinter() { ObjectSpace = objectSpace });
        }

        private void popupWindowShowActionPrintBarcodes_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(LocationInventoryItem));

            List<LocationInventoryItem> items = new List<LocationInventoryItem>();

            BarcodePrinter bp = (BarcodePrinter)e.PopupWindow.View.CurrentObject;

            // Each SkipCount step adds a null entry ahead of the items; for example, SkipCount 2
            // with item quantities 3 and 0 gives five entries: two nulls, then three copies of the
            // first item.
            for (int i = 0; i < bp.SkipCount; i++)
            {
                items.Add(null);
            }

            foreach (BarcodePrinterInventoryItem inventoryItem in bp.InventoryItems)
            {
                if (inventoryItem.Quantity > 0)
                {
                    for (int i = 0; i < inventoryItem.Quantity; i++)
                    {
                        items.Add(objectSpace.GetObject<LocationInventoryItem>(inventoryItem.LocationInventoryItem));
                    }
                }
            }

            // A count equal to SkipCount means that no item had a positive quantity.
            if (items.Count == bp.SkipCount)
                throw new REV23DesktopInvalidOperationException("You must set the quantity of at least one item to be greater than zero.");
            
            IReportDataV2 reportData = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2)).GetObject<ReportDataV2>(bp.ReportData);
            ReportStorageBase reportsStorage = ReportDataProvider.ReportsStorage;

            using (XtraReport report = reportsStorage.LoadReport(reportData))
            {
                // Parameter prompting is turned off and the stored filter cleared so the preview
                // shows exactly the list built above; the using block disposes the report after
                // the modal preview closes.
                report.RequestParameters = false;
                report.FilterString = null;
                report.DataSource = items;
                report.ShowPreviewDialog();
            }
        }
    }
}
