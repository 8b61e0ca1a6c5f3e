/*
 * Holds the settings for applying one customer discount to a batch of invoices: whether existing
 * discounts are overwritten, a percentage, and a payout adjustment type. The percentage is stored
 * as a fraction in a private field and exposed as a whole-number percent through a wrapper
 * property.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using ZalnoRo.ExpressApp.Module.Entities;
using DevExpress.Xpo.Metadata;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

namespace ZalnoRo.ExpressApp.Module.HelperEntities {
    [NonPersistent]
    public class CustomerInvoiceDiscountBatch {

        public Boolean OverwriteExistingDiscounts {
            get;
            set;
        }

        /// <summary>
        /// Holds the fraction, for example 0.15 for a 15% discount.
        /// </summary>
        [Persistent("CustomerDiscountPercent")]
        private Decimal fCustomerDiscountPercentCore;

        [NonPersistent]
        [ModelDefault("DisplayFormat", "{0:N}%"), ModelDefault("EditMask", @"##0.##\%"), ModelDefault("Caption", "Discount Percentage")]
        [ImmediatePostData,
        RuleRange(DefaultContexts.Save, 0, 100)]
        public Decimal CustomerDiscountPercent {
            // Setting 15 stores 0.15 and reading gives back 15; the save rule checks this percent
            // value against 0 to 100.
            get {
                return fCustomerDiscountPercentCore * 100;
            }
            set {
                fCustomerDiscountPercentCore = value / 100;
            }
        }

        /// <summary>
        /// Like the percentage, this posts each change to the view right away.
        /// </summary>
        [ImmediatePostData]
        [ModelDefault("Caption", "Payout Adjustment")]
        public DiscountPayoutAdjustmentType CustomerDiscountPayoutAdjustmentType {
            get;
            set;
        }
    }
}
