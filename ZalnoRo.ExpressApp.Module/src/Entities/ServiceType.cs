/*
 * Persistent service type holding a category, department, name, healing and downsize times and a
 * family, with its per-location settings kept in LocationServiceType rows. Choosing a Category
 * copies that category's default department. LocationContext resolves the row for the current
 * location, and the class-level Appearance rules use that row to hide commission, pricing, points
 * and piercing fields that don't match the chosen modes. A new object defaults to the Tattoo
 * family and, when a user is signed in, gets a row for the current location. Deleting it first
 * deletes its employee and location rows.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	// LocationContextCriteria limits objects to those with a row for the current location, except
	// in ServiceType_ListView. Each Appearance rule hides a LocationContext member unless its
	// controlling mode matches. For example, CommissionPercent shows only while CommissionType is
	// 'Percent'. The piercing rule applies only in detail views and depends on ServiceTypeFamily.
	[
		NavigationItem,
		VisibleInReports,
		ImageName("BO_ServiceType"),
		ModelDefault("IsCloneable", "True"),
		LocationContextCriteria("Locations[Location.Oid = CurrentLocationId()]", Exclusions = "ServiceType_ListView"),
		DefaultProperty(nameof(Name)),
		Appearance("ServiceTypeCommissionPercentHidden", TargetItems = nameof(LocationContext) + "." + nameof(LocationServiceType.CommissionPercent), Visibility = ViewItemVisibility.Hide, Criteria = nameof(LocationContext) + "." + nameof(LocationServiceType.CommissionType) + " != 'Percent'"),
		Appearance("ServiceTypeCommissionDollarHidden", TargetItems = nameof(LocationContext) + "." + nameof(LocationServiceType.CommissionDollar), Visibility = ViewItemVisibility.Hide, Criteria = nameof(LocationContext) + "." + nameof(LocationServiceType.CommissionType) + " != 'Dollar'"),
		Appearance("AmountHiddenWhenNotLocationPricingSource", TargetItems = nameof(LocationContext) + "." + nameof(LocationServiceType.Amount), Criteria = nameof(LocationContext) + "." + nameof(LocationServiceType.DefaultPricingSource) + " <> 'Location'", Visibility = ViewItemVisibility.Hide),
		Appearance("ServiceTypePointsSubtotalMultipleHidden", TargetItems = nameof(LocationContext) + "." + nameof(LocationServiceType.PointsSubtotalMultiple), Visibility = ViewItemVisibility.Hide, Criteria = nameof(LocationContext) + "." + nameof(LocationServiceType.PointsType) + " != 'SubtotalMultiple'"),
		Appearance("ServiceTypePointsCustomHidden", TargetItems = nameof(LocationContext) + "." + nameof(LocationServiceType.PointsCustom), Visibility = ViewItemVisibility.Hide, Criteria = nameof(LocationContext) + "." + nameof(LocationServiceType.PointsType) + " != 'Custom'"),
		Appearance("ServiceTypePointsTypeHidden", TargetItems = nameof(LocationContext) + "." + nameof(LocationServiceType.PointsType), Visibility = ViewItemVisibility.Hide, Criteria = nameof(LocationContext) + "." + nameof(LocationServiceType.OverridePoints) + " = False"),
		Appearance("ServiceTypePiercingGaugeHiddenWhenNotPiercing", Visibility = ViewItemVisibility.Hide, TargetItems = $"{nameof(LocationContext)}.{nameof(LocationServiceType.DefaultPiercingGauge)};{nameof(LocationContext)}.{nameof(LocationServiceType.DefaultPiercingLengthDiameter)};{nameof(LocationContext)}.{nameof(LocationServiceType.DefaultPiercingDermalAnchorRise)}", Criteria = $"{nameof(ServiceTypeFamily)} != '{nameof(ServiceTypeFamily.Piercing)}'", Context = "DetailView")
	]
	public class ServiceType : BaseObject, ICategorizedItem
	{
		private ServiceCategory fCategory;
		private ServiceDepartment fDepartment;
		private string fName;
		private string fDescription;
		private string fHealingTime;
		private string fDownsizeTime;
		private ServiceTypeFamily fServiceTypeFamily;

		[RuleRequiredField(DefaultContexts.Save)]
		public ServiceCategory Category
		{
			get => fCategory;
			set
			{
				SetPropertyValue(nameof(Category), ref fCategory, value);
				// Not applied during load or save, so a stored Department is kept. Because it runs
				// after every Category change, it overwrites a department picked earlier. Setting
				// Category to null leaves Department as it is.
				if (!IsSaving && !IsLoading)
					if (value != null)
						Department = value.DefaultServiceDepartment;
			}
		}

		public ServiceDepartment Department
		{
			get => fDepartment;
			set => SetPropertyValue(nameof(Department), ref fDepartment, value);
		}

		[
			Size(128),
			RuleRequiredField(DefaultContexts.Save)
		]
		public string Name
		{
			get => fName;
			set => SetPropertyValue(nameof(Name), ref fName, value);
		}

		[Size(256)]
		public string Description
		{
			get => fDescription;
			set => SetPropertyValue(nameof(Description), ref fDescription, value);
		}

		[
			Size(128),
			RuleRequiredField(DefaultContexts.Save)
		]
		public string HealingTime
		{
			get => fHealingTime;
			set => SetPropertyValue(nameof(HealingTime), ref fHealingTime, value);
		}

		[
			Size(128),
			ModelDefault("Caption", "Downsize/Change-Out Time")
		]
		public string DownsizeTime
		{
			get => fDownsizeTime;
			set => SetPropertyValue(nameof(DownsizeTime), ref fDownsizeTime, value);
		}

		// ImmediatePostData posts the family at once, so the piercing visibility rule reacts while
		// the user edits.
		[
			ModelDefault("Caption", "Family"),
			ImmediatePostData
		]
		public ServiceTypeFamily ServiceTypeFamily
		{
			get => fServiceTypeFamily;
			set => SetPropertyValue(nameof(ServiceTypeFamily), ref fServiceTypeFamily, value);
		}

		// Looks up the EmployeeServiceType that links this service type to the current user's Oid.
		// The lookup runs on every read without caching and yields null when no link exists.
		[Browsable(false)]
		public EmployeeServiceType EmployeeContext => Session.FindObject<EmployeeServiceType>(new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.And, new DevExpress.Data.Filtering.BinaryOperator(nameof(EmployeeServiceType.ServiceType), this), new DevExpress.Data.Filtering.BinaryOperator(nameof(EmployeeServiceType.Employee) + "." + nameof(BaseObject.Oid), SecuritySystem.CurrentUserId)));

		// The alias lets criteria such as the Appearance rules refer to LocationContext in
		// queries. The getter instead searches the Locations collection held in memory.
		[
			PersistentAlias("[<LocationServiceType>][ServiceType.Oid = ^." + nameof(BaseObject.Oid) + $" And {nameof(LocationServiceType.Location)}.{nameof(BaseObject.Oid)} = CurrentLocationId()].Single()"),
			ExpandObjectMembers(ExpandObjectMembers.InDetailView),
			VisibleInListView(false),
			VisibleInLookupListView(false)
		]
		public LocationServiceType LocationContext
		{
			get
			{
				// Once a row is found it is cached in locationContext and kept on later reads. A
				// null result is searched again on the next read.
				if (locationContext == null && SecuritySystem.IsAuthenticated)
				{
					// Location?.Oid skips rows with no Location. The unboxing cast throws if
					// CurrentLocationId does not hold a Guid.
					locationContext = Locations.Where(x => x.Location?.Oid == (Guid)ZalnoRoSecuritySystem.CurrentLocationId).FirstOrDefault();
				}
				return locationContext;
			}
		}
		private LocationServiceType locationContext;

		[Association("ServiceTypeEmployee")]
		public XPCollection<EmployeeServiceType> Employees => GetCollection<EmployeeServiceType>(nameof(Employees));

		// The location rows are aggregated into this object. Their editor is hidden in detail
		// views when LicensedLocationCount() is 1 or less.
		[
			Association("ServiceTypeLocation"),
			Aggregated,
			Appearance("ServiceTypeLocationsHiddenWhenNotLicensed", Visibility = ViewItemVisibility.Hide, Criteria = "LicensedLocationCount() <= 1", Context = "DetailView")
		]
		public XPCollection<LocationServiceType> Locations => GetCollection<LocationServiceType>(nameof(Locations));

		[
			Association("ServiceQueueItemServiceTypes", UseAssociationNameAsIntermediateTableName = true),
			Browsable(false)
		]
		public XPCollection<ServiceQueueItem> ServiceQueueItems => GetCollection<ServiceQueueItem>(nameof(ServiceQueueItems));

		public ServiceType(Session session) : base(session) { }

		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// Set through the property rather than the field, so change tracking and the
			// family-based piercing rule see the Tattoo default.
			ServiceTypeFamily = ServiceTypeFamily.Tattoo;

			if (SecuritySystem.IsAuthenticated)
			{
				// The new row refers back to this service type through ServiceType and to the
				// current location, which is fetched by key.
				LocationServiceType currentLocation = new LocationServiceType(Session)
				{
					ServiceType = this,
					Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId)
				};
			}
		}

		protected override void OnDeleting()
		{
			// Both loops delete from the end and depend on each Delete removing the row from its
			// collection. They finish before base.OnDeleting runs.
			while (Employees.Count > 0)
				Employees[Employees.Count - 1].Delete();
			while (Locations.Count > 0)
				Locations[Locations.Count - 1].Delete();

			base.OnDeleting();
		}

		// Explicit ICategorizedItem implementation. The setter casts, so assigning a tree node
		// that is not a ServiceCategory throws InvalidCastException.
		ITreeNode ICategorizedItem.Category { get => Category; set => Category = (ServiceCategory)value; }
	}
}
