/*
 * Non-persistent form object holding the cutoff date for erasing change history, with a rule
 * checked in the EraseChangeHistory context that rejects any cutoff later than one year before
 * today.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [NonPersistent, XafDisplayName("Change History Eraser")]
    public class AuditTrailEraser
    {
        [XafDisplayName("Delete records prior to")]
        public DateTime DateTime { get; set; }

        [Browsable(false)]
        [RuleFromBoolProperty(
            "RuleValueComparison_AuditTrailEraser.DateTime",
            "EraseChangeHistory",
            CustomMessageTemplate = "The date must be at least one year earlier than today's date",
            UsedProperties = "DateTime")]
        protected bool IsDateTimeValid
        {
            get
            {
                // The comparison is against midnight, so a time after 00:00 on the boundary day
                // fails.
                return DateTime <= DateTime.Today.AddYears(-1);
            }
        }
    }
}
