/*
 * Per detail view switch for highlighting the focused layout item; it declares no DefaultValue.
 */
using DevExpress.ExpressApp.Model;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelDetailViewHighlightFocusedLayoutItem : IModelNode {
    [Category("Behavior")]
    bool HighlightFocusedLayoutItem { get; set; }
}
