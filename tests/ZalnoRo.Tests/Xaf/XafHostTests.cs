using System;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using Xunit;
using ZalnoRo.ExpressApp.Module;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.ViewControllers;

namespace ZalnoRo.Tests.Xaf
{
	/// <summary>An application with the module over a new in-memory database kept in a temporary file.</summary>
	sealed class ModuleTestApplication : XafApplication
	{
		public readonly string File = Path.Combine(Path.GetTempPath(), "xaf-" + Guid.NewGuid().ToString("N") + ".xml");
		public ModuleTestApplication(bool updateDatabase)
		{
			ApplicationName = "ZalnoRo.Tests";
			ConnectionString = "XpoProvider=InMemoryDataStore;Data Source=" + File;
			DatabaseUpdateMode = DatabaseUpdateMode.UpdateDatabaseAlways;
			Modules.Add(new ExpressAppModule());
			Setup();
			if(updateDatabase) CheckCompatibility();
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(System.IO.File.Exists(File)) System.IO.File.Delete(File);
		}
	}

	// The security system, the types info and the validator are process-wide, as in the program.
	[Collection("XafApplication")]
	public class XafHostTests
	{
		[Fact]
		public void Employee_password_is_stored_hashed_and_only_the_same_password_matches_after_reload()
		{
			using(var app = new ModuleTestApplication(false))
			{
				object key;
				using(IObjectSpace os = app.CreateObjectSpace(typeof(Employee)))
				{
					var employee = os.CreateObject<Employee>();
					employee.UserName = "ink";
					employee.SetPassword("s3cret!");
					os.CommitChanges();
					key = os.GetKeyValue(employee);
				}
				using(IObjectSpace os = app.CreateObjectSpace(typeof(Employee)))
				{
					var employee = os.GetObjectByKey<Employee>(key);
					Assert.True(employee.ComparePassword("s3cret!"));
					Assert.False(employee.ComparePassword("s3cret"));
					Assert.False(employee.ComparePassword(""));
					Assert.DoesNotContain("s3cret!", System.IO.File.ReadAllText(app.File));
				}
			}
		}

		[Fact]
		public void Controllers_and_their_actions_activate_only_for_the_views_they_target()
		{
			using(var app = new ModuleTestApplication(false))
			{
				IObjectSpace os = app.CreateObjectSpace(typeof(Service));
				Window window = app.CreateWindow(TemplateContext.View, null, false);

				window.SetView(new DetailView("Service_DetailView", os, typeof(Service), null, true));
				var serviceActions = window.GetController<ServiceActionsViewController>();
				Assert.True(serviceActions.Active);
				Assert.True(serviceActions.Actions.Single(a => a.Id == "CreateInvoice").Active);
				Assert.False(serviceActions.Actions.Single(a => a.Id == "RefundService").Active);
				Assert.False(window.GetController<CustomerActionsViewController>().Active);

				window.SetView(app.CreateListView(os, typeof(Customer), true));
				Assert.False(serviceActions.Active);
				Assert.True(window.GetController<CustomerActionsViewController>().Active);
			}
		}

		[Fact]
		public void Database_update_is_recorded_and_running_it_again_adds_no_duplicates()
		{
			using(var app = new ModuleTestApplication(true))
			{
				DatabaseUpdater updater = app.CreateDatabaseUpdater();
				Assert.Null(updater.CheckCompatibility());
				int Count<T>() { using(IObjectSpace os = app.CreateObjectSpace(typeof(T))) return os.GetObjectsCount(typeof(T), null); }
				int roles = Count<ZalnoRoRole>(), reports = Count<ReportDataV2>(), rules = Count<RuleRequiredFieldPersistent>();
				Assert.True(roles > 0 && reports > 0 && rules > 0);

				updater.Update();
				Assert.Equal(roles, Count<ZalnoRoRole>());
				Assert.Equal(reports, Count<ReportDataV2>());
				Assert.Equal(rules, Count<RuleRequiredFieldPersistent>());
			}
		}

		[Fact]
		public void Save_rules_from_attributes_and_from_the_database_are_checked()
		{
			using(var app = new ModuleTestApplication(true))
			{
				IObjectSpace os = app.CreateObjectSpace(typeof(Customer));
				var customer = os.CreateObject<Customer>();
				customer.FirstName = "Ada";
				// A root view refreshes the rules stored in the database.
				app.CreateDetailView(os, customer, true);
				var error = Assert.Throws<ValidationException>(() => Validator.RuleSet.Validate(os, customer, ContextIdentifier.Save));
				Assert.Contains(error.Result.Results, r => !r.IsValid && r.Rule.Id == "BuiltIn_Customer.LastName");
				customer.LastName = "Lovelace";
				Validator.RuleSet.Validate(os, customer, ContextIdentifier.Save);

				var employee = os.CreateObject<Employee>();
				employee.UserName = "needle";
				employee.PasswordExpirationDays = 0;
				Assert.Throws<ValidationException>(() => Validator.RuleSet.Validate(os, employee, ContextIdentifier.Save));
			}
		}
	}
}
