/*
 * Persists a calendar label through XPO: the plain properties go through SetPropertyValue so the
 * session sees each change, while the colour keeps only an int column that the Color property
 * converts on every access.
 */
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// A label or status that appointments on the calendar can show, in its order and colour.
    /// </summary>
    [ImageName("BO_Appointment")]
    public class AppointmentLabel : BaseObject
    {
        public AppointmentLabel(Session session) : base(session) { }

        AppointmentLabelType fAppointmentLabelType;
        public AppointmentLabelType AppointmentLabelType
        {
            get => fAppointmentLabelType;
            set => SetPropertyValue(nameof(AppointmentLabelType), ref fAppointmentLabelType, value);
        }

        string fName;
        [RuleRequiredField(DefaultContexts.Save)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        int fIndex;
        public int Index
        {
            get => fIndex;
            set => SetPropertyValue(nameof(Index), ref fIndex, value);
        }

        bool fIsBuiltInAppointmentLabel;
        public bool IsBuiltInAppointmentLabel
        {
            get => fIsBuiltInAppointmentLabel;
            set => SetPropertyValue(nameof(IsBuiltInAppointmentLabel), ref fIsBuiltInAppointmentLabel, value);
        }

        // The colour is stored as its ARGB integer.
        [Persistent("Argb")]
        private int fArgb;
        /// <summary>
        /// PersistentAlias lets queries and sorting on Argb use the stored column; the setter
        /// raises OnChanged itself because it writes the field directly, and without that the
        /// session would not learn of the change.
        /// </summary>
        [PersistentAlias(nameof(fArgb))]
        public System.Drawing.Color Argb
        {
            // An unset field of 0 reads back as fully transparent black, while opaque black is
            // stored as -16777216.
            get => System.Drawing.Color.FromArgb(fArgb);
            set
            {
                fArgb = value.ToArgb();
                OnChanged(nameof(Argb));
            }
        }
    }
}
