/*
 * Extra list view settings under Behavior: visible group footers, moving to the next row on Enter,
 * automatic row height, toolbar visibility, and the instant-feedback mapping mode.
 */
using DevExpress.ExpressApp.Templates;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelListViewExtender
{
    [Category("Behavior")]
    bool IsGroupFooterVisible { get; set; }

    [Category("Behavior")]
    bool MoveToNextRowOnEnterKey { get; set; }

    [Category("Behavior")]
    bool RowAutoHeight { get; set; }

    [Category("Behavior")]
    ActionsToolbarVisibility ActionsToolbarVisibility { get; set; }

    [Category("Behavior")]
    DevExpress.ExpressApp.Xpo.XPInstantFeedbackSourceMappingMode InstantFeedbackMappingMode { get; set; }
}
