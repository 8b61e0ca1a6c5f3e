/*
 * Stores a named rotating schedule. It has a start date that the save rules require to be a
 * Sunday, and an aggregated collection of week definitions that are owned by the schedule and
 * deleted with it.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Entities
{
  [NavigationItem]
  [ImageName("BO_ScheduleGroup")]
  [ModelDefault("IsCloneable", "True")]
  [ModelDefault("Caption", "Rotating Schedule")]
  public class ScheduleGroup : BaseObject
  {
    private string fName;
    private DateTime fRotationStartDate;

    public ScheduleGroup(Session session) : base(session)
    {

    }

    public override void AfterConstruction()
    {
      base.AfterConstruction();
    }

    /// <summary>
    /// The name is required and unique on save. It is excluded from cloning, so a copy starts with
    /// an empty name instead of one that would break the unique rule.
    /// </summary>
    [NonCloneable()]
    [Size(128)]
    [RuleRequiredField(DefaultContexts.Save)]
    [RuleUniqueValue(DefaultContexts.Save)]
    [ToolTip("The name of this rotating schedule.", "Name")]
    public string Name
    {
      get
      {
        return fName;
      }
      set
      {
        SetPropertyValue("Name", ref fName, value);
      }
    }

    public DateTime RotationStartDate
    {
      get { return fRotationStartDate; }
      set { SetPropertyValue("RotationStartDate", ref fRotationStartDate, value); }
    }

    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    [RuleFromBoolProperty(DefaultContexts.Save, CustomMessageTemplate = "Rotation Start Date must be a Sunday.", UsedProperties = nameof(RotationStartDate))]
    protected Boolean IsRotationStartDateSunday
    {
      get
      {
        // An unset date (DateTime.MinValue) counts as not a Sunday, so saving without a start date
        // fails with the Sunday message, just as a Monday date would.
        if (this.RotationStartDate == DateTime.MinValue)
          return false;

        return this.RotationStartDate.DayOfWeek == DayOfWeek.Sunday;
      }
    }

    [Association("ScheduleGroupWeekDefinition"), Aggregated()]
    public XPCollection<ScheduleGroupWeekDefinition> WeekDefinitions
    {
      get
      {
        return GetCollection<ScheduleGroupWeekDefinition>("WeekDefinitions");
      }
    }


  }
}
