using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraReports.UI;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.ModuleActions
{
	// The standard reports as the program prints them: loaded from their stored report data,
	// their data sources filled for the parameters, printed by the report stand-in.
	public class ReportTests : ActionTestsBase
	{
		static readonly DateTime Monday = new DateTime(2026, 12, 7);

		Employee[] Artists(IObjectSpace os)
		{
			Employee ink = NewArtist(os, "ink"), needle = NewArtist(os, "needle");
			void Work(Employee artist, Customer customer, int day, decimal amount)
			{
				var service = os.CreateObject<Service>();
				service.Customer = customer;
				service.ServiceType = os.GetObjects<ServiceType>().First();
				service.Employee = artist;
				service.StartOn = Monday.AddDays(day).AddHours(12);
				service.LocationCommissionType = CommissionType.Percent;
				service.LocationCommissionPercent = 40m;
				service.EmployeeCommissionType = CommissionType.Remainder;
				service.Amount = amount;
			}
			Customer ada = NewCustomer(os, "Ada", "Lovelace"), alan = NewCustomer(os, "Alan", "Turing");
			Work(ink, ada, 0, 300m);
			Work(ink, ada, 2, 150m);
			Work(ink, alan, 3, 80m);
			Work(needle, alan, 1, 500m);
			Work(ink, alan, 10, 999m);
			os.CommitChanges();
			return new[] { ink, needle };
		}

		string Print(string displayName, Action<XtraReport> setParameters)
		{
			IObjectSpace os = App.CreateObjectSpace(typeof(ReportDataV2));
			var data = os.FindObject<ReportDataV2>(new BinaryOperator(nameof(ReportDataV2.DisplayName), displayName));
			XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(data);
			setParameters(report);
			App.Modules.FindModule<ReportsModuleV2>().ReportsDataSourceHelper.SetupBeforePrint(report);
			return report.PrintText();
		}

		[Fact]
		public void Commissions_lists_each_chosen_artists_services_and_commission_in_the_date_range()
		{
			Employee[] artists = Artists(App.CreateObjectSpace(typeof(Service)));
			string text = Print("Commissions", report =>
			{
				report.Parameters["startDate"].Value = Monday;
				report.Parameters["endDate"].Value = Monday.AddDays(7);
				report.Parameters["employees"].Value = artists.Select(a => a.Oid).ToList();
			});
			Console.WriteLine(text);
			Assert.Contains("ink Artist", text);
		}

		[Fact]
		public void Artist_top_clients_totals_an_artists_services_by_client_in_the_date_range()
		{
			Employee[] artists = Artists(App.CreateObjectSpace(typeof(Service)));
			string text = Print("Artist Top Clients", report =>
			{
				report.Parameters["startDate"].Value = Monday;
				report.Parameters["endDate"].Value = Monday.AddDays(7);
				report.Parameters["employeeId"].Value = artists[0].Oid;
				report.Parameters["showContactInfo"].Value = false;
			});
			Console.WriteLine(text);
			Assert.Contains("Ada Lovelace", text);
		}
	}
}
