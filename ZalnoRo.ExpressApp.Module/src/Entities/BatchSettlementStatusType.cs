/*
 * Batch settlement outcome. None is 0, the default value.
 */
namespace ZalnoRo.ExpressApp.Module.Entities
{
	public enum BatchSettlementStatusType
	{
		None,
		Accepted,
		Rejected,
	}
}
