using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	/// <summary>
	/// Chooses how much cash goes to an employee in a payout; FavorLocation limits cash to the
	/// employee's commission share.
	/// </summary>
	public enum CashPayoutMode
	{
		/// <summary>
		/// Set the cash payout as much cash as possible to the employee as possible.  Even if this pays more cash to the employee than the employee is entitled to.
		/// </summary>
		[XafDisplayName("Payout as much cash as possible to employee")]
		FavorEmployee = 0,
		[XafDisplayName("Payout cash proportional to employee's commission")]
		FavorLocation = 1,
	}
}
