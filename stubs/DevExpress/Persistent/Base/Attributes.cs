// Stand-in for DevExpress XAF (DevExpress.Persistent.Base), not served by any registry:
// the attributes the project's entities carry, holding their values for the code that reads them.
using System;

namespace DevExpress.Persistent.Base
{
	public enum ToolTipIconType { None, Information, Warning, Error, Question, Help }
	public enum SearchMemberMode { Unknown, Include, Exclude }
	public enum ExpandObjectMembers { Never, Always, InDetailView, InListView }
	public enum MethodActionSelectionDependencyType { Independent, RequireSingleObject, RequireMultipleObjects }

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ImmediatePostDataAttribute : Attribute
	{
		public ImmediatePostDataAttribute() : this(true) { }
		public ImmediatePostDataAttribute(bool value) { Value = value; }
		public bool Value { get; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class ToolTipAttribute : Attribute
	{
		public ToolTipAttribute(string toolTip) : this(toolTip, null) { }
		public ToolTipAttribute(string toolTipTitle, string toolTip) : this(toolTipTitle, toolTip, ToolTipIconType.None) { }
		public ToolTipAttribute(string toolTipTitle, string toolTip, ToolTipIconType iconType)
		{
			ToolTipTitle = toolTipTitle; ToolTip = toolTip; ToolTipIconType = iconType;
		}
		public string ToolTip { get; }
		public string ToolTipTitle { get; }
		public ToolTipIconType ToolTipIconType { get; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class ImageNameAttribute : Attribute
	{
		public ImageNameAttribute(string imageName) { ImageName = imageName; }
		public string ImageName { get; }
	}

	public abstract class VisibleInViewAttributeBase : Attribute
	{
		protected VisibleInViewAttributeBase(bool value) { Value = value; }
		public bool Value { get; }
	}
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class VisibleInListViewAttribute : VisibleInViewAttributeBase { public VisibleInListViewAttribute(bool value) : base(value) { } }
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class VisibleInDetailViewAttribute : VisibleInViewAttributeBase { public VisibleInDetailViewAttribute(bool value) : base(value) { } }
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class VisibleInLookupListViewAttribute : VisibleInViewAttributeBase { public VisibleInLookupListViewAttribute(bool value) : base(value) { } }
	[AttributeUsage(AttributeTargets.All)]
	public class VisibleInReportsAttribute : VisibleInViewAttributeBase
	{
		public VisibleInReportsAttribute() : base(true) { }
		public VisibleInReportsAttribute(bool value) : base(value) { }
	}
	[AttributeUsage(AttributeTargets.All)]
	public class VisibleInDashboardsAttribute : VisibleInViewAttributeBase
	{
		public VisibleInDashboardsAttribute() : base(true) { }
		public VisibleInDashboardsAttribute(bool value) : base(value) { }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class SearchMemberOptionsAttribute : Attribute
	{
		public SearchMemberOptionsAttribute(SearchMemberMode mode) { SearchMemberMode = mode; }
		public SearchMemberMode SearchMemberMode { get; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DataSourceCriteriaAttribute : Attribute
	{
		public DataSourceCriteriaAttribute(string dataSourceCriteria) { DataSourceCriteria = dataSourceCriteria; }
		public string DataSourceCriteria { get; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DataSourcePropertyAttribute : Attribute
	{
		public DataSourcePropertyAttribute(string dataSourceProperty) { DataSourceProperty = dataSourceProperty; }
		public string DataSourceProperty { get; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class NavigationItemAttribute : Attribute
	{
		public NavigationItemAttribute() : this(true) { }
		public NavigationItemAttribute(bool isNavigationItem) { IsNavigationItem = isNavigationItem; }
		public NavigationItemAttribute(string group) : this(true) { GroupName = group; }
		public bool IsNavigationItem { get; }
		public string GroupName { get; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class DefaultClassOptionsAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class CreatableItemAttribute : Attribute
	{
		public CreatableItemAttribute() : this(true) { }
		public CreatableItemAttribute(bool isCreatableItem) { IsCreatableItem = isCreatableItem; }
		public bool IsCreatableItem { get; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ImageEditorAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ExpandObjectMembersAttribute : Attribute
	{
		public ExpandObjectMembersAttribute(ExpandObjectMembers expandingMode) { ExpandingMode = expandingMode; }
		public ExpandObjectMembers ExpandingMode { get; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class ObjectCaptionFormatAttribute : Attribute
	{
		public ObjectCaptionFormatAttribute(string formatString) { FormatString = formatString; }
		public string FormatString { get; }
	}

	public class ObjectValidatorLargeNonDelayedMember { }
	public class ObjectValidatorDefaultPropertyIsVirtual { }
	public class ObjectValidatorDefaultPropertyIsNonPersistentNorAliased { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class ObjectValidatorIgnoreIssueAttribute : Attribute
	{
		public ObjectValidatorIgnoreIssueAttribute(params Type[] issueTypes) { IssueTypes = issueTypes; }
		public Type[] IssueTypes { get; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class NonCloneableAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class EditorAliasAttribute : Attribute
	{
		public EditorAliasAttribute(string alias) { Alias = alias; }
		public string Alias { get; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class FileAttachmentAttribute : Attribute
	{
		public FileAttachmentAttribute(string fileDataPropertyName) { FileDataPropertyName = fileDataPropertyName; }
		public string FileDataPropertyName { get; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class CriteriaOptionsAttribute : Attribute
	{
		public CriteriaOptionsAttribute(string objectTypeMemberName) { ObjectTypeMemberName = objectTypeMemberName; }
		public string ObjectTypeMemberName { get; }
	}

	/// <summary>Marks a business-object method as an action (ObjectMethodActionsViewController).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ActionAttribute : Attribute
	{
		public string Caption { get; set; }
		public string Category { get; set; }
		public string ImageName { get; set; }
		public string ToolTip { get; set; }
		public string ConfirmationMessage { get; set; }
		public bool AutoCommit { get; set; } = true;
		public string TargetObjectsCriteria { get; set; }
		public DevExpress.ExpressApp.Actions.TargetObjectsCriteriaMode TargetObjectsCriteriaMode { get; set; }
		public MethodActionSelectionDependencyType SelectionDependencyType { get; set; }
	}

	public static class SecurityOperations
	{
		public const string Read = "Read";
		public const string Write = "Write";
		public const string Create = "Create";
		public const string Delete = "Delete";
		public const string Navigate = "Navigate";
		public const string ReadWriteAccess = "Read;Write";
		public const string CRUDAccess = "Create;Read;Write;Delete";
		public const string FullAccess = "Create;Read;Write;Delete;Navigate";
		public const string FullObjectAccess = "Read;Write;Delete;Navigate";
	}
}

namespace DevExpress.Persistent.Base
{
	public enum PredefinedCategory
	{
		Unspecified, Edit, RecordEdit, View, Reports, Tools, Export, Search, Filters, FullTextSearch, ObjectsCreation, Save, Close, Options, Menu, OpenObject, Print, Link, Unlink, PopupActions, Diagnostic
	}
}
