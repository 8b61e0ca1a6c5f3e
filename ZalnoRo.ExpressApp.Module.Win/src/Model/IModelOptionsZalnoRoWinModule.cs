/*
 * Adds a ZalnoRoWinModule child under the application Options node. Its EnableTouchMode flag,
 * false by default, is read by TimeSpanEditPropertyEditor.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Win.Model;
public interface IModelOptionsZalnoRoWinModule : IModelNode
{
    IModelOptionsZalnoRoWin ZalnoRoWinModule { get; }
}
public interface IModelOptionsZalnoRoWin : IModelNode
{
    [DefaultValue(false), Category("Behavior")]
    bool EnableTouchMode { get; set; }
}
