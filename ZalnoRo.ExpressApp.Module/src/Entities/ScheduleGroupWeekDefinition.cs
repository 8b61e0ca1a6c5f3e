/*
 * Stores one week of a rotating schedule for a schedule group. For each weekday it holds a "works
 * this day" flag plus clock-in and clock-out times. The save rule allows one record per
 * combination of ScheduleGroup, WeekNumberType and IsDeleted. Appearance rules disable a day's
 * time editors while its flag is off. ImmediatePostData on the flags lets OnChanged clear that
 * day's times as soon as the flag is unchecked. The clearing depends on a naming pattern: each
 * flag is "InOn" plus the day name, and its times are the day name plus "In" and plus "Out".
 */
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using ZalnoRo.Configuration;
using ZalnoRo.ExpressApp.Module.Entities.ReportParameters.Helpers;
using ZalnoRo.ExpressApp.Module.Entities.FieldDefinitions;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ModelDefault("Caption", "Rotating Schedule Week Definition")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "ScheduleGroup;WeekNumberType;IsDeleted")]
    [ImageName("BO_ScheduleGroupWeekDefinition")]
    public class ScheduleGroupWeekDefinition : BaseObject
    {
        public ScheduleGroupWeekDefinition(Session session) : base(session) { }

        /// <summary>
        /// No defaults are set here, so a new week starts with every InOn flag false and every time
        /// at default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// XPO pairs this reference with the collection that carries the same association name
        /// "ScheduleGroupWeekDefinition". Renaming the association on one side only breaks the
        /// link.
        /// </summary>
        ScheduleGroup fScheduleGroup;
        [ModelDefault("Caption", "Rotation Group"), Association("ScheduleGroupWeekDefinition")]
        public ScheduleGroup ScheduleGroup
        {
            get { return fScheduleGroup; }
            set { SetPropertyValue("ScheduleGroup", ref fScheduleGroup, value); }
        }
        /// <summary>
        /// Together with ScheduleGroup, this is part of the unique key in the class-level rule. Two
        /// live definitions for the same group and week number cannot both be saved.
        /// </summary>
        ScheduleGroupWeekDefinitionWeekNumberType fWeekNumberType;
        [ModelDefault("Caption", "Week Number"),]
        public ScheduleGroupWeekDefinitionWeekNumberType WeekNumberType
        {
            get { return fWeekNumberType; }
            set { SetPropertyValue("WeekNumberType", ref fWeekNumberType, value); }
        }
        bool fInOnSunday;
        /// <summary>
        /// ImmediatePostData commits the checkbox change at once. The Appearance criteria on
        /// SundayIn and SundayOut are then re-evaluated, and the values cleared by OnChanged appear
        /// in the view without waiting for a save.
        /// </summary>
        [ImmediatePostData]
        public bool InOnSunday
        {
            get { return fInOnSunday; }
            set { SetPropertyValue("InOnSunday", ref fInOnSunday, value); }
        }
        DateTime fSundayIn;
        /// <summary>
        /// The "t" format and mask show and edit only the short time. The date part of the stored
        /// DateTime is kept but never displayed.
        /// </summary>
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.SundayIn_Disabled", Enabled = false, Criteria = "!InOnSunday")]
        public DateTime SundayIn
        {
            get { return fSundayIn; }
            set { SetPropertyValue("SundayIn", ref fSundayIn, value); }
        }
        /// <summary>
        /// This has the same disabled-when-not-working rule as SundayIn, keyed on the InOnSunday
        /// flag.
        /// </summary>
        DateTime fSundayOut;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.SundayOut_Disabled", Enabled = false, Criteria = "!InOnSunday")]
        public DateTime SundayOut
        {
            get { return fSundayOut; }
            set { SetPropertyValue("SundayOut", ref fSundayOut, value); }
        }
        /// <summary>
        /// Monday through Saturday repeat the Sunday pattern exactly. A new day or a renamed
        /// property must keep the "InOn" + day, day + "In" and day + "Out" names, or the reset in
        /// OnChanged will not find it.
        /// </summary>
        bool fInOnMonday;
        [ImmediatePostData]
        public bool InOnMonday
        {
            get { return fInOnMonday; }
            set { SetPropertyValue("InOnMonday", ref fInOnMonday, value); }
        }
        DateTime fMondayIn;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.MondayIn_Disabled", Enabled = false, Criteria = "!InOnMonday")]
        public DateTime MondayIn
        {
            get { return fMondayIn; }
            set { SetPropertyValue("MondayIn", ref fMondayIn, value); }
        }
        DateTime fMondayOut;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.MondayOut_Disabled", Enabled = false, Criteria = "!InOnMonday")]
        public DateTime MondayOut
        {
            get { return fMondayOut; }
            set { SetPropertyValue("MondayOut", ref fMondayOut, value); }
        }
        bool fInOnTuesday;
        [ImmediatePostData]
        public bool InOnTuesday
        {
            get { return fInOnTuesday; }
            set { SetPropertyValue("InOnTuesday", ref fInOnTuesday, value); }
        }
        DateTime fTuesdayIn;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.TuesdayIn_Disabled", Enabled = false, Criteria = "!InOnTuesday")]
        public DateTime TuesdayIn
        {
            get { return fTuesdayIn; }
            set { SetPropertyValue("TuesdayIn", ref fTuesdayIn, value); }
        }
        DateTime fTuesdayOut;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.TuesdayOut_Disabled", Enabled = false, Criteria = "!InOnTuesday")]
        public DateTime TuesdayOut
        {
            get { return fTuesdayOut; }
            set { SetPropertyValue("TuesdayOut", ref fTuesdayOut, value); }
        }
        bool fInOnWednesday;
        [ImmediatePostData]
        public bool InOnWednesday
        {
            get { return fInOnWednesday; }
            set { SetPropertyValue("InOnWednesday", ref fInOnWednesday, value); }
        }
        DateTime fWednesdayIn;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.WednesdayIn_Disabled", Enabled = false, Criteria = "!InOnWednesday")]
        public DateTime WednesdayIn
        {
            get { return fWednesdayIn; }
            set { SetPropertyValue("WednesdayIn", ref fWednesdayIn, value); }
        }
        DateTime fWednesdayOut;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.WednesdayOut_Disabled", Enabled = false, Criteria = "!InOnWednesday")]
        public DateTime WednesdayOut
        {
            get { return fWednesdayOut; }
            set { SetPropertyValue("WednesdayOut", ref fWednesdayOut, value); }
        }
        bool fInOnThursday;
        [ImmediatePostData]
        public bool InOnThursday
        {
            get { return fInOnThursday; }
            set { SetPropertyValue("InOnThursday", ref fInOnThursday, value); }
        }
        DateTime fThursdayIn;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.ThursdayIn_Disabled", Enabled = false, Criteria = "!InOnThursday")]
        public DateTime ThursdayIn
        {
            get { return fThursdayIn; }
            set { SetPropertyValue("ThursdayIn", ref fThursdayIn, value); }
        }
        DateTime fThursdayOut;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.ThursdayOut_Disabled", Enabled = false, Criteria = "!InOnThursday")]
        public DateTime ThursdayOut
        {
            get { return fThursdayOut; }
            set { SetPropertyValue("ThursdayOut", ref fThursdayOut, value); }
        }
        bool fInOnFriday;
        [ImmediatePostData]
        public bool InOnFriday
        {
            get { return fInOnFriday; }
            set { SetPropertyValue("InOnFriday", ref fInOnFriday, value); }
        }
        DateTime fFridayIn;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.FridayIn_Disabled", Enabled = false, Criteria = "!InOnFriday")]
        public DateTime FridayIn
        {
            get { return fFridayIn; }
            set { SetPropertyValue("FridayIn", ref fFridayIn, value); }
        }
        DateTime fFridayOut;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.FridayOut_Disabled", Enabled = false, Criteria = "!InOnFriday")]
        public DateTime FridayOut
        {
            get { return fFridayOut; }
            set { SetPropertyValue("FridayOut", ref fFridayOut, value); }
        }
        /// <summary>
        /// Saturday is the last day covered by the prefix handling in OnChanged.
        /// </summary>
        bool fInOnSaturday;
        [ImmediatePostData]
        public bool InOnSaturday
        {
            get { return fInOnSaturday; }
            set { SetPropertyValue("InOnSaturday", ref fInOnSaturday, value); }
        }
        DateTime fSaturdayIn;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.SaturdayIn_Disabled", Enabled = false, Criteria = "!InOnSaturday")]
        public DateTime SaturdayIn
        {
            get { return fSaturdayIn; }
            set { SetPropertyValue("SaturdayIn", ref fSaturdayIn, value); }
        }
        DateTime fSaturdayOut;
        [ModelDefault("DisplayFormat", "t"), ModelDefault("EditMask", "t")]
        [Appearance("ScheduleGroupWeekDefinition.SaturdayOut_Disabled", Enabled = false, Criteria = "!InOnSaturday")]
        public DateTime SaturdayOut
        {
            get { return fSaturdayOut; }
            set { SetPropertyValue("SaturdayOut", ref fSaturdayOut, value); }
        }

        /// <summary>
        /// SetPropertyValue routes every property change through here. The base call runs first so
        /// the framework's own change handling still happens before the day reset.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            // In this class, only the seven flag properties have names starting with "InOn".
            // Changes to times, the group or the week number skip this block.
            if (propertyName.StartsWith("InOn"))
            {
                // Any exception inside this block is swallowed, including a failed cast or a
                // failed SetMemberValue. A problem here leaves the times unchanged instead of
                // stopping the edit.
                try
                {
                    bool boolValue = (bool)newValue;

                    // Strips the prefix to get the day name. For example, "InOnTuesday" becomes
                    // "Tuesday", which later produces the member names "TuesdayIn" and
                    // "TuesdayOut".
                    string dayOfWeek = propertyName.Remove(0, "InOn".Length);

                    // Only unchecking clears anything. Checking a day leaves its times as they
                    // are, which is DateTime.MinValue if the day was cleared before.
                    if (!boolValue)
                    {
                        // Unchecking InOnTuesday sets TuesdayIn and TuesdayOut to
                        // DateTime.MinValue, which the "t" format shows as midnight.
                        this.SetMemberValue(dayOfWeek + "In", DateTime.MinValue);
                        this.SetMemberValue(dayOfWeek + "Out", DateTime.MinValue);
                    }

                }
                catch { }
            }
        }
    }
}
