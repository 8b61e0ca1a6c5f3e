using System;
using System.Activities;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DevExpress.ExpressApp;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Win.Activities;

namespace ZalnoRo.Tests.ModuleWin
{
	/// <summary>The workflow activities' own logic, run one at a time with the application's object spaces as the extension.</summary>
	[Collection("XafApplication")]
	public class ActivityTests : IDisposable
	{
		readonly WinTestApplication app = new WinTestApplication();

		public void Dispose() { app.Dispose(); }

		[Fact]
		public void Template_found_by_key_name_is_merged_with_the_customer_and_a_missing_argument_is_refused()
		{
			using(IObjectSpace os = app.CreateObjectSpace(typeof(Template)))
			{
				var template = os.CreateObject<Template>();
				template.Name = "Thanks";
				template.KeyName = "THANKS";
				template.SnxBytes = Encoding.UTF8.GetBytes("Thank you { SNTEXT FirstName } { SNTEXT LastName }!");
				os.CommitChanges();
			}
			var customer = app.CreateObjectSpace(typeof(Customer)).CreateObject<Customer>();
			customer.FirstName = "Ada";
			customer.LastName = "Lovelace";

			var found = (Template)WorkflowInvoker.Invoke(new GetTemplateByKeyName(), new Dictionary<string, object> { ["KeyName"] = "THANKS" }, app.ObjectSpaceProvider)["Result"];
			var merged = WorkflowInvoker.Invoke(new GenerateTemplate(), new Dictionary<string, object> { ["Template"] = found, ["TargetObject"] = customer });

			Assert.Equal("Thank you Ada Lovelace!", merged["TextResult"]);
			Assert.Equal("Thank you Ada Lovelace!", new StreamReader((Stream)merged["StreamResult"]).ReadToEnd());
			Assert.Throws<ArgumentException>(() => WorkflowInvoker.Invoke(new GenerateTemplate(), new Dictionary<string, object> { ["Template"] = found }));
		}
	}
}
