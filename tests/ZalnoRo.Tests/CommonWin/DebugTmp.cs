using DevExpress.ExpressApp; using DevExpress.Persistent.BaseImpl; using Xunit; using ZalnoRo.ExpressApp.Module.Entities; using ZalnoRo.Tests.Xaf; using DevExpress.XtraReports.UI;
namespace ZalnoRo.Tests.CommonWin {
[Collection("XafApplication")]
public class DebugTmp { [Fact] public void D() {
  using (var app = new ModuleTestApplication(false)) {
    IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
    var location = os.CreateObject<Location>(); location.CustomerInvoiceReceipt = os.CreateObject<ReportData>(); location.CustomerInvoiceReceipt.Name = "Invoice Receipt";
    var invoice = os.CreateObject<CustomerInvoice>(); invoice.Location = location; os.CommitChanges();
    var nested = os.CreateNestedObjectSpace(); var inv = nested.GetObject<CustomerInvoice>(invoice);
    XtraReport report = inv.Location.CustomerInvoiceReceipt.LoadReport(nested);
    report.DataSource = new CustomerInvoice[] { inv };
    try { report.Print("Receipt"); } catch (System.Exception e) { Assert.Equal("x", e.ToString()); }
  } } } }
