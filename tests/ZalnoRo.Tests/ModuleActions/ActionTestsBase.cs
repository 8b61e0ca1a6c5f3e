using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Xunit;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Win;
using ZalnoRo.Tests.Win;

namespace ZalnoRo.Tests.ModuleActions
{
	/// <summary>
	/// The module's actions as the program runs them: the program's application (TheProgram), the
	/// Administrator logged on at the studio, views shown in windows that hold every controller.
	/// </summary>
	[Collection("XafApplication")]
	public abstract class ActionTestsBase : IDisposable
	{
		private protected readonly TheProgram Program = new TheProgram();
		private protected ExpressAppWindowsFormsApplication App { get { return Program.App; } }

		public void Dispose() { Program.Dispose(); }

		protected Window Show(View view) { return Program.Show(view); }

		protected Window ShowList<T>(IObjectSpace os, params object[] selected) { return Program.ShowList<T>(os, selected); }

		protected Window ShowDetail(IObjectSpace os, object obj) { return Program.ShowDetail(os, obj); }

		protected static T Action<T>(Frame frame, string id) where T : ActionBase { return TheProgram.Action<T>(frame, id); }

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

		protected View Shown { get { return Program.Shown; } }

		protected void Accept() { Program.Accept(); }
	}
}
