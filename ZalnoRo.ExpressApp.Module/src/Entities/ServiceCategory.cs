/*
 * Hierarchical service category built on HCategory's Parent/Children tree. ParentCategory exposes
 * the inherited Parent typed as ServiceCategory, and a change of Parent copies the new parent's
 * default department into this category. Deletion is refused while subcategories or service types
 * still refer to the category. FullPath walks up the tree to build a backslash-separated name.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	[
		NavigationItem,
		ImageName("BO_Category"),
		DefaultProperty("Name")
	]
	public class ServiceCategory : HCategory
	{
		private ServiceDepartment fDefaultServiceDepartment;

		public ServiceCategory(Session session) : base(session) { }

		[
			PersistentAlias("Parent"),
			VisibleInListView(false),
			VisibleInLookupListView(false)
		]
		public ServiceCategory ParentCategory
		{
			get => (ServiceCategory)Parent;
			set => Parent = value;
		}

		public ServiceDepartment DefaultServiceDepartment
		{
			get => fDefaultServiceDepartment;
			set => SetPropertyValue(nameof(DefaultServiceDepartment), ref fDefaultServiceDepartment, value);
		}

		protected override void OnDeleting()
		{
			if (Children.Count > 0)
				throw new REV23DesktopInvalidOperationException("Cannot delete this category because it has subcategories. Delete all subcategories then try again.");
			// Counts the ServiceType objects whose Category is this one on the data store through
			// Session.Evaluate, without loading them. Any count above zero blocks the delete.
			if ((int)Session.Evaluate<ServiceType>(CriteriaOperator.Parse("Count()"), CriteriaOperator.Parse("Category = ?", this)) > 0)
				throw new REV23DesktopInvalidOperationException("Cannot delete this category because it has service types assigned to it. Delete or move service types from this category then try again.");

			base.OnDeleting();
		}

		[
			VisibleInDetailView(false),
			VisibleInListView(false),
			VisibleInLookupListView(false)
		]
		public string FullPath
		{
			get
			{
				string path = Name;
				HCategory parent = this;
				// Each step prepends the ancestor's name. Example: Tattoo under Services under
				// Root gives "Root\Services\Tattoo".
				while (parent.Parent != null)
				{
					parent = parent.Parent;
					path = string.Format("{0}\\{1}", parent.Name, path);
				}
				return path;
			}
		}

		protected override void OnChanged(string propertyName, object oldValue, object newValue)
		{
			base.OnChanged(propertyName, oldValue, newValue);
			// Skipped while loading and saving, so materializing an object never overwrites its
			// stored department.
			if (!IsSaving && !IsLoading)
			{
				if (propertyName == nameof(Parent))
				{
					// Applies only when the new parent is a ServiceCategory. Clearing Parent to
					// null leaves DefaultServiceDepartment unchanged.
					if (GetMemberValue("Parent") is ServiceCategory category)
						DefaultServiceDepartment = category.DefaultServiceDepartment;
				}
			}
		}

		public override void AfterConstruction()
		{
			base.AfterConstruction();
		}
	}
}
