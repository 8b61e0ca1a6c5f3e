// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Templates), not served by any registry:
// the enums that action and list view settings name. No templates are rendered here.
namespace DevExpress.ExpressApp.Templates
{
	public enum ActionItemPaintStyle { Default, Caption, Image, CaptionAndImage }
	public enum ActionsToolbarVisibility { Default, Show, Hide, ShowAll, DontCare }
}
