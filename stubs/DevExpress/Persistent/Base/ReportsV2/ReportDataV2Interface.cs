// Stand-in for DevExpress XAF (DevExpress.Persistent.Base.ReportsV2), not served by any registry:
// the stored-report interface that ReportDataV2 implements.
using System;

namespace DevExpress.Persistent.Base.ReportsV2
{
	public interface IReportDataV2
	{
		string DisplayName { get; }
		Type DataType { get; }
		Type ParametersObjectType { get; }
		bool IsInplaceReport { get; }
		bool IsPredefined { get; }
		Type PredefinedReportType { get; }
		byte[] Content { get; }
	}
}
