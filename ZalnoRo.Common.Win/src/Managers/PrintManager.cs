/*
 * Prints customer invoice and deposit/credit receipts from report layouts stored on the record's
 * location. Each method copies the record into a nested object space, loads the report there and
 * binds it as a one-item data source. It then previews the report, prints it to a named printer,
 * or shows a print dialog. Holding Shift when the call starts asks whether to preview instead. A
 * printer rejected with InvalidPrinterException leads to one retry through the print dialog, other
 * errors appear in a message box, and the wait cursor is reset in every case.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.Xpo.DB;

namespace ZalnoRo.Common.Win.Managers {
    public static class PrintManager {
        /// <summary>
        /// Returns silently when the invoice, its location or the location's receipt layout is
        /// missing. After any of the three output branches, the receipt is marked as printed.
        /// </summary>
        public static void PrintCustomerInvoiceReceipt(IObjectSpace objectSpace, CustomerInvoice invoice, string invoicePrinterName) {
            if (invoice == null || invoice.Location == null || invoice.Location.CustomerInvoiceReceipt == null)
                return;

            DialogResult dialogResult = DialogResult.No;

            // Modifier keys are read once, at the start of the call, so Shift must be held as the
            // print is triggered. Without it dialogResult stays No and printing goes straight
            // ahead.
            if ((Control.ModifierKeys & Keys.Shift) != 0) {
                dialogResult =  XtraMessageBox.Show("Preview invoice?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if(dialogResult == DialogResult.Cancel)
                    return;
            }

            try {
                Cursor.Current = Cursors.WaitCursor;

                // The nested space keeps report loading and the ReceiptPrinted change apart from
                // the caller's space until they are committed. GetObject returns the invoice's
                // copy in that space.
                IObjectSpace nestedObjectSpace = objectSpace.CreateNestedObjectSpace();

                invoice = nestedObjectSpace.GetObject<CustomerInvoice>(invoice);

                XtraReport report = invoice.Location.CustomerInvoiceReceipt.LoadReport(nestedObjectSpace);

                report.DataSource = new CustomerInvoice[] { invoice };

                if(dialogResult == DialogResult.Yes) {
                    report.ShowPreviewDialog();
                }
                else if(!string.IsNullOrEmpty(invoicePrinterName)) {
                    report.Print(invoicePrinterName);
                }
                else {
                    report.PrintDialog();
                }

                if(!invoice.ReceiptPrinted) {
                    invoice.ReceiptPrinted = true;
                    // The nested commit pushes the flag into the caller's object space, and the
                    // second commit saves it there. The flag is only ever set, never cleared.
                    nestedObjectSpace.CommitChanges();
                    objectSpace.CommitChanges();
                }
            }
            catch(InvalidPrinterException) {
                if(!string.IsNullOrEmpty(invoicePrinterName)) {
                    XtraMessageBox.Show(string.Format("Settings to access printer '{0}' are not valid.\r\nYou should change this printer in RENSATIX Desktop's Global Options to prevent this error.\r\nAttempting to re-print.", invoicePrinterName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The retry with a null printer name falls through to the print dialog, and it
                    // shows the Shift prompt only if Shift is still held. If that attempt also
                    // throws InvalidPrinterException, the empty name stops any further retry and
                    // the error is dropped.
                    PrintCustomerInvoiceReceipt(objectSpace, invoice, null);
                }
            }
            catch(Exception exception) {
                XtraMessageBox.Show(exception.Message, "Print Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Follows the same flow as the invoice receipt, except that a missing receipt layout is
        /// reported to the user rather than skipped. No printed flag is written here, so nothing is
        /// committed.
        /// </summary>
        public static void PrintDepositCreditReceipt(IObjectSpace objectSpace, DepositCredit depositCredit, string depositCreditPrinterName) {
            if (depositCredit == null)
                return;

            DialogResult dialogResult = DialogResult.No;

            if ((Control.ModifierKeys & Keys.Shift) != 0) {
                dialogResult =  XtraMessageBox.Show("Preview report?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if(dialogResult == DialogResult.Cancel)
                    return;
            }

            try {
                Cursor.Current = Cursors.WaitCursor;

                IObjectSpace nestedObjectSpace = objectSpace.CreateNestedObjectSpace();

                depositCredit = nestedObjectSpace.GetObject<DepositCredit>(depositCredit);

                if (depositCredit.Location.DepositCreditReceipt == null) {
                    XtraMessageBox.Show("No Deposit/Credit receipt has been defined. Please set a receipt in Studio Options.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                XtraReport report = depositCredit.Location.DepositCreditReceipt.LoadReport(nestedObjectSpace);

                report.DataSource = new DepositCredit[] { depositCredit };
                
                // Turns off the parameter prompt, so preview and printing start at once with the
                // report's existing parameter values.
                report.RequestParameters = false;
                
                if (dialogResult == DialogResult.Yes) {
                    report.ShowPreviewDialog();
                }
                else if (!string.IsNullOrEmpty(depositCreditPrinterName)) {
                    report.Print(depositCreditPrinterName);
                }
                else {
                    report.PrintDialog();
                }
            }
            catch(InvalidPrinterException) {
                if(!string.IsNullOrEmpty(depositCreditPrinterName)) {
                    XtraMessageBox.Show(string.Format("Settings to access printer '{0}' are not valid.\r\nYou should change this printer in RENSATIX Desktop's Global Options to prevent this error.\r\nAttempting to re-print.", depositCreditPrinterName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PrintDepositCreditReceipt(objectSpace, depositCredit, null);
                }
            }
            catch(Exception exception) {
                XtraMessageBox.Show(exception.Message, "Print Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
