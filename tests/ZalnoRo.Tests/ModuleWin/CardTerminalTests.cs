using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using RENSATIX.CardConnect;
using Stubs.CardConnect;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ExpressAppWindowsFormsApplication = ZalnoRo.ExpressApp.Win.ExpressAppWindowsFormsApplication;
using ZalnoRo.Tests.CommonWin;
using ZalnoRo.Tests.Module;
using ZalnoRo.Tests.Win;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// The Windows application with the card terminal and gateway stand-in on 127.0.0.1, one
	/// terminal known to it.
	/// </summary>
	public abstract class CardTerminalTests : IDisposable
	{
		protected const string Merchant = "800000000001";
		protected const string Hsn = "17101PP00000001";
		internal readonly CardConnectServer server = new CardConnectServer(Merchant, Hsn);
		internal readonly TheProgram program = new TheProgram();
		internal ExpressAppWindowsFormsApplication app { get { return program.App; } }

		protected CardTerminalTests()
		{
			// The terminal calls and the stand-in server each take pool threads; other tests'
			// blocking network calls must not starve them.
			System.Threading.ThreadPool.SetMinThreads(64, 64);
			server.Start();
			CardConnectManager.BoltBaseAddress = server.BaseAddress;
			CardConnectManager.CardPointeBaseAddress = server.BaseAddress;
		}

		public void Dispose()
		{
			program.Dispose();
			server.Dispose();
		}

		/// <summary>An invoice for two items, with the studio's terminal set up; with tip, tips are always asked for.</summary>
		protected CustomerInvoice NewInvoice(IObjectSpace os, decimal price, bool tip = false)
		{
			var location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			location.CreditCardTipPromptMode = tip ? CreditCardTipPromptMode.Always : CreditCardTipPromptMode.Never;
			location.CreditCardTipPreset1 = 18m;
			var device = os.CreateObject<P2PEDevice>();
			device.Name = "Front desk";
			device.MerchantID = Merchant;
			device.HSN = Hsn;
			device.Location = location;
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = os.CreateObject<Customer>();
			invoice.Customer.FirstName = "Ada";
			invoice.Customer.LastName = "Lovelace";
			invoice.Customer.Birthday = new DateTime(1990, 5, 17);
			foreach(decimal each in new[] { price - 10m, 10m })
			{
				var line = os.CreateObject<CustomerInvoiceItem>();
				invoice.Items.Add(line);
				line.InventoryItem = ModuleJobTests.SavedItem(os, each);
				line.Quantity = 1;
			}
			os.CommitChanges();
			return invoice;
		}

		/// <summary>
		/// Runs the work with the cash drawer on, its printer spooling to a folder of its own; the
		/// drawer kicks sent. The workstation's settings are put back and saved (the payment dialog
		/// saves them).
		/// </summary>
		protected static int DrawerKicks(Action work)
		{
			var settings = ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default;
			string spool = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")), spoolBefore = WinSpool.Spooler.SpoolDirectory;
			string printer = settings.DefaultCashDrawerPrinterName;
			bool used = settings.UseCashDrawer;
			WinSpool.Spooler.SpoolDirectory = spool;
			settings.UseCashDrawer = true;
			settings.DefaultCashDrawerPrinterName = "Receipt";
			try
			{
				work();
				string folder = System.IO.Path.Combine(spool, "Receipt");
				var jobs = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder) : new string[0];
				Xunit.Assert.All(jobs, job => Xunit.Assert.Equal(ZalnoRo.ExpressApp.Module.Win.CashDrawerSettings.CashDrawerCode, System.IO.File.ReadAllBytes(job)));
				return jobs.Length;
			}
			finally
			{
				settings.UseCashDrawer = used;
				settings.DefaultCashDrawerPrinterName = printer;
				settings.Save();
				WinSpool.Spooler.SpoolDirectory = spoolBefore;
				if(System.IO.Directory.Exists(spool)) System.IO.Directory.Delete(spool, true);
			}
		}

		/// <summary>Picks the payment method in the new payment form, fills in what it asks for, and confirms it.</summary>
		protected static void Choose(Form form, string method, Action fill = null)
		{
			form.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<RadioButton>()).First(r => r.Text.StartsWith(method)).Checked = true;
			fill?.Invoke();
			Ui.Click(form, "OK");
		}
	}
}
