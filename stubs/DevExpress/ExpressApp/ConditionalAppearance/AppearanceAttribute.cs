// Stand-in for DevExpress XAF (DevExpress.ExpressApp.ConditionalAppearance), not served by any
// registry: the appearance rule attribute and the module type. No UI is drawn here.
using System;
using DevExpress.ExpressApp.Editors;

namespace DevExpress.ExpressApp.ConditionalAppearance
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
	public class AppearanceAttribute : Attribute
	{
		public AppearanceAttribute(string id) { Id = id; }
		public AppearanceAttribute(string id, string appearanceItemType, string criteria) : this(id)
		{
			AppearanceItemType = appearanceItemType; Criteria = criteria;
		}
		public string Id { get; }
		public string AppearanceItemType { get; set; } = "ViewItem";
		public string Context { get; set; } = "Any";
		public string Criteria { get; set; }
		public string TargetItems { get; set; }
		public string Method { get; set; }
		public int Priority { get; set; }
		public bool Enabled { get; set; } = true;
		public ViewItemVisibility Visibility { get; set; } = ViewItemVisibility.Show;
		public string FontColor { get; set; }
		public string BackColor { get; set; }
		public DevExpress.Drawing.DXFontStyle FontStyle { get; set; }
	}

	/// <summary>
	/// Empty in this stub, so nothing applies AppearanceAttribute rules; XAF's module supplies the
	/// controllers that apply them to views.
	/// </summary>
	public sealed class ConditionalAppearanceModule : ModuleBase { }
}
