using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win;
using ZalnoRo.ExpressApp.Module.Win.Forms;
using ZalnoRo.Tests.CommonWin;
using ListView = DevExpress.ExpressApp.ListView;

namespace ZalnoRo.Tests.ModuleWin
{
	[Collection("XafApplication")]
	public class CustomerTests : IDisposable
	{
		readonly WinTestApplication app = new WinTestApplication();

		public void Dispose() { app.Dispose(); }

		static string Letters(string scrambled)
		{
			// Without a licence key the decoder shuffles every text and marks it.
			Assert.StartsWith("[unlicensed] ", scrambled, StringComparison.OrdinalIgnoreCase);
			return new string(scrambled.Substring(13).ToUpperInvariant().OrderBy(c => c).ToArray());
		}

		[Fact]
		public void Swiped_licence_fills_a_new_customer_and_an_unreadable_swipe_creates_none()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			Window window = app.Show(app.CreateListView(os, typeof(Customer), true));
			var scan = WinTestApplication.Action<SimpleAction>(window, "ScanIdentification");
			int views = app.ShowViewStrategy.Windows.Count;

			using(var dialogs = new Dialogs((typeof(DriversLicenseSwipeForm), f => ((DriversLicenseSwipeForm)f).ReadData("%NOT A LICENCE?"))))
			{
				scan.DoExecute();
				Assert.Equal(views, app.ShowViewStrategy.Windows.Count);
				Assert.Contains(dialogs.Texts, t => t.StartsWith(": "));
			}

			using(new Dialogs((typeof(DriversLicenseSwipeForm), f => ((DriversLicenseSwipeForm)f).ReadData(Constants.IDENTIFICATION_MAGSTRIPE_DEMO))))
				scan.DoExecute();

			var customer = (Customer)app.ShowViewStrategy.Windows.Last().View.CurrentObject;
			Assert.Equal(IdentificationType.DriversLicense, customer.IdentificationType);
			Assert.Equal(Letters("[Unlicensed] MARILYN"), Letters(customer.FirstName));
			Assert.Equal(Letters("[Unlicensed] MONROE"), Letters(customer.LastName));
			Assert.Equal(Letters("[Unlicensed] LOS ANGELES"), Letters(customer.City));
		}

		[Fact]
		public void Deleting_a_customer_needs_the_keyword_typed()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
			var customer = os.CreateObject<Customer>();
			customer.FirstName = "Ada";
			customer.LastName = "Lovelace";
			os.CommitChanges();
			ListView list = app.CreateListView(os, typeof(Customer), true);
			Window window = app.Show(list);
			list.Select(customer);
			var delete = WinTestApplication.Action<SimpleAction>(window, "Delete");

			bool okEnabled = true;
			using(new Dialogs((typeof(DeleteObjectConfirmationForm), f =>
			{
				okEnabled = Ui.Field<DevExpress.XtraEditors.SimpleButton>(f, "buttonOk").Enabled;
				f.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			})))
				delete.DoExecute();
			Assert.False(okEnabled);
			Assert.False(os.IsDeletedObject(customer));

			using(new Dialogs((typeof(DeleteObjectConfirmationForm), f =>
			{
				Ui.Field<DevExpress.XtraEditors.TextEdit>(f, "textEditKeyword").Text = "customer";
				Ui.Click(f, "Delete");
			})))
				delete.DoExecute();
			Assert.Null(app.CreateObjectSpace(typeof(Customer)).GetObjectByKey<Customer>(customer.Oid));
		}
	}
}
