// Stand-in for DevExpress audit trail settings (DevExpress.Persistent.AuditTrail and
// DevExpress.Persistent.BaseImpl.AuditTrail), not served by any registry: the service the
// program sets its auditing mode on. It keeps the mode; no audit records are written.
namespace DevExpress.Persistent.AuditTrail
{
	public enum ObjectAuditingMode { Full, Lightweight, CreationOnly }
}

namespace DevExpress.Persistent.BaseImpl.AuditTrail
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.Persistent.BaseImpl.AuditTrail.Services
{
	public abstract class AuditTrailServiceBase
	{
		public DevExpress.Persistent.AuditTrail.ObjectAuditingMode ObjectAuditingMode { get; set; }
	}

	public sealed class AuditTrailService : AuditTrailServiceBase
	{
		public static AuditTrailServiceBase Instance { get; } = new AuditTrailService();
	}
}
