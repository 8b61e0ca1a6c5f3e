/*
 * Application-level switch, on by default, for highlighting the focused layout item; each detail
 * view also has its own HighlightFocusedLayoutItem setting.
 */
using DevExpress.ExpressApp.Model;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelOptionsHighlightFocusedLayoutItem: IModelNode {
    [Category("Behavior")]
    [DefaultValue(true)]
    bool EnableHighlightFocusedLayoutItem { get; set; }
}
