/*
 * Stages of a special-order item, from not ordered to picked up, each shown with its own ImageName
 * icon.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum SpecialOrderItemStatus {
    [ImageName("State_SpecialOrderItemStatus_NotOrdered")]
    NotOrdered,
    [ImageName("State_SpecialOrderItemStatus_Ordered")]
    Ordered,
    /// <summary>
    /// Only Backordered overrides its caption, adding the hyphen that users see in "Back-ordered".
    /// </summary>
    [XafDisplayName("Back-ordered")]
    [ImageName("State_SpecialOrderItemStatus_BackOrdered")]
    Backordered,
    [ImageName("State_SpecialOrderItemStatus_Shipped")]
    Shipped,
    [ImageName("State_SpecialOrderItemStatus_Received")]
    Received,
    [ImageName("State_SpecialOrderItemStatus_WaitingForPickUp")]
    WaitingForPickUp,
    [ImageName("State_SpecialOrderItemStatus_PickedUp")]
    PickedUp
}
