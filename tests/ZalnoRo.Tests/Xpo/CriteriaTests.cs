using System;
using System.IO;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Xunit;

namespace ZalnoRo.Tests.Xpo
{
	// Criteria written as the module writes them (PersistentAlias, Appearance and query criteria),
	// evaluated against persistent objects.
	public class CriteriaTests : IDisposable
	{
		sealed class FixedLocationFunction : ICustomFunctionOperator
		{
			public static Guid Id;
			public string Name => "TestCurrentLocationId";
			public object Evaluate(params object[] operands) { return Id; }
			public Type ResultType(params Type[] operands) { return typeof(Guid); }
		}

		readonly string file = Path.Combine(Path.GetTempPath(), "xpo-criteria-" + Guid.NewGuid().ToString("N") + ".xml");
		readonly UnitOfWork uow;
		readonly TestLocation main, other;
		readonly TestEmployee employee;
		readonly TestService cash, card;

		public CriteriaTests()
		{
			uow = new UnitOfWork(XpoDefault.GetDataLayer(InMemoryDataStore.GetConnectionString(file), AutoCreateOption.DatabaseAndSchema));
			main = new TestLocation(uow) { Name = "Main" };
			other = new TestLocation(uow) { Name = "Other" };
			employee = new TestEmployee(uow) { Name = "Ann" };
			cash = new TestService(uow) { Location = main, Employee = employee, Behavior = TestBehavior.Cash, StartOn = new DateTime(2024, 1, 10) };
			cash.SetSubtotal(100m);
			card = new TestService(uow) { Location = other, Employee = employee, Behavior = TestBehavior.CreditCard, StartOn = new DateTime(2024, 3, 1) };
			card.SetSubtotal(40m);
			new TestRefund(uow) { Service = cash, RefundSubtotal = 30m };
			uow.CommitChanges();
			FixedLocationFunction.Id = main.Oid;
			CriteriaOperator.RegisterCustomFunction(new FixedLocationFunction());
		}

		public void Dispose()
		{
			uow.Dispose();
			File.Delete(file);
		}

		object Eval(object target, string criteria, params object[] parameters)
		{
			return ((PersistentBase)target).Evaluate(CriteriaOperator.Parse(criteria, parameters));
		}

		[Fact]
		public void AliasAggregatesKeepTheirTypeAndHandleEmptyCollections()
		{
			Assert.Equal(70m, cash.RefundableAmount);
			Assert.Equal(40m, card.RefundableAmount);
			Assert.Equal(140m, Eval(employee, "Services[].Sum(Subtotal)"));
			Assert.Equal(0, Eval(other, "Iif(Services[Behavior = 'Cash'].Exists(), Services[Behavior = 'Cash'].Sum(Subtotal), 0)"));
			Assert.Null(Eval(other, "Services[Behavior = 'Cash'].Sum(Subtotal)"));
			Assert.Equal(2, Eval(employee, "Services.Count"));
			Assert.Equal(new DateTime(2024, 3, 1), Eval(employee, "Services[].Max(StartOn)"));
		}

		[Fact]
		public void ParentsJoinsAndReferenceKeysResolve()
		{
			// ^ climbs one level per path step: service -> employee -> refund's service
			var refund = cash.Refunds[0];
			Assert.Equal(100m, Eval(refund, "Service.Employee.Services[[^.^.Location.Oid] = [Location.Oid]].Sum(Subtotal)"));
			Assert.Same(card, Eval(card, "[<TestService>][Location = ^.Location And Employee = ^.Employee].Single()"));
			Assert.Equal(true, Eval(cash, "[Location].Oid = TestCurrentLocationId()"));
			Assert.Equal(true, Eval(cash, "Location = ?", main.Oid));
			Assert.Equal(false, Eval(card, "Location.Oid = TestCurrentLocationId() Or Location is null"));
			Assert.Equal(true, Eval(refund, "<TestRefund>Service.Location.Name = 'Main'"));
		}

		[Fact]
		public void ComparisonsFunctionsAndQueriesFollowTheCriteriaLanguage()
		{
			Assert.Equal(true, Eval(card, "Not Behavior in ('Cash', 'GiftCard') And Behavior != 'Cash'"));
			Assert.Equal(true, Eval(cash, "Behavior = 0 And !IsNull(StartOn)"));
			Assert.Equal(true, Eval(cash, "[StartOn] Between(?, AddDays(?, 1))", new DateTime(2024, 1, 1), new DateTime(2024, 1, 9)));
			Assert.Equal(53, Eval(cash, "DateDiffDay(StartOn, ?)", new DateTime(2024, 3, 3, 1, 0, 0)));
			Assert.Equal("Main - Ann", Eval(cash, "Concat(Location.Name, ' - ', Employee.Name)"));
			Assert.Equal(1.5, Eval(cash, "Iif(Subtotal > 0, DateDiffMinute(StartOn, AddMinutes(StartOn, 90)) / 60.0, 0)"));
			Assert.Equal(120m, Eval(cash, "Iif(Behavior == 'Cash', Abs(Subtotal) * 1.2m, 0m)"));
			var cashServices = new XPCollection<TestService>(uow, CriteriaOperator.Parse("Location.Oid = TestCurrentLocationId() And Subtotal > 50"));
			Assert.Same(cash, Assert.Single(cashServices));
			Assert.Equal(2, Convert.ToInt32(uow.Evaluate<TestService>(CriteriaOperator.Parse("Count()"), CriteriaOperator.Parse("Employee.Name Like 'A%'"))));
			Assert.Throws<DevExpress.Data.Filtering.Exceptions.CriteriaParserException>(() => CriteriaOperator.Parse("Subtotal > "));
		}
	}
}
