// Stand-in for DevExpress XAF (DevExpress.Persistent.AuditTrail), not served by any registry: the
// namespace the project imports; audit records are the AuditDataItemPersistent objects.
namespace DevExpress.Persistent.AuditTrail { }
