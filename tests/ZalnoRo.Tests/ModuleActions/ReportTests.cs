/*
 * Prints the stored standard reports to text and checks what they contain. Print finds a report's
 * stored data by display name, loads it, lets the caller set its parameters, has the reports
 * module fill its data sources, and returns the printed text. Artists seeds a fixed week of work
 * for two artists. Commissions and TopClients wrap Print with the parameters each report takes.
 */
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
		/// <summary>
		/// A fixed day, so the day offsets and the seven-day range give the same data on every run.
		/// </summary>
		static readonly DateTime Monday = new DateTime(2026, 12, 7);

		Employee[] Artists(IObjectSpace os)
		{
			Employee ink = NewArtist(os, "ink"), needle = NewArtist(os, "needle");
			// Each service is placed at noon on the given number of days after Monday.
			void Work(Employee artist, Customer customer, int day, decimal amount) { NewService(os, customer, artist, amount, Monday.AddDays(day).AddHours(12)); }
			Customer ada = NewCustomer(os, "Ada", "Lovelace"), alan = NewCustomer(os, "Alan", "Turing");
			Work(ink, ada, 0, 300m);
			Work(ink, ada, 2, 150m);
			Work(ink, alan, 3, 80m);
			Work(needle, alan, 1, 500m);
			// Day 10 falls outside the seven-day range from Monday, so this 999 service must not
			// be printed.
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
			// Parameters must already be set here, since this call fills the report's data sources
			// for them.
			App.Modules.FindModule<ReportsModuleV2>().ReportsDataSourceHelper.SetupBeforePrint(report);
			return report.PrintText();
		}

		string Commissions(DateTime start, DateTime end, params Employee[] artists)
		{
			return Print("Commissions", report =>
			{
				report.Parameters["startDate"].Value = start;
				report.Parameters["endDate"].Value = end;
				// The employees parameter takes a list of Oids, so any number of artists can be
				// chosen.
				report.Parameters["employees"].Value = artists.Select(a => a.Oid).ToList();
			});
		}

		[Fact]
		public void Commissions_lists_each_chosen_artists_services_and_commission_in_the_date_range()
		{
			Employee[] artists = Artists(App.CreateObjectSpace(typeof(Service)));
			string text = Commissions(Monday, Monday.AddDays(7), artists);
			Assert.Contains("ink Artist - Commissions", text);
			Assert.Contains("needle Artist - Commissions", text);
			// 60% of 300, 150 and 80 for ink; the service after the range is left out.
			Assert.Contains($"{530m:c}\t{318m:c}", text);
			Assert.Contains($"{500m:c}\t{300m:c}", text);
			Assert.DoesNotContain("999", text);

			Assert.DoesNotContain("needle", Commissions(Monday, Monday.AddDays(7), artists[0]));
			// A range that ends before it starts holds no services.
			Assert.DoesNotContain("Services", Commissions(Monday.AddDays(7), Monday, artists));
		}

		string TopClients(Employee artist, DateTime end)
		{
			return Print("Artist Top Clients", report =>
			{
				report.Parameters["startDate"].Value = Monday;
				report.Parameters["endDate"].Value = end;
				report.Parameters["employeeId"].Value = artist.Oid;
				report.Parameters["showContactInfo"].Value = false;
			});
		}

		[Fact]
		public void Artist_top_clients_totals_an_artists_services_by_client_in_the_date_range()
		{
			Employee[] artists = Artists(App.CreateObjectSpace(typeof(Service)));
			string text = TopClients(artists[0], Monday.AddDays(7));
			Assert.Contains("ink Artist", text);
			// The first customer's two ink services, 300 and 150, total 450; the second customer's
			// 500 was with needle, so it appears only in needle's report.
			Assert.Contains($"Ada Lovelace\t{450m:c}", text);
			Assert.Contains($"Alan Turing\t{80m:c}", text);
			Assert.Contains($"Alan Turing\t{500m:c}", TopClients(artists[1], Monday.AddDays(7)));
			// Before the range starts there is nothing to print.
			Assert.Equal("", TopClients(artists[0], Monday.AddDays(-1)));
		}
	}
}
