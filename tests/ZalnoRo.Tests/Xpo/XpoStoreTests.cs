using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Xunit;

namespace ZalnoRo.Tests.Xpo
{
	public enum TestBehavior { Cash, CreditCard, GiftCard }

	// Persistent classes shaped like the module's entities: reference + association collection,
	// persisted private fields behind PersistentAlias properties, a many-to-many association.
	public class TestLocation : BaseObject
	{
		public TestLocation(Session session) : base(session) { }
		string name;
		public string Name { get => name; set => SetPropertyValue(nameof(Name), ref name, value); }
		[Association("LocationService")]
		public XPCollection<TestService> Services => GetCollection<TestService>();
	}

	public class TestEmployee : BaseObject
	{
		public TestEmployee(Session session) : base(session) { }
		string name;
		public string Name { get => name; set => SetPropertyValue(nameof(Name), ref name, value); }
		[Association("EmployeeService")]
		public XPCollection<TestService> Services => GetCollection<TestService>();
		[Association("EmployeeLocationM2M")]
		public XPCollection<TestStudio> Studios => GetCollection<TestStudio>();
		[Association]
		protected IList<TestBooking> Bookings => GetList<TestBooking>();
		[ManyToManyAlias(nameof(Bookings), nameof(TestBooking.Studio))]
		public IList<TestStudio> BookedStudios => GetList<TestStudio>();
	}

	// link object behind a ManyToManyAlias, as LocationAppointment is
	public class TestBooking : BaseObject
	{
		public TestBooking(Session session) : base(session) { }
		TestEmployee employee;
		[Association]
		public TestEmployee Employee { get => employee; set => SetPropertyValue(nameof(Employee), ref employee, value); }
		TestStudio studio;
		public TestStudio Studio { get => studio; set => SetPropertyValue(nameof(Studio), ref studio, value); }
	}

	public class TestStudio : BaseObject
	{
		public TestStudio(Session session) : base(session) { }
		[Association("EmployeeLocationM2M")]
		public XPCollection<TestEmployee> Employees => GetCollection<TestEmployee>();
	}

	public class TestService : BaseObject
	{
		public TestService(Session session) : base(session) { }
		public int SavingCalls;
		TestLocation location;
		[Association("LocationService")]
		public TestLocation Location { get => location; set => SetPropertyValue(nameof(Location), ref location, value); }
		TestEmployee employee;
		[Association("EmployeeService")]
		public TestEmployee Employee { get => employee; set => SetPropertyValue(nameof(Employee), ref employee, value); }
		[Persistent("Subtotal")]
		decimal fSubtotal;
		[PersistentAlias("fSubtotal")]
		public decimal Subtotal => fSubtotal;
		public void SetSubtotal(decimal value) { fSubtotal = value; OnChanged(nameof(Subtotal)); }
		TestBehavior behavior;
		public TestBehavior Behavior { get => behavior; set => SetPropertyValue(nameof(Behavior), ref behavior, value); }
		DateTime startOn;
		public DateTime StartOn { get => startOn; set => SetPropertyValue(nameof(StartOn), ref startOn, value); }
		[Delayed(true)]
		public byte[] Signature { get => GetDelayedPropertyValue<byte[]>(nameof(Signature)); set => SetDelayedPropertyValue(nameof(Signature), value); }
		[Association("ServiceRefunds"), Aggregated]
		public XPCollection<TestRefund> Refunds => GetCollection<TestRefund>();
		[PersistentAlias("Iif(Refunds.Exists, Subtotal - Refunds[].Sum(RefundSubtotal), Subtotal)")]
		public decimal RefundableAmount => (decimal)EvaluateAlias(nameof(RefundableAmount));
		protected override void OnSaving() { SavingCalls++; base.OnSaving(); }
	}

	public class TestRefund : BaseObject
	{
		public TestRefund(Session session) : base(session) { }
		TestService service;
		[Association("ServiceRefunds")]
		public TestService Service { get => service; set => SetPropertyValue(nameof(Service), ref service, value); }
		decimal refundSubtotal;
		public decimal RefundSubtotal { get => refundSubtotal; set => SetPropertyValue(nameof(RefundSubtotal), ref refundSubtotal, value); }
	}

	public class TestCounter : XPObject
	{
		public TestCounter(Session session) : base(session) { }
		string name;
		public string Name { get => name; set => SetPropertyValue(nameof(Name), ref name, value); }
	}

	public class XpoStoreTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "xpo-tests-" + Guid.NewGuid().ToString("N"));

		public XpoStoreTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { Directory.Delete(dir, true); }

		IDataLayer Layer(string file) =>
			XpoDefault.GetDataLayer(InMemoryDataStore.GetConnectionString(Path.Combine(dir, file)), AutoCreateOption.DatabaseAndSchema);

		[Fact]
		public void CommittedObjectsComeBackFromTheFileWithTheirValuesReferencesAndLinks()
		{
			Guid serviceId;
			var start = new DateTime(2024, 2, 29, 23, 30, 0);
			using (var uow = new UnitOfWork(Layer("a.xml")))
			{
				var location = new TestLocation(uow) { Name = "Main" };
				var employee = new TestEmployee(uow) { Name = "Ann" };
				var service = new TestService(uow) { Location = location, Employee = employee, Behavior = TestBehavior.GiftCard, StartOn = start, Signature = new byte[] { 1, 2, 3 } };
				service.SetSubtotal(120.50m);
				new TestRefund(uow) { Service = service, RefundSubtotal = 20.25m };
				employee.Studios.Add(new TestStudio(uow));
				new TestCounter(uow) { Name = "first" };
				new TestCounter(uow) { Name = "second" };
				uow.CommitChanges();
				serviceId = service.Oid;
				Assert.Equal(1, service.SavingCalls);
				Assert.False(uow.IsNewObject(service));
			}
			// another process opening the same file: a second name for the same file gives a new store
			File.Copy(Path.Combine(dir, "a.xml"), Path.Combine(dir, "b.xml"));
			using (var uow = new UnitOfWork(Layer("b.xml")))
			{
				var service = uow.GetObjectByKey<TestService>(serviceId);
				Assert.Equal(120.50m, service.Subtotal);
				Assert.Equal(TestBehavior.GiftCard, service.Behavior);
				Assert.Equal(start, service.StartOn);
				Assert.Equal(new byte[] { 1, 2, 3 }, service.Signature);
				Assert.Equal("Main", service.Location.Name);
				Assert.Same(service, service.Location.Services.Single());
				Assert.Equal(100.25m, service.RefundableAmount);
				Assert.Single(service.Employee.Studios);
				Assert.Same(service.Employee, service.Employee.Studios[0].Employees.Single());
				Assert.Equal(new[] { 1, 2 }, new XPCollection<TestCounter>(uow).OrderBy(c => c.Name).Select(c => c.Oid));
			}
		}

		[Fact]
		public void DeleteRollbackAndQueriesFollowTheTransaction()
		{
			var layer = Layer("c.xml");
			Guid serviceId;
			using (var uow = new UnitOfWork(layer))
			{
				var service = new TestService(uow);
				service.SetSubtotal(50m);
				new TestRefund(uow) { Service = service, RefundSubtotal = 5m };
				// not committed yet: visible in the transaction only
				Assert.Null(uow.FindObject<TestService>(CriteriaOperator.Parse("Subtotal = 50")));
				Assert.NotNull(uow.FindObject<TestService>(PersistentCriteriaEvaluationBehavior.InTransaction, CriteriaOperator.Parse("Subtotal = 50")));
				uow.CommitChanges();
				serviceId = service.Oid;
			}
			using (var uow = new UnitOfWork(layer))
			{
				var service = uow.GetObjectByKey<TestService>(serviceId);
				// a refund being entered is not yet part of what Evaluate sees; EvaluateInTransaction sees it
				new TestRefund(uow) { Service = service, RefundSubtotal = 20m };
				var refundable = CriteriaOperator.Parse("Iif(Refunds.Exists, Subtotal - Refunds[].Sum(RefundSubtotal), Subtotal)");
				var byKey = new BinaryOperator("Oid", serviceId);
				Assert.Equal(45m, uow.Evaluate<TestService>(refundable, byKey));
				Assert.Equal(25m, uow.EvaluateInTransaction<TestService>(refundable, byKey));
				service.SetSubtotal(75m);
				uow.RollbackTransaction();
				Assert.Equal(50m, service.Subtotal);
				service.Delete();
				uow.CommitChanges();
			}
			using (var uow = new UnitOfWork(layer))
			{
				Assert.Null(uow.GetObjectByKey<TestService>(serviceId));
				// the refund was aggregated by the service and went with it
				Assert.Equal(0, Convert.ToInt32(uow.Evaluate<TestRefund>(CriteriaOperator.Parse("Count()"), null)));
				Assert.Throws<NotSupportedException>(() => uow.ExecuteNonQuery("DELETE FROM TestService"));
			}
		}

		[Fact]
		public void AssociationEndsStayInSync()
		{
			using (var uow = new UnitOfWork(Layer("d.xml")))
			{
				var main = new TestLocation(uow);
				var other = new TestLocation(uow);
				var service = new TestService(uow);
				int added = 0;
				main.Services.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.ItemAdded) added++; };
				service.Location = main;
				Assert.Equal(1, added);
				Assert.Contains(service, main.Services);
				other.Services.Add(service);
				Assert.Same(other, service.Location);
				Assert.Empty(main.Services);
				other.Services.Remove(service);
				Assert.Null(service.Location);

				var employee = new TestEmployee(uow);
				var studio = new TestStudio(uow);
				studio.Employees.Add(employee);
				Assert.Contains(studio, employee.Studios);
				employee.Studios.Remove(studio);
				Assert.Empty(studio.Employees);

				employee.BookedStudios.Add(studio);
				var booking = uow.FindObject<TestBooking>(PersistentCriteriaEvaluationBehavior.InTransaction, CriteriaOperator.Parse("Employee = ? And Studio = ?", employee, studio));
				Assert.NotNull(booking);
				Assert.Same(studio, Assert.Single(employee.BookedStudios));
				employee.BookedStudios.Remove(studio);
				Assert.True(booking.IsDeleted);
				Assert.Empty(employee.BookedStudios);
			}
		}
	}
}
