/*
 * Direction of money relative to the register, each with a caption and an icon; the values are
 * pinned explicitly as Outbound 0, Inbound 1 and NoSale 2, so the stored numbers do not depend on
 * member order.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum PaymentDirectionType {
        [XafDisplayName("From register")]
        [ImageName("State_PaymentDirectionType_Outbound")]
        Outbound = 0,
        [XafDisplayName("To register")]
        [ImageName("State_PaymentDirectionType_Inbound")]
        Inbound = 1,
        [XafDisplayName("No sale")]
        [ImageName("State_PaymentDirectionType_NoSale")]
        NoSale = 2
    }
}
