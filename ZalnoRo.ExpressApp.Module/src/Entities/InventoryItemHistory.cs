/*
 * Abstract base for records of an inventory quantity change. Each record keeps the old value, the
 * new value and the adjustment, stamped with the local time at creation. A record can also link to
 * a service, a customer invoice and a change type. Subclasses add the specific owner.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using System;
    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Model;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;

    [ImageName("BO_Audit_ChangeHistory")]
    public abstract class InventoryItemHistory : BaseObject {
        public InventoryItemHistory(Session session) : base(session) { }
        public override void AfterConstruction() {
            base.AfterConstruction();
            DateTime = DateTime.Now;
        }


        InventoryItem fInventoryItem;
        /// <summary>
        /// The named association makes these records the history collection of the InventoryItem.
        /// </summary>
        [Association("InventoryItemHistory")]
        public InventoryItem InventoryItem {
            get { return fInventoryItem; }
            set {
                SetPropertyValue<InventoryItem>("InventoryItem", ref fInventoryItem, value);
            }
        }
                
        DateTime fDateTime;
        [ModelDefault("Caption", "Date/Time"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g"), ModelDefault("ShowClock", "True")]
        [Indexed()]
        public DateTime DateTime {
            get { return fDateTime; }
            set {
                SetPropertyValue<DateTime>("DateTime", ref fDateTime, value);
            }
        }

        /// <summary>
        /// Quantities are doubles but shown and edited with no decimal places.
        /// </summary>
        double fOldValue;
        [ModelDefault("DisplayFormat", "n0"), ModelDefault("EditMask", "n0")]
        public double OldValue {
            get { return fOldValue; }
            set {
                SetPropertyValue<double>("OldValue", ref fOldValue, value);
            }
        }

        double fNewValue;
        [ModelDefault("DisplayFormat", "n0"), ModelDefault("EditMask", "n0")]
        public double NewValue {
            get { return fNewValue; }
            set {
                SetPropertyValue<double>("NewValue", ref fNewValue, value);
            }
        }

        double fAdjustment;
        [ModelDefault("DisplayFormat", "n0"), ModelDefault("EditMask", "n0")]
        public double Adjustment {
            get { return fAdjustment; }
            set {
                SetPropertyValue<double>("Adjustment", ref fAdjustment, value);
            }
        }

        /// <summary>
        /// Absolute size of the change, so -3 and 3 both give 3; hidden from views but available to
        /// criteria and reports.
        /// </summary>
        [PersistentAlias("Abs(Adjustment)")]
        [ModelDefault("DisplayFormat", "n0"), ModelDefault("EditMask", "n0")]
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public double AdustmentAbs {
            // Evaluated through the alias and cast straight to double.
            get { return (double)EvaluateAlias("AdustmentAbs"); }
        }

        Service fService;
        public Service Service {
            get { return fService; }
            set {
                SetPropertyValue<Service>("Service", ref fService, value);
            }
        }

        CustomerInvoice fCustomerInvoice;
        public CustomerInvoice CustomerInvoice {
            get { return fCustomerInvoice; }
            set {
                SetPropertyValue<CustomerInvoice>("CustomerInvoice", ref fCustomerInvoice, value);
            }
        }

        InventoryItemHistoryChangeType fChangeType;
        public InventoryItemHistoryChangeType ChangeType {
            get { return fChangeType; }
            set {
                SetPropertyValue<InventoryItemHistoryChangeType>("ChangeType", ref fChangeType, value);
            }
        }
    }
}
