/*
 * Commission kinds. Dollar is captioned "Fixed", and None is 0.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	public enum CommissionType
	{
		None,
		[XafDisplayName("Fixed")]
		Dollar,
		Percent,
		Remainder
	}
}
