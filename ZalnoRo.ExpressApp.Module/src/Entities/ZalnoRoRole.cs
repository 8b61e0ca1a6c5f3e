/*
 * Defines the persisted security role, built on DevExpress XPO and the permission policy base
 * role. It adds hidden built-in, service and default flags, a description, and capability
 * switches. It also links roles many-to-many with LocationEmployee. Deletion of a role flagged as
 * built-in is refused. Two generic helpers find the properties of a type that carry a
 * protected-member attribute and grant one member permission covering all of them through
 * PermissionSettingHelper.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// The Appearance rule makes Name and Description read-only whenever IsBuiltInRole is true.
    /// ParentTable inheritance stores this class's fields in the base role's table rather than in a
    /// table of its own.
    /// </summary>
    [NavigationItem]
    [VisibleInReports]
    [ImageName("BO_Role")]
    [DisplayName("Role")]
    [ModelDefault("IsCloneable", "True")]
    [MapInheritance(MapInheritanceType.ParentTable)]
    [Appearance("RoleNameDescriptionDisabledWhenBuiltIn", Enabled = false, TargetItems = "Name;Description", Criteria = "IsBuiltInRole")]
    public class ZalnoRoRole : PermissionPolicyRoleBase
    {
        public const string DefaultAdministratorRoleName = "Administrator";
        public const string DefaultManagerRoleName = "Manager";
        public const string DefaultScheduleManagerRoleName = "Schedule Manager";
        public const string DefaultPayoutManagerRoleName = "+ Payouts";
        public const string DefaultDiscountManagerRoleName = "+ Discounts";
        public const string DefaultInventoryManagerRoleName = "Inventory Manager";
        public const string DefaultAccountantRoleName = "Accountant";
        public const string DefaultCashierRoleName = "Cashier";
        public const string DefaultServiceProviderRoleName = "Service Provider";
        public const string DefaultReportViewerRoleName = "Report Viewer";
        public const string DefaultRoleName = "Default";


        public ZalnoRoRole(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// NonCloneable keeps a copied role from inheriting built-in status. OnDeleting reads this
        /// field directly rather than the property.
        /// </summary>
        private bool fIsBuiltInRole;
        [NonCloneable]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool IsBuiltInRole
        {
            get { return fIsBuiltInRole; }
            set { SetPropertyValue("IsBuiltInRole", ref fIsBuiltInRole, value); }
        }

        private bool fIsServiceRole;
        [NonCloneable]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool IsServiceRole
        {
            get { return fIsServiceRole; }
            set { SetPropertyValue("IsServiceRole", ref fIsServiceRole, value); }
        }

        /// <summary>
        /// The unique-value rule runs on save and only compares roles whose flag is true, so at
        /// most one role can be the default. Roles with the flag false fall outside the criteria
        /// and are never in conflict.
        /// </summary>
        private bool fIsDefaultRole;
        [NonCloneable]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [RuleUniqueValue(DefaultContexts.Save, TargetCriteria = "IsDefaultRole = True", SkipNullOrEmptyValues = true)]
        public bool IsDefaultRole
        {
            get { return fIsDefaultRole; }
            set { SetPropertyValue("IsDefaultRole", ref fIsDefaultRole, value); }
        }

        private string fDescription;
        [Size(255)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue("Description", ref fDescription, value); }
        }

        /// <summary>
        /// These capability flags have no backing field and are held in XPO's per-object value
        /// store under the given name. A flag that was never set reads as false.
        /// </summary>
        public bool CanExport
        {
            get { return GetPropertyValue<bool>("CanExport"); }
            set { SetPropertyValue("CanExport", value); }
        }

        public bool CanBackdate
        {
            get { return GetPropertyValue<bool>("CanBackdate"); }
            set { SetPropertyValue("CanBackdate", value); }
        }

        public bool CanPrint
        {
            get { return GetPropertyValue<bool>("CanPrint"); }
            set { SetPropertyValue("CanPrint", value); }
        }

        public bool CanSeeAllUserObjects
        {
            get { return GetPropertyValue<bool>("CanSeeAllUserObjects"); }
            set { SetPropertyValue("CanSeeAllUserObjects", value); }
        }

        public bool CanSeeAllUserCalendars
        {
            get { return GetPropertyValue<bool>("CanSeeAllUserCalendars"); }
            set { SetPropertyValue("CanSeeAllUserCalendars", value); }
        }


        /// <summary>
        /// AfterConstruction runs for newly created objects, not for ones loaded from the database.
        /// New roles therefore start as not built-in, and the flag has to be set afterwards to
        /// protect a role.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            IsBuiltInRole = false;
        }

        /// <summary>
        /// The association name must match the one declared on LocationEmployee. With
        /// UseAssociationNameAsIntermediateTableName, XPO names the link table after the
        /// association.
        /// </summary>
        [Association("LocationUserRole", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<LocationEmployee> Users
        {
            get
            {
                return GetCollection<LocationEmployee>("Users");
            }
        }

        protected override void OnDeleting()
        {
            // Throwing before base.OnDeleting stops the delete.
            if (fIsBuiltInRole)
            {
                throw new REV23DesktopInvalidOperationException("Built-in roles cannot be deleted.");
            }
            base.OnDeleting();
        }

        /// <summary>
        /// Reflects over the public properties of T, including inherited ones, and keeps those
        /// marked ProtectedPayoutMemberAttribute. For example, two marked properties Amount and
        /// Rate give "Amount;Rate", and one permission is added for both. If no property is marked,
        /// the string stays null and no permission is added.
        /// </summary>
        public void SetProtectedPayoutMembers<T>(string securityOperations, SecurityPermissionState state, string criteria = null) where T : BaseObject
        {
            var protectedMembers = typeof(T).GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(ProtectedPayoutMemberAttribute)));
            string properties = null;
            foreach (var attribute in protectedMembers)
            {
                // A property is kept only when exactly one instance of the attribute is reported,
                // with inherited ones counted. A property that reports more than one is left out
                // of the list.
                if (attribute.GetCustomAttributes(typeof(ProtectedPayoutMemberAttribute), true).Length == 1)
                {
                    if (!string.IsNullOrEmpty(properties))
                    {
                        properties += ";";
                    }
                    properties += attribute.Name;
                }
            }

            if (!string.IsNullOrEmpty(properties))
            {
                // This role receives the permission for the joined member names, limited by
                // criteria when one is given.
                PermissionSettingHelper.AddMemberPermission(this, typeof(T), securityOperations, properties, criteria, state);
            }
        }

        /// <summary>
        /// Works like SetProtectedPayoutMembers, but collects properties marked
        /// ProtectedDiscountMemberAttribute instead.
        /// </summary>
        public void SetProtectedDiscountMembers<T>(string securityOperations, SecurityPermissionState state, string criteria = null) where T : BaseObject
        {
            var protectedMembers = typeof(T).GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(ProtectedDiscountMemberAttribute)));
            string properties = null;
            foreach (var attribute in protectedMembers)
            {
                if (attribute.GetCustomAttributes(typeof(ProtectedDiscountMemberAttribute), true).Length == 1)
                {
                    if (!string.IsNullOrEmpty(properties))
                    {
                        properties += ";";
                    }
                    properties += attribute.Name;
                }
            }

            if (!string.IsNullOrEmpty(properties))
            {
                PermissionSettingHelper.AddMemberPermission(this, typeof(T), securityOperations, properties, criteria, state);
            }
        }
    }
}
