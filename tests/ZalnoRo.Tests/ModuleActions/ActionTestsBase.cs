using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.Tests.Module;
using ZalnoRo.Tests.Xaf;

namespace ZalnoRo.Tests.ModuleActions
{
	/// <summary>
	/// The module's actions as the program runs them: an application over a new database updated by
	/// the module, the Administrator logged on at the studio, views shown in windows that hold every
	/// controller the application found.
	/// </summary>
	[Collection("XafApplication")]
	public abstract class ActionTestsBase : IDisposable
	{
		private protected readonly ModuleTestApplication App = new ModuleTestApplication(true);

		protected ActionTestsBase() { ModuleJobTests.LogOn(App); }

		public void Dispose() { App.Dispose(); }

		/// <summary>Shows the view in a window with all the application's controllers.</summary>
		protected Window Show(View view)
		{
			Window window = App.CreateWindow(TemplateContext.View, null, false);
			window.SetView(view);
			return window;
		}

		/// <summary>Shows a root list view of T with the given objects selected.</summary>
		protected Window ShowList<T>(IObjectSpace os, params object[] selected)
		{
			ListView view = App.CreateListView(os, typeof(T), true);
			Window window = Show(view);
			view.Select(selected);
			return window;
		}

		protected Window ShowDetail(IObjectSpace os, object obj) { return Show(App.CreateDetailView(os, obj, true)); }

		protected static T Action<T>(Frame frame, string id) where T : ActionBase
		{
			return (T)frame.Controllers.SelectMany(c => c.Actions).Single(a => a.Id == id);
		}

		/// <summary>An adult customer.</summary>
		protected static Customer NewCustomer(IObjectSpace os, string first, string last)
		{
			var customer = os.CreateObject<Customer>();
			customer.FirstName = first;
			customer.LastName = last;
			customer.Birthday = new DateTime(1990, 5, 17);
			return customer;
		}

		/// <summary>An employee, linked to the studio when saved.</summary>
		protected static Employee NewArtist(IObjectSpace os, string userName)
		{
			var artist = os.CreateObject<Employee>();
			artist.UserName = userName;
			artist.FirstName = userName;
			artist.LastName = "Artist";
			return artist;
		}

		/// <summary>The employee of that user name, made if there is none yet.</summary>
		protected static Employee Artist(IObjectSpace os, string userName)
		{
			return os.FindObject<Employee>(new BinaryOperator(nameof(Employee.UserName), userName)) ?? NewArtist(os, userName);
		}

		/// <summary>A tattoo by the artist, 40% of it to the studio and the rest to the artist.</summary>
		protected static Service NewService(IObjectSpace os, Customer customer, Employee artist, decimal amount, DateTime? startOn = null)
		{
			var service = os.CreateObject<Service>();
			service.Customer = customer;
			service.ServiceType = os.GetObjects<ServiceType>().First();
			service.Employee = artist;
			service.StartOn = startOn ?? DateTime.Today.AddHours(12);
			service.LocationCommissionType = CommissionType.Percent;
			service.LocationCommissionPercent = 40m;
			service.EmployeeCommissionType = CommissionType.Remainder;
			service.Amount = amount;
			return service;
		}

		/// <summary>The view that the last executed action opened in a new window.</summary>
		protected View Shown { get { return App.ShowViewStrategy.Windows.Last().View; } }

		/// <summary>Clicks OK in the dialog that the last executed action opened.</summary>
		protected void Accept() { Action<SimpleAction>(App.ShowViewStrategy.Windows.Last(), "DialogOK").DoExecute(); }
	}
}
