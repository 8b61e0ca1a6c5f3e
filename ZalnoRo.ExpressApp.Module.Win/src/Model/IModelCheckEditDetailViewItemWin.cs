using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Win.Model;

/// <summary>
/// Model node of a detail view item that shows a check box captioned with the item's Caption.
/// </summary>
public interface IModelCheckEditDetailViewItemWin : IModelViewItem
{
}
