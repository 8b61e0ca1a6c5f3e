using DevExpress.ExpressApp;
using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// ZalnoRo Custom Attribute.  For use only in ZalnoRo.ExpressApp.Module assembly.
	/// 
	/// This attribute allows you to specify information that is displayed to the user when they delete records.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public class DeleteObjectConfirmationAttribute : Attribute
	{
		private readonly string confirmationMessage;
		private readonly string confirmationMessageMultiple;
		private readonly string effects;
		private readonly string criteria;
		private readonly string keyword;

		public DeleteObjectConfirmationAttribute(string confirmationMessage = null, string confirmationMessageMultiple = null, string effects = null, string criteria = null, string keyword = null)
        {
			this.confirmationMessage = confirmationMessage;
			this.confirmationMessageMultiple = confirmationMessageMultiple;
			this.effects = effects;
			this.criteria = criteria;
			this.keyword = keyword;
        }

		public string ConfirmationMessage { get => confirmationMessage; }

		public string ConfirmationMessageMultiple { get => confirmationMessageMultiple; }

		public string Effects { get => effects; }

		public string Criteria { get => criteria; }

		public string Keyword { get => keyword; }
	}
}
