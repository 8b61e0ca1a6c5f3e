using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using Xunit;
using ZalnoRo.Common.Win.Managers;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.Tests.Xaf;

namespace ZalnoRo.Tests.CommonWin
{
    [Collection("XafApplication")]
    public class PrintTests
    {
        [Fact]
        public void InvoiceReceiptOnAnUnknownPrinterFallsBackToThePrintDialogAndIsMarkedPrinted()
        {
            using (var app = new ModuleTestApplication(false))
            {
                IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
                var location = os.CreateObject<Location>();
                location.CustomerInvoiceReceipt = os.CreateObject<ReportData>();
                location.CustomerInvoiceReceipt.Name = "Invoice Receipt";
                var invoice = os.CreateObject<CustomerInvoice>();
                invoice.Location = location;
                os.CommitChanges();

                var dialogs = new List<string>();
                using (Ui.AnswerDialogs(dialogs))
                    PrintManager.PrintCustomerInvoiceReceipt(os, invoice, "Receipt");

                Assert.Equal(new[] { "x" }, dialogs);
                Assert.True(invoice.ReceiptPrinted);
            }
        }
    }
}
