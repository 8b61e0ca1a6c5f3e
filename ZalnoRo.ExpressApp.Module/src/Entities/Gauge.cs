/*
 * Stores a size as an optional gauge label plus equivalent measurements in millimetres and inches.
 * Editing either measurement recomputes the other through ConversionHelper, passing 3 to the
 * helper. The display name prefers the label with "g" appended, and otherwise shows the inches as
 * a fraction.
 */
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Helpers;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [NavigationItem]
    [ImageName("BO_Gauge")]
    [DefaultProperty(nameof(DisplayName))]
    [ObjectCaptionFormat("{0:DisplayName}")]
    public class Gauge : BaseObject
    {
        private string fAmericanWireGauge;
        private double fMillimeters;
        private double fInches;

        public Gauge(Session session) : base(session)
        {
        }

        /// <summary>
        /// Duplicate values are rejected on save.
        /// </summary>
        [Size(10)]
        [ToolTip("The AWG value for this gauge.",
            "American Wire Gauge")]
        [RuleUniqueValue(DefaultContexts.Save)]
        public string AmericanWireGauge
        {
            get => fAmericanWireGauge;
            set => SetPropertyValue(nameof(AmericanWireGauge), ref fAmericanWireGauge, value);
        }

        [ImmediatePostData]
        [ToolTip("The size of this gauge in millimeters.",
            "Millimeters")]
        public double Millimeters
        {
            get => fMillimeters;
            set
            {
                SetPropertyValue(nameof(Millimeters), ref fMillimeters, value);
                // The other unit is recomputed only for user edits, not while loading or saving,
                // so stored values are kept as they are.
                if (!IsSaving && !IsLoading)
                {
                    // The field is written directly, not through the Inches setter, so the two
                    // setters never call each other in a loop.
                    fInches = ConversionHelper.MillimetersToInches(value, 3);
                    OnChanged(nameof(Inches));
                }
            }
        }

        [ImmediatePostData]
        [ToolTip("The size of this gauge in inches.",
            "Inches")]
        public double Inches
        {
            get => fInches;
            set { 
                SetPropertyValue(nameof(Inches), ref fInches, value);
                if (!IsSaving && !IsLoading)
                {
                    fMillimeters = ConversionHelper.InchesToMillimeters(value, 3);
                    OnChanged(nameof(Millimeters));
                }
            }
        }

        [PersistentAlias("Iif(IsNullOrEmpty(AmericanWireGauge), ToStr(Inches), AmericanWireGauge)")]
        public string DisplayName
        {
            get
            {
                // Example: AmericanWireGauge "14" gives "14g". With no label and Inches 0 the
                // result is empty. The alias used by queries shows ToStr(Inches) instead of the
                // fraction, with no "g".
                string result = string.Empty;
                if (!string.IsNullOrEmpty(fAmericanWireGauge))
                {
                    result = fAmericanWireGauge + "g";
                }
                else
                {
                    if (fInches > 0)
                    {
                        result = FractionHelper.DecimalToFractionalInches(fInches);
                    }
                }
                return result;
            }
        }

        public override string ToString()
        {
            // If building the display name throws, the type's full name is returned instead.
            try
            {
                return DisplayName;
            }
            catch
            {
                return GetType().FullName;
            }
        }
    }
}
