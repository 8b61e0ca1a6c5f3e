using System;
using System.Linq;
using System.Windows.Forms;
using RENSATIX.CardConnect;
using Stubs.CardConnect;
using ZalnoRo.Tests.CommonWin;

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
		internal readonly WinTestApplication app = new WinTestApplication();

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
			app.Dispose();
			server.Dispose();
		}

		/// <summary>Picks the payment method in the new payment form and confirms it.</summary>
		protected static void Choose(Form form, string method)
		{
			form.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<RadioButton>()).First(r => r.Text.StartsWith(method)).Checked = true;
			Ui.Click(form, "OK");
		}
	}
}
