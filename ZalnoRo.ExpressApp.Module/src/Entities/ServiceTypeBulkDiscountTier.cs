/*
 * Defines one quantity tier of a bulk discount code. A tier covers a range from StartQuantity to
 * EndQuantity, or open-ended with "and up". It gives either a percentage or a fixed amount off,
 * and can leave the first item at full price. The percentage is stored as a fraction but edited as
 * 0–100. The Appearance rules show only the editor that matches DiscountType, and
 * ImmediatePostData makes that switch happen as soon as the type changes. Name is the ToString
 * summary, so lists and lookups show the tier's description.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using ZalnoRo.ExpressApp.Module.BusinessObjects.Tiers;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ImageName("BO_Tier")]
    [XafDisplayName("Service Type Discount Tier")]
    [DefaultProperty("Name")]
    public class ServiceTypeBulkDiscountTier : BaseObject
    {
        public ServiceTypeBulkDiscountTier(Session session) : base(session) { }

        /// <summary>
        /// This property is read-only and not persisted. It is rebuilt from the current field
        /// values each time it is read.
        /// </summary>
        public string Name
        {
            get { return ToString(); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        /// <summary>
        /// This is the owning side of the aggregated Tiers collection on
        /// ServiceTypeBulkDiscountCode.
        /// </summary>
        [Association("ServiceTypeBulkDiscountTier")]
        public ServiceTypeBulkDiscountCode ServiceTypeBulkDiscountCode
        {
            get { return fServiceTypeBulkDiscountCode; }
            set { SetPropertyValue("ServiceTypeBulkDiscountCode", ref fServiceTypeBulkDiscountCode, value); }
        }
        ServiceTypeBulkDiscountCode fServiceTypeBulkDiscountCode;

        /// <summary>
        /// In this class, its only visible effect is the " after first full price" suffix in
        /// ToString.
        /// </summary>
        public bool FirstIsFullPrice
        {
            get { return fFirstIsFullPrice; }
            set { SetPropertyValue("FirstIsFullPrice", ref fFirstIsFullPrice, value); }
        }
        bool fFirstIsFullPrice;

        /// <summary>
        /// The Appearance criteria compare this value with the names 'Percent' and 'Dollar'.
        /// Renaming those enum members would stop the amount and percent editors from hiding.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Discount Type")]
        public DiscountType DiscountType
        {
            get { return fDiscountType; }
            set { SetPropertyValue("DiscountType", ref fDiscountType, value); }
        }
        DiscountType fDiscountType;

        /// <summary>
        /// This property is not stored itself. It is a percent-scale view of fDiscountPercentCore,
        /// and the 0–100 range rule is checked against this scaled value.
        /// </summary>
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", @"##0.##\%")]
        [ModelDefault("Caption", "Discount Percentage")]
        [ImmediatePostData]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        [Appearance("ServiceTypeBulkDiscountTierDiscountPercentHidden", Criteria = "DiscountType != 'Percent'", Visibility = ViewItemVisibility.Hide)]
        public decimal DiscountPercent
        {
            // A stored 0.15 is read back as 15.
            get { return fDiscountPercentCore * 100; }
            set
            {
                // Entering 12.5 stores 0.125.
                fDiscountPercentCore = value / 100;
                // SetPropertyValue is not used here, so the change notification is raised by hand
                // to keep the view and dirty tracking in step.
                OnChanged("DiscountPercent");
            }
        }

        /// <summary>
        /// The database column is named "DiscountPercent" but holds the fraction, while the
        /// property of the same name exposes the percentage.
        /// </summary>
        [Persistent("DiscountPercent")]
        decimal fDiscountPercentCore;

        [ModelDefault("DisplayFormat", "{0:c}")]
        [Appearance("ServiceTypeBulkDiscountTierDiscountAmountHidden", Criteria = "DiscountType != 'Dollar'", Visibility = ViewItemVisibility.Hide)]
        [ModelDefault("Caption", "Discount Amount")]
        public decimal DiscountAmount
        {
            get { return fDiscountAmount; }
            set { SetPropertyValue("DiscountAmount", ref fDiscountAmount, value); }
        }
        decimal fDiscountAmount;

        /// <summary>
        /// GreaterThan 1 means a tier can only be saved with a start quantity of at least 2.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 1)]
        public int StartQuantity
        {
            get { return fStartQuantity; }
            set { SetPropertyValue("StartQuantity", ref fStartQuantity, value); }
        }
        int fStartQuantity;

        /// <summary>
        /// EndQuantity is required and must be positive only while "and up" is unchecked. Once
        /// EndQuantityInfinite is set, its value is ignored by these rules and its editor is
        /// disabled.
        /// </summary>
        [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "!EndQuantityInfinite")]
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0, TargetCriteria = "!EndQuantityInfinite")]
        [Appearance("ServiceTypeBulkDiscountTierDiscountEndQuantityDisabledWhenEndQuantityInfiniteChecked", Criteria = "EndQuantityInfinite", Context = "Any", Enabled = false)]
        public int? EndQuantity
        {
            get { return fEndQuantity; }
            set { SetPropertyValue("EndQuantity", ref fEndQuantity, value); }
        }
        int? fEndQuantity;

        [ImmediatePostData]
        [ModelDefault("Caption", "\"And up\"")]
        public bool EndQuantityInfinite
        {
            get { return fEndQuantityInfinite; }
            set { SetPropertyValue("EndQuantityInfinite", ref fEndQuantityInfinite, value); }
        }
        bool fEndQuantityInfinite;

        /// <summary>
        /// Summary such as "$10.00 off 3-5 after first full price" or "$10.00 off 6 or more". It
        /// shows DiscountPercent for a percentage tier and DiscountAmount as currency otherwise.
        /// </summary>
        public override string ToString()
        {
            // Any exception while building the text falls back to the class's full type name, so a
            // display never fails.
            try
            {
                // For example, Percent with a stored 0.15 and StartQuantity 3 begins "15.00% off
                // 3". The number formats depend on the current culture.
                string returnValue = DiscountType == DiscountType.Percent
                    ? string.Format("{0:N}% off {1}", DiscountPercent, StartQuantity)
                    : string.Format("{0:c} off {1}", DiscountAmount, StartQuantity);

                if (EndQuantityInfinite)
                {
                    returnValue += " or more";
                }
                else
                {
                    // With EndQuantity 5, this gives "15.00% off 3-5". A null EndQuantity on a
                    // bounded tier leaves a trailing "3-".
                    returnValue += string.Format("-{0}", EndQuantity);
                }

                if (FirstIsFullPrice)
                {
                    returnValue += " after first full price";
                }

                return returnValue;
            }
            catch
            {
                return GetType().FullName;
            }
        }
    }
}
