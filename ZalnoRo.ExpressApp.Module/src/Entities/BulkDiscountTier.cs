/*
 * Holds one quantity band of a bulk discount code: a percentage off for quantities from
 * StartQuantity to EndQuantity, or with no upper bound when EndQuantityInfinite is set. The
 * percentage is exposed through a non-persistent wrapper that scales a stored fraction. The
 * readable Name is built from ToString rather than stored. Validation rules apply on save, and the
 * end-quantity rules are switched off for open-ended tiers.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ImageName("BO_Tier")]
    [DefaultProperty(nameof(Name))]
    public class BulkDiscountTier : BaseObject
    {
        public BulkDiscountTier(Session session) : base(session) { }
        /// <summary>
        /// Adds no defaults of its own, so a new tier starts at 0%, with StartQuantity 0,
        /// EndQuantity null, and not open-ended.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }


        #region fBulkDiscountCode
        private BulkDiscountCode fBulkDiscountCode;
        [Association("BulkDiscountTier")]
        public BulkDiscountCode BulkDiscountCode
        {
            get { return fBulkDiscountCode; }
            set { SetPropertyValue(nameof(BulkDiscountCode), ref fBulkDiscountCode, value); }
        }
        #endregion

        // The UI shows the percentage as a value between 0 and 100.
        // It is stored in the DiscountPercent column as a fraction between 0 and 1.

        #region DiscountPercent
        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%")]
        [ModelDefault("EditMask", @"##0.##\%")]
        [ModelDefault("Caption", "Discount Percentage")]
        [ImmediatePostData()]
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal DiscountPercent
        {
            get { return fDiscountPercentCore * 100; }
            set
            {
                // Setting 15 stores 0.15. OnChanged is raised by hand because this setter bypasses
                // SetPropertyValue, so XPO and the UI are still told of the change.
                fDiscountPercentCore = value / 100;
                OnChanged(nameof(DiscountPercent));
            }
        }

        /// <summary>
        /// Persistent maps this private field to the column named DiscountPercent, so the database
        /// holds the fraction under the visible property's name.
        /// </summary>
        [Persistent(nameof(DiscountPercent))]
        private decimal fDiscountPercentCore = 0;
        #endregion

        #region StartQuantity
        private int fStartQuantity;
        /// <summary>
        /// GreaterThan 1 means the smallest accepted start quantity is 2.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 1)]
        public int StartQuantity
        {
            get { return fStartQuantity; }
            set { SetPropertyValue(nameof(StartQuantity), ref fStartQuantity, value); }
        }
        #endregion

        #region EndQuantity, EndQuantityInfinite
        private int? fEndQuantity;
        /// <summary>
        /// Both end-quantity rules apply only while EndQuantityInfinite is false, and the editor is
        /// disabled while it is true, so an open-ended tier keeps whatever EndQuantity it had.
        /// </summary>
        [RuleValueComparison(DefaultContexts.Save, ValueComparisonType.GreaterThan, 0, TargetCriteria = "!" + nameof(EndQuantityInfinite))]
        [RuleRequiredField(DefaultContexts.Save, TargetCriteria = "!" + nameof(EndQuantityInfinite))]
        [Appearance(nameof(BulkDiscountTier) + "." + nameof(EndQuantity) + "_DisabledWhenEndQuantityInfiniteChecked",
            Enabled = false,
            Criteria = nameof(EndQuantityInfinite),
            Context = "Any")]
        public int? EndQuantity
        {
            get { return fEndQuantity; }
            set { SetPropertyValue(nameof(EndQuantity), ref fEndQuantity, value); }
        }

        private bool fEndQuantityInfinite;
        /// <summary>
        /// ImmediatePostData posts the checkbox at once, so the disabled appearance of EndQuantity
        /// and the generated Name update without leaving the field.
        /// </summary>
        [ModelDefault("Caption", @"""And up""")]
        [ImmediatePostData()]
        public bool EndQuantityInfinite
        {
            get { return fEndQuantityInfinite; }
            set { SetPropertyValue(nameof(EndQuantityInfinite), ref fEndQuantityInfinite, value); }
        }
        #endregion

        #region Name, ToString()
        // We don't want a real column because this name is generated.
        public string Name { get { return this.ToString(); } }
        /// <summary>
        /// Builds text such as "15.00% off 5-9" or "15.00% off 5 or more", with N formatting
        /// following the current culture. A null EndQuantity on a closed tier gives "15.00% off
        /// 5-". Any exception falls back to the type's full name.
        /// </summary>
        public override string ToString()
        {
            try
            {
                string s = string.Format("{0:N}% off {1}",
                    DiscountPercent,
                    StartQuantity
                    );
                if (EndQuantityInfinite)
                {
                    s += " or more";
                }
                else
                {
                    s = s + "-" + EndQuantity.ToString();
                }
                return s;
            }
            catch
            {
                return this.GetType().FullName;
            }
        }
        #endregion
    }
}
