/*
 * Scheduler settings for list views; SchedulerExtenderVisibilityCalculator decides whether each
 * property appears in the model editor, so they show only where that calculator allows.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.XtraScheduler;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Model;

public interface IModelListViewSchedulerExtender {

    [Category("Appearance")]
    [Description("Specifies the group type used by the Scheduler List Editor.")]
    [DefaultValue(SchedulerGroupType.None)]
    [ModelBrowsable(typeof(SchedulerExtenderVisibilityCalculator))]
    SchedulerGroupType SchedulerGroupType { get; set; }

    /// <summary>
    /// Per its description, this applies only when the location's time zone differs from the
    /// computer's time zone.
    /// </summary>
    [Category("Appearance")]
    [Description("Specifies whether and additional timezone ruler is displayed when the location timezone if different from the current computer's timezone.")]
    [DefaultValue(false)]
    [ModelBrowsable(typeof(SchedulerExtenderVisibilityCalculator))]
    bool ShowAdditionalTimeZoneRuler { get; set; }

    [Category("Appearance")]
    [Description("Specifies whether employee work hours are shown in the Employee Group Type or the Location work hours are shown.")]
    [DefaultValue(true)]
    [ModelBrowsable(typeof(SchedulerExtenderVisibilityCalculator))]
    bool ShowEmployeeWorkTimesInEmployeeGroupType { get; set; }

    /// <summary>
    /// Unlike the other settings it has no Category, and its default is given as the string "Home",
    /// which names a PredefinedPhoneNumberType member rather than passing the enum value itself.
    /// </summary>
    [Description("Specifies which phone number should be displayed on the service appointment if available.")]
    [DefaultValue("Home")]
    [ModelBrowsable(typeof(SchedulerExtenderVisibilityCalculator))]
    PredefinedPhoneNumberType PreferredDisplayPhoneNumber { get; set; }
}
