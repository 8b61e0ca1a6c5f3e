using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using Xunit;
using Xunit.Abstractions;
using ZalnoRo.ExpressApp.Module.Entities;
namespace ZalnoRo.Tests.ModuleScratch
{
	[Collection("XafApplication")]
	public class Dbg
	{
		readonly ITestOutputHelper o; public Dbg(ITestOutputHelper o){this.o=o;}
		[Fact]
		public void D()
		{
			using(var app = new ZalnoRo.Tests.Xaf.ModuleTestApplication(true))
			{
				typeof(ZalnoRo.Tests.Module.ModuleJobTests).GetMethod("LogOn", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).Invoke(null, new object[]{app, "", "My Studio"});
				IObjectSpace os = app.CreateObjectSpace(typeof(CustomerInvoice));
				var studio = os.FindObject<Location>(CriteriaOperator.Parse("Oid = CurrentLocationId()"));
				studio.EnablePoints = true; studio.PointExpirationDays = 365;
				var customer = os.CreateObject<Customer>(); customer.FirstName="A"; customer.LastName="B";
				var item = os.CreateObject<InventoryItem>(); item.Name="R"; item.LocationContext.SalePrice=250m; os.CommitChanges();
				var invoice = os.CreateObject<CustomerInvoice>(); invoice.Customer = customer;
				var line = os.CreateObject<CustomerInvoiceItem>(); invoice.Items.Add(line); line.InventoryItem=item; line.Quantity=1;
				var p = os.CreateObject<InvoicePayment>(); p.PaymentType = os.FindObject<PaymentType>(new BinaryOperator("Name","Cash")); p.Amount=250m; invoice.Payments.Add(p);
				invoice.UpdateBalance();
				o.WriteLine("status " + invoice.PaymentStatus + " pts " + invoice.PointsEarned);
				o.WriteLine("phi before commit " + os.GetObjects<PointsHistoryItem>(null, true).Count);
				foreach(var h in os.GetObjects<PointsHistoryItem>(null,true)) o.WriteLine(" h " + h.HistoryItemType + " " + h.Points + " exp " + h.ExpirationDate + " loc " + (h.Location?.Name) + " reg " + h.RegisterPoints);
				var sess=((XPObjectSpace)os).Session;
				o.WriteLine("eval " + sess.EvaluateInTransaction(sess.GetClassInfo<Customer>(), CriteriaOperator.Parse("PointsHistory[(ExpirationDate is null or ExpirationDate > Now()) And (Location.Oid = CurrentLocationId() Or RedeemableAtAnyLocation = True)].Sum(RegisterPoints)"), new BinaryOperator("Oid", customer.Oid)));
				o.WriteLine("thr " + studio.AutoRedeemPointsThreshold + " rate " + studio.PointConversionRate);
				os.CommitChanges();
				o.WriteLine("dc " + os.GetObjects<DepositCredit>(null, true).Count + " phi " + os.GetObjects<PointsHistoryItem>(null,true).Count); var os2 = app.CreateObjectSpace(typeof(DepositCredit)); o.WriteLine("dc2 " + os2.GetObjects<DepositCredit>().Count + " byCust " + os2.GetObjects<DepositCredit>(new BinaryOperator("Customer", os2.GetObject(customer))).Count + " os byCust " + os.GetObjects<DepositCredit>(new BinaryOperator("Customer", customer)).Count + " mod " + os.IsModified);
			}
		}
	}
}
