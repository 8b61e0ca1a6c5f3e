using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using RENSATIX.CardConnect;
using Stubs.CardConnect;
using ZalnoRo.Common.Win.Forms;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using ZalnoRo.Tests.CommonWin;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>
	/// Deposits taken for an appointment through its Take Deposit action and PaymentServiceWin, and
	/// refunded through the deposit's Refund action, with the card stand-in on 127.0.0.1.
	/// </summary>
	[Collection("XafApplication")]
	public class DepositTests : IDisposable
	{
		const string Merchant = "800000000001";
		const string Hsn = "17101PP00000001";
		readonly CardConnectServer server = new CardConnectServer(Merchant, Hsn);
		readonly WinTestApplication app = new WinTestApplication();

		public DepositTests()
		{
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

		static void Choose(Form form, string method)
		{
			form.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<RadioButton>()).First(r => r.Text.StartsWith(method)).Checked = true;
			Ui.Click(form, "OK");
		}

		/// <summary>Runs Take Deposit on the appointment, paying by the method; the deposit made.</summary>
		DepositCredit TakeDeposit(IObjectSpace os, Appointment appointment, string method)
		{
			Window window = app.Show(app.CreateDetailView(os, appointment, true));
			using(var dialogs = new Dialogs(
				(typeof(NewPaymentForm), f => Choose(f, method)),
				(typeof(P2PEDeviceReadCardMethodForm), f => Ui.Click(f, "Swipe"))))
			{
				WinTestApplication.Action<SimpleAction>(window, "TakeDeposit").DoExecute();
				Assert.True(dialogs.WaitFor(() => appointment.DepositsCredits.Count > 0), string.Join("; ", app.ShowViewStrategy.Messages.Select(m => m.Message).Concat(dialogs.Texts)));
			}
			return appointment.DepositsCredits.Single();
		}

		/// <summary>An appointment of Ada's with one artist, whose recommended deposit is 100.</summary>
		Appointment NewAppointment(IObjectSpace os)
		{
			var location = os.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			location.DepositCreditCardTipPromptMode = DepositCreditCardTipPromptMode.Never;
			location.RequireDepositCustomerSignature = false;
			location.DepositCreditPrinterPromptMode = PrinterPromptMode.Skip;
			var device = os.CreateObject<P2PEDevice>();
			device.Name = "Front desk";
			device.MerchantID = Merchant;
			device.HSN = Hsn;
			device.Location = location;
			var artist = os.CreateObject<Employee>();
			artist.UserName = "ink";
			artist.FirstName = "Ink";
			artist.LastName = "Artist";
			artist.LocationContext.RecommendedDepositAmount = 100m;
			var appointment = os.CreateObject<Appointment>();
			appointment.Customer = os.CreateObject<Customer>();
			appointment.Customer.FirstName = "Ada";
			appointment.Customer.LastName = "Lovelace";
			appointment.Customer.Birthday = new DateTime(1990, 5, 17);
			appointment.Subject = "Sleeve";
			appointment.StartOn = DateTime.Today.AddDays(1).AddHours(14);
			appointment.EndOn = appointment.StartOn.AddHours(2);
			appointment.Employees.Add(artist);
			os.CommitChanges();
			return appointment;
		}

		[Fact]
		public void Cash_deposit_for_an_appointment_gives_the_customer_a_deposit_credit()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment appointment = NewAppointment(os);
			TakeDeposit(os, appointment, "Cash");

			var saved = app.CreateObjectSpace(typeof(Appointment)).GetObject(appointment);
			var deposit = saved.DepositsCredits.Single();
			Assert.Equal(DepositCreditType.Deposit, deposit.DepositCreditType);
			Assert.Equal(saved.Customer, deposit.Customer);
			Assert.Equal("ink", deposit.Employee.UserName);
			Assert.Equal(100m, deposit.AvailableBalance);
			Assert.Equal(PaymentTypeBehaviorType.Cash, deposit.Payment.PaymentType.BehaviorType);
			Assert.Equal(100m, deposit.Payment.Amount);
		}

		[Fact]
		public void Refunding_a_card_deposit_refunds_the_card_through_the_gateway()
		{
			IObjectSpace os = app.CreateObjectSpace(typeof(Appointment));
			Appointment appointment = NewAppointment(os);
			DepositCredit deposit = TakeDeposit(os, appointment, "Credit card");
			string retRef = deposit.Payment.CardConnectPaymentDetail.RetRef;

			IObjectSpace depositSpace = app.CreateObjectSpace(typeof(DepositCredit));
			deposit = depositSpace.GetObject(deposit);
			Window window = app.Show(app.CreateDetailView(depositSpace, deposit, true));
			var refund = WinTestApplication.Action<PopupWindowShowAction>(window, "RefundDeposit");
			Window popup = refund.ShowPopupWindow();
			var item = (DepositCreditReturnRefundHistoryItem)popup.View.CurrentObject;
			Assert.Equal(100m, item.RefundSubtotal);
			item.RefundAmount = 40m;
			IObjectSpace popupSpace = popup.View.ObjectSpace;
			item.ReturnRefundReason = popupSpace.GetObjects<ReturnRefundReason>().FirstOrDefault(r => !r.RequireReasonText);
			if(item.ReturnRefundReason == null)
			{
				item.ReturnRefundReason = popupSpace.CreateObject<ReturnRefundReason>();
				item.ReturnRefundReason.Name = "Changed mind";
			}
			using(var dialogs = new Dialogs())
			{
				refund.DoExecute(popup);
				Assert.True(dialogs.WaitFor(() => app.ShowViewStrategy.Messages.Any(m => m.Win.Caption == "Refund")), string.Join("; ", dialogs.Texts));
			}
			Assert.Contains("back to card xxxx", app.ShowViewStrategy.Messages.Last(m => m.Win.Caption == "Refund").Message);

			IObjectSpace savedSpace = app.CreateObjectSpace(typeof(DepositCredit));
			Assert.Equal(60m, savedSpace.GetObject(deposit).AvailableBalance);
			var refundPayment = savedSpace.GetObjects<Payment>().Single(p => p.CardConnectPaymentDetail != null && p.CardConnectPaymentDetail.RetRef != retRef);
			Assert.Equal(40m, refundPayment.Amount);
			// The gateway refunded the deposit's own transaction.
			Assert.Equal(40m, server.Transactions[retRef].Refunded);
		}
	}
}
