/*
 * Domain logic for HighlightFocusedLayoutItem: a detail view takes the application-level option
 * EnableHighlightFocusedLayoutItem, and a null model yields false.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Model
{
    [DomainLogic(typeof(IModelDetailViewHighlightFocusedLayoutItem))]
    public class ModelDetailViewHighlightFocusedLayoutItemLogic
    {
        public static bool Get_HighlightFocusedLayoutItem(IModelDetailViewHighlightFocusedLayoutItem model)
        {
            return model != null && ((IModelOptionsHighlightFocusedLayoutItem)model.Application.Options).EnableHighlightFocusedLayoutItem;
        }
    }
}
