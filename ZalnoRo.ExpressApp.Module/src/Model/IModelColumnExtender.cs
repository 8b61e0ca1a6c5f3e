/*
 * Extra Application Model settings for list columns, shown under Behavior in the model editor.
 */
using DevExpress.Data;
using System.ComponentModel;
using DevExpress.ExpressApp.Model;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelColumnExtender {


    /// <summary>
    /// Grouping and sorting default to allowed, and the group footer summary defaults to none.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(SummaryItemType.None)]
    SummaryItemType GroupFooterSummaryType { get; set; }

    [Category("Behavior")]
    [DefaultValue(true)]
    bool AllowGroup { get; set; }

    [Category("Behavior")]
    [DefaultValue(true)]
    bool AllowSort { get; set; }

    /// <summary>
    /// Unlike the other three settings, this one declares no DefaultValue.
    /// </summary>
    [Category("Behavior")]
    bool DisplayableProperty { get; set; }
}
