/*
 * Creates customers, services and artists in the host's object spaces and checks model-defined
 * behaviour. Three things are covered: the service-link popup's filter, navigation items that open
 * their own windows, and the Commissions report's totals rows. NewCustomer and NewService only
 * create objects; the caller commits them. The report test loads the stored layout, sets its
 * parameters and lets the reports module prepare data sources before reading the printed text.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraReports.UI;
using ZalnoRo.ExpressApp.Module;
using Xunit;
using ZalnoRo.Tests.ModuleWin;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Tests.Win
{
	/// <summary>
	/// The views, navigation items and report scripts that 016's model and reports name, through
	/// the program's application behind the licence gate.
	/// </summary>
	[Collection("XafApplication")]
	public class ModelViewsTests : IDisposable
	{
		readonly TheProgram program = new TheProgram();
		public void Dispose() { program.Dispose(); }

		static Customer NewCustomer(IObjectSpace os, string first)
		{
			var customer = os.CreateObject<Customer>();
			customer.FirstName = first;
			customer.LastName = "Client";
			customer.Birthday = new DateTime(1990, 5, 17);
			return customer;
		}

		static Service NewService(IObjectSpace os, Customer customer, decimal amount, Employee artist = null)
		{
			var service = os.CreateObject<Service>();
			service.Customer = customer;
			// This needs at least one ServiceType in the database; otherwise First throws.
			service.ServiceType = os.GetObjects<ServiceType>().First();
			if(artist != null)
			{
				// 40% of it to the studio and the rest to the artist.
				service.Employee = artist;
				// Noon today, inside the report's range of today to tomorrow.
				service.StartOn = DateTime.Today.AddHours(12);
				service.LocationCommissionType = CommissionType.Percent;
				service.LocationCommissionPercent = 40m;
				// Remainder gives the artist what the studio's 40% leaves: 60 of every 100.
				service.EmployeeCommissionType = CommissionType.Remainder;
			}
			service.Amount = amount;
			return service;
		}

		[Fact]
		public void Link_services_offers_only_services_not_yet_on_an_invoice()
		{
			IObjectSpace os = program.App.CreateObjectSpace(typeof(CustomerInvoice));
			Customer ada = NewCustomer(os, "Ada");
			Service open = NewService(os, ada, 120m), invoiced = NewService(os, ada, 80m);
			var earlier = os.CreateObject<CustomerInvoice>();
			earlier.Customer = ada;
			// Adding the service to a saved earlier invoice is what takes it out of the offer.
			earlier.Services.Add(invoiced);
			os.CommitChanges();
			var invoice = os.CreateObject<CustomerInvoice>();
			invoice.Customer = ada;

			// The popup is opened but never accepted; only its offered list is read.
			Window popup = TheProgram.Action<PopupWindowShowAction>(program.ShowDetail(os, invoice), "AddServiceToInvoice").ShowPopupWindow();

			var offered = ((ListView)popup.View).CollectionSource.List.Cast<Service>().Select(s => s.Oid).ToList();
			Assert.Contains(open.Oid, offered);
			Assert.DoesNotContain(invoiced.Oid, offered);
		}

		[Fact]
		public void My_studio_workflow_options_and_today_are_in_the_navigation_and_open()
		{
			Window main = program.App.CreateWindow(TemplateContext.ApplicationWindow, null, true);
			SingleChoiceAction navigation = main.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
			// Items are flattened out of their groups and keyed by id; a duplicate id would throw
			// here.
			var items = navigation.Items.SelectMany(g => g.Items).ToDictionary(i => i.Id);

			// Each opens in a window of its own beside the main window.
			var opened = new System.Collections.Generic.List<View>();
			foreach(string id in new[] { "MyStudio_DetailView", "WorkflowOptions_DetailView", "Today_Dashboard" })
			{
				Assert.True(items[id].Active, id);
				navigation.DoExecute(items[id]);
				// Each item's view is taken from program.Shown right after that item runs.
				opened.Add(program.Shown);
			}

			Assert.Equal("My Studio", ((Location)opened[0].CurrentObject).Name);
			Assert.IsType<WorkflowOptions>(opened[1].CurrentObject);
			Assert.StartsWith("Today_Dashboard", opened[2].Id);
			Assert.NotEmpty(opened[2].GetItems<DevExpress.ExpressApp.Editors.DashboardViewItem>());
		}

		[Fact]
		public void Commissions_totals_rows_print_the_sums_of_each_artists_sections()
		{
			IObjectSpace os = program.App.CreateObjectSpace(typeof(Service));
			Customer ada = NewCustomer(os, "Ada");
			var artists = new[] { "ink", "needle" }.Select(name =>
			{
				var artist = os.CreateObject<Employee>();
				artist.UserName = artist.FirstName = name;
				artist.LastName = "Artist";
				return artist;
			}).ToList();
			NewService(os, ada, 300m, artists[0]);
			NewService(os, ada, 150m, artists[0]);
			NewService(os, ada, 500m, artists[1]);
			os.CommitChanges();
			IObjectSpace reports = program.App.CreateObjectSpace(typeof(ReportDataV2));
			XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(reports.FindObject<ReportDataV2>(new BinaryOperator(nameof(ReportDataV2.DisplayName), "Commissions")));
			report.Parameters["startDate"].Value = DateTime.Today;
			report.Parameters["endDate"].Value = DateTime.Today.AddDays(1);
			// The employees parameter takes the artists' keys as a list.
			report.Parameters["employees"].Value = artists.Select(a => a.Oid).ToList();
			// SetupBeforePrint runs before printing, so the reports module prepares the report's
			// data sources.
			program.App.Modules.FindModule<ReportsModuleV2>().ReportsDataSourceHelper.SetupBeforePrint(report);

			string text = report.PrintText();

			// 60% of each artist's services, nothing paid out yet.
			Assert.Contains($"Payout\t{270m:c}{Environment.NewLine}Payouts\t{0m:c}{Environment.NewLine}Balance\t{270m:c}", text);
			Assert.Contains($"Payout\t{300m:c}{Environment.NewLine}Payouts\t{0m:c}{Environment.NewLine}Balance\t{300m:c}", text);
		}
	}
}
