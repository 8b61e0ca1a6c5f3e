/*
 * Base record for money paid out to an employee at a location, which subtypes such as
 * PaymentTipPayout extend. A new payout is stamped with the current location, user name and local
 * time. Changing Amount during editing also changes the Amount of the linked PayoutPayment,
 * keeping the two in step. DataType exposes the class caption so lists mixing payout subtypes can
 * show what each row is.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Drawing;
using ZalnoRo.ExpressApp.Module.Security;
using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[VisibleInReports]
	[ImageName("Payout")]
	public class Payout : BaseObject // Custom
	{
		public Payout(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// These defaults run only on creation. Location comes from ZalnoRoSecuritySystem and
			// the user name from the XAF security system.
			Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);
			CreatedBy = SecuritySystem.CurrentUserName;
			DateTime = DateTime.Now;
		}


		// LocationId
		[PersistentAlias("Location.Oid")]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public Guid? LocationId
		{
			// This evaluates to Location.Oid, and is null when no location is set.
			get { return (Guid?)EvaluateAlias(nameof(LocationId)); }
		}

		// Location
		private Location fLocation;
		[RuleRequiredField(DefaultContexts.Save)]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public Location Location
		{
			get { return fLocation; }
			set { SetPropertyValue<Location>(nameof(Location), ref fLocation, value); }
		}

		// Employee
		private Employee fEmployee;
		/// <summary>
		/// Only active, non-built-in employees who have an active link to the current location can
		/// be picked.
		/// </summary>
		[Association("EmployeePayout")]
		[DataSourceCriteria("[IsActive] = True And Locations[Location.Oid = CurrentLocationId() And IsActive = True] And !IsBuiltInAccount")]
		public Employee Employee
		{
			get { return fEmployee; }
			set { SetPropertyValue<Employee>(nameof(Employee), ref fEmployee, value); }
		}

		// Date/Time
		private DateTime fDateTime;
		[Indexed]
		[ModelDefault("Caption", "Date/Time")]
		[ModelDefault("DisplayFormat", "g")]
		[ModelDefault("EditMask", "g")]
		public DateTime DateTime
		{
			get { return fDateTime; }
			set { SetPropertyValue(nameof(DateTime), ref fDateTime, value); }
		}

		// Payment
		private PayoutPayment fPayment;
		[Association("PayoutPayment")]
		public PayoutPayment Payment
		{
			get { return fPayment; }
			set { SetPropertyValue(nameof(Payment), ref fPayment, value); }
		}

		// Amount
		private decimal fAmount;
		public decimal Amount
		{
			get { return fAmount; }
			set
			{
				SetPropertyValue(nameof(Amount), ref fAmount, value);

				// Only interactive edits, not load or save, push the amount to the payment.
				// Nothing happens when no payment is linked.
				if (!IsSaving && !IsLoading && fPayment != null)
				{
					fPayment.Amount = value;
				}
			}
		}

		// CreatedBy
		private string fCreatedBy;
		[Size(128)]
		public string CreatedBy
		{
			get { return fCreatedBy; }
			set { SetPropertyValue(nameof(CreatedBy), ref fCreatedBy, value); }
		}

		// DataType
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public string DataType
		{
			// This returns the display caption of the runtime class, so a subclass reports its own
			// caption rather than Payout's.
			get { return CaptionHelper.GetClassCaption(GetType().FullName); }
		}
	}
}
