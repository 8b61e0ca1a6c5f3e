/*
 * Serves as the abstract base for invoices. New invoices are stamped with the current time,
 * location and a generated number, and keep stored totals that are recomputed from their items and
 * payments. The subtotal, tax, total and balance sit in protected internal fields mapped to their
 * own columns and exposed only through getters, so they change only when an Update method or other
 * module code writes them. UpdateAmountsAndBalance runs the steps in the order the later ones
 * need. UpdateBalance derives the payment status, which in turn stamps the paid time.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;
using ZalnoRo.ExpressApp.Module.Helpers;
using ZalnoRo.ExpressApp.Module.Security;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [ImageName("BO_Invoice")]
    [RuleCombinationOfPropertiesIsUnique(DefaultContexts.Save, "Location;InvoiceNumber", SkipNullOrEmptyValues = true)]
    [LocationContextCriteria("[Location].Oid = CurrentLocationId()", Exclusions = "Customer_Invoices_ListView")]
    [ObjectCaptionFormat("Invoice {0:InvoiceNumber}")]
    [Appearance("InvoiceInOtherLocation", TargetItems = "*", Context = "ListView", Criteria = "LocationId != CurrentLocationId()", FontColor = "InactiveCaption")]
    public abstract class Invoice : BaseObject
    {
        public Invoice(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Every new invoice starts at the current local time, which satisfies the
            // required-field rule on DateTime.
            this.DateTime = DateTime.Now;

            // Location, status and number are filled in only for an authenticated user; otherwise
            // they stay at their defaults.
            if (SecuritySystem.IsAuthenticated)
            {

                // The generation type is read from this location right after, so the current
                // location id must resolve to an existing Location.
                Location = Session.GetObjectByKey<Location>(ZalnoRoSecuritySystem.CurrentLocationId);


                PaymentStatus = PaymentStatus.NotPaid;

                // The incremental number is built from CustomerInvoice numbers whatever the
                // concrete type, and is also passed to the date-based generator.
                string incrementalInvoiceNumber =
                    EntityHelper.GenerateEntityNumberIncremental<CustomerInvoice>(Session);
                switch (Location.InvoiceNumberGenerationType)
                {
                    // None leaves InvoiceNumber empty; the uniqueness rule then skips it and the
                    // appearance rule on the property hides it.
                    case InvoiceNumberGenerationType.None:
                        break;
                    case InvoiceNumberGenerationType.Incremental:
                        InvoiceNumber = incrementalInvoiceNumber;
                        break;
                    case InvoiceNumberGenerationType.DateTime:
                        InvoiceNumber =
                            EntityHelper.GenerateEntityNumberForTodaysDate<CustomerInvoice>(
                                Location.InvoiceNumberDateTimeFormat, incrementalInvoiceNumber);
                        break;
                    default:
                        break;
                }
            }
        }

        string fInvoiceNumber;
        [Size(50)]
        [Indexed]
        [Appearance("InvoiceNumberHidden", Context = "Any", Visibility = ViewItemVisibility.Hide, Criteria = "Location.InvoiceNumberGenerationType = 'None'")]
        public string InvoiceNumber
        {
            get { return fInvoiceNumber; }
            set { SetPropertyValue(nameof(InvoiceNumber), ref fInvoiceNumber, value); }
        }

        DateTime fDateTime;
        [Indexed]
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [ModelDefault("Caption", "Date/Time")]
        [RuleRequiredField(DefaultContexts.Save)]
        public DateTime DateTime
        {
            get { return fDateTime; }
            set { SetPropertyValue(nameof(DateTime), ref fDateTime, value); }
        }

        /// <summary>
        /// Totals are stored in fields mapped to named columns; the public properties are
        /// read-only, and their aliases let criteria and reports refer to them by property name.
        /// </summary>
        [PersistentAttribute("Subtotal")]
        protected internal decimal fSubtotal;
        [PersistentAlias("fSubtotal")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Subtotal
        {
            get { return fSubtotal; }
        }

        [PersistentAttribute("TaxAmount")]
        protected internal decimal fTaxAmount;
        [PersistentAlias("fTaxAmount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TaxAmount
        {
            get { return fTaxAmount; }
        }

        [PersistentAttribute("TotalAmount")]
        protected internal decimal fTotalAmount;
        [PersistentAlias("fTotalAmount")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal TotalAmount
        {
            get { return fTotalAmount; }
        }

        [PersistentAttribute("Balance")]
        protected internal decimal fBalance;
        [PersistentAlias("fBalance")]
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal Balance
        {
            get { return fBalance; }
        }

        PaymentStatus fPaymentStatus;
        public PaymentStatus PaymentStatus
        {
            get { return fPaymentStatus; }
            set
            {
                SetPropertyValue(nameof(PaymentStatus), ref fPaymentStatus, value);
                // Only changes made outside loading and saving stamp the paid time, so loading or
                // saving a fully paid invoice does not rewrite it.
                if (!IsSaving && !IsLoading)
                {
                    // The paid time is set once, the first time the status becomes FullyPaid;
                    // later status changes leave it as is.
                    if (value == PaymentStatus.FullyPaid && PaidDateTime == DateTime.MinValue)
                    {
                        PaidDateTime = DateTime.Now;
                    }
                }
            }
        }

        DateTime fPaidDateTime;
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime PaidDateTime
        {
            get { return fPaidDateTime; }
            set { SetPropertyValue(nameof(PaidDateTime), ref fPaidDateTime, value); }
        }

        [PersistentAlias("Location.Oid")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public Guid? LocationId
        {
            // Evaluates Location.Oid, which is null when no location is set; the class appearance
            // rule compares it with the current location.
            get { return (Guid?)EvaluateAlias(nameof(LocationId)); }
        }

        Location fLocation;
        [RuleRequiredField(DefaultContexts.Save)]
        [Association("LocationInvoice")]
        public Location Location
        {
            get { return fLocation; }
            set { SetPropertyValue(nameof(Location), ref fLocation, value); }
        }

        [PersistentAlias("Iif(Items[].Exists(), Items[].Sum(Subtotal), 0)")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public decimal ItemsSubtotal
        {
            // Computed by evaluating the criterion through the session for this invoice's Oid,
            // rather than by walking the in-memory Items collection as UpdateSubtotal does.
            get { return Convert.ToDecimal(Session.Evaluate<Invoice>(CriteriaOperator.Parse("Iif(Items[].Exists(), Items[].Sum(Subtotal), 0)"), new BinaryOperator("Oid", Oid))); }
        }

        /// <summary>
        /// Aggregated marks items, and payments below, as parts of the invoice that XPO deletes
        /// together with it.
        /// </summary>
        [Aggregated, Association("InvoiceItem")]
        public virtual XPCollection<InvoiceItem> Items
        {
            get { return GetCollection<InvoiceItem>(nameof(Items)); }
        }

        [Aggregated, Association("InvoicePayment")]
        public XPCollection<InvoicePayment> Payments
        {
            get { return GetCollection<InvoicePayment>(nameof(Payments)); }
        }

        public virtual void UpdateSubtotal()
        {
            // Starts from zero and adds each item's Subtotal, so an invoice without items gets 0;
            // the total is not recomputed here.
            fSubtotal = 0.0m;

            foreach (var item in Items)
            {
                fSubtotal += item.Subtotal;
            }

            OnChanged(nameof(Subtotal));
        }

        public virtual void UpdateTaxAmount()
        {
            fTaxAmount = 0.0m;

            // The foreach casts each item to CustomerInvoiceItem, so an item of any other type
            // throws InvalidCastException.
            foreach (CustomerInvoiceItem item in Items)
            {
                fTaxAmount += item.TaxAmount;
            }

            OnChanged(nameof(TaxAmount));
        }

        public virtual void UpdateTotalAmount()
        {
            // Adds the stored fields, so UpdateSubtotal and UpdateTaxAmount must run first for the
            // total to be current.
            fTotalAmount = fSubtotal + fTaxAmount;

            OnChanged(nameof(TotalAmount));
        }

        public virtual void UpdateAmountsAndBalance()
        {
            // Order matters: total needs subtotal and tax, and balance needs the total.
            UpdateSubtotal();
            UpdateTaxAmount();
            UpdateTotalAmount();
            UpdateBalance();
        }

        public virtual void UpdateBalance()
        {
            decimal totalPayments = 0.0m;
            decimal totalCCPayments = 0.0m;

            foreach (InvoicePayment payment in Payments)
            {
                totalPayments += payment.RegisterAmount;
            }

            // Balance is the stored total minus the registered payment amounts; a total of 100
            // with payments of 40 gives 60.
            fBalance = this.fTotalAmount - (totalPayments + totalCCPayments);

            this.OnChanged(nameof(Balance));

            // With a total of 100, a balance of 0 gives FullyPaid, 100 or more gives NotPaid, and
            // 60 gives PartiallyPaid; an overpayment down to -20 is also below the total and gives
            // PartiallyPaid, while a zero total with no payments gives FullyPaid.
            if (fBalance == decimal.Zero)
            {
                this.PaymentStatus = PaymentStatus.FullyPaid;
            }
            else if (fBalance >= this.TotalAmount)
            {
                this.PaymentStatus = PaymentStatus.NotPaid;
            }
            else if (fBalance < this.TotalAmount)
            {
                this.PaymentStatus = PaymentStatus.PartiallyPaid;
            }
        }
    }
}
