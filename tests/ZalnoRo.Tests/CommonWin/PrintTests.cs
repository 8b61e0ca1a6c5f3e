using System.Collections.Generic;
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
        public void ReceiptsWithoutAReceiptPrinterGoThroughThePrintDialog()
        {
            using (var app = new ModuleTestApplication(false))
            {
                IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
                var location = os.CreateObject<Location>();
                location.CustomerInvoiceReceipt = os.CreateObject<ReportData>();
                location.DepositCreditReceipt = os.CreateObject<ReportData>();
                var invoice = os.CreateObject<CustomerInvoice>();
                invoice.Location = location;
                var deposit = os.CreateObject<DepositCredit>();
                deposit.Location = location;
                os.CommitChanges();

                var dialogs = new List<string>();
                using (Ui.AnswerDialogs(dialogs))
                {
                    PrintManager.PrintCustomerInvoiceReceipt(os, invoice, null);
                    PrintManager.PrintDepositCreditReceipt(os, deposit, "");
                }

                // Each receipt offers the print dialog (dismissed here): first the invoice's, then the deposit's.
                Assert.Equal(2, dialogs.Count);
                Assert.All(dialogs, d => Assert.StartsWith("Print: Printer", d));
                Assert.True(invoice.ReceiptPrinted);
                Assert.False(os.IsModified);
            }
        }
    }
}
