/*
 * Stores one length or diameter in both inches and millimeters and keeps the two values in step.
 * Setting either unit recomputes the other through ConversionHelper, passing 3 as its digits
 * argument, and raises a change notification for the other unit. DisplayMode chooses which unit
 * DisplayName shows, and DisplayName also serves as the object's caption and default property.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Helpers;

namespace ZalnoRo.ExpressApp.Module.Entities {

    [ImageName("BO_LengthDiameter")]
    [ModelDefault("Caption", "Length/Diameter")]
    [ObjectCaptionFormat("{0:DisplayName}")]
    [DefaultProperty("DisplayName")]
    [NavigationItem(true)]

    public class LengthDiameter : BaseObject {

        public LengthDiameter(Session session) : base(session) {
        }

        private LengthDiameterDisplayMode fDisplayMode;
        [ToolTip("Determines how to display this length/diameter, in inches or millimeters.", "Display Mode")]
        [ImmediatePostData()]
        public LengthDiameterDisplayMode DisplayMode {
            get { return fDisplayMode; }
            set { SetPropertyValue(nameof(DisplayMode), ref fDisplayMode, value); }
        }

        private double fInches;
        [ToolTip("The length/diameter in inches.", "Inches")]
        [ImmediatePostData()]
        public double Inches {
            get { return fInches; }
            set {
                SetPropertyValue(nameof(Inches), ref fInches, value);
                // The sync is skipped while XPO loads or saves the object, so stored values are
                // taken as they are. The other unit's field is written directly so its setter does
                // not run and recompute this value in turn.
                if (!IsSaving && !IsLoading) {
                    fMillimeters = ConversionHelper.InchesToMillimeters(value, 3);
                    OnChanged(nameof(Millimeters));
                }
            }
        }

        private double? fMillimeters;
        [ToolTip("The length/diameter in millimeters.", "Millimeters")]
        [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "Inches <= 0")]
        [ImmediatePostData()]
        public double? Millimeters {
            get { return fMillimeters; }
            set {
                SetPropertyValue(nameof(Millimeters), ref fMillimeters, value);
                if (!IsSaving && !IsLoading) {
                    // A null millimeter value is converted as 0, so clearing Millimeters sets
                    // Inches from zero.
                    fInches = ConversionHelper.MillimetersToInches(value.GetValueOrDefault(), 3);
                    OnChanged(nameof(Inches));
                }
            }
        }

        /// <summary>
        /// The alias lets database queries filter and sort on this member. The getter builds its
        /// own text: in Inches mode a fraction from FractionHelper, otherwise the millimeter value
        /// followed by mm, for example 6.5 gives 6.5mm and null gives just mm.
        /// </summary>
        [PersistentAlias("IIf(DisplayMode = 'Inches', ToStr(Inches), ToStr(Millimeters))")]
        public string DisplayName {
            get {
                if (fDisplayMode == LengthDiameterDisplayMode.Inches) {
                    return FractionHelper.DecimalToFractionalInches(fInches);
                }
                return $"{fMillimeters}mm";
            }
        }

        /// <summary>
        /// Falls back to the full type name if building DisplayName throws.
        /// </summary>
        public override string ToString() {
            try {
                return DisplayName;
            } catch {
                return GetType().FullName;
            }
        }
    }
}
