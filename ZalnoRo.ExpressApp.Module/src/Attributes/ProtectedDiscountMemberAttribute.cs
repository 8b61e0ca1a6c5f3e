using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// ZalnoRo Custom Attribute.  For use only in ZalnoRo.ExpressApp.Module assembly.
	/// </summary>
	public sealed class ProtectedDiscountMemberAttribute : Attribute
	{
		public ProtectedDiscountMemberAttribute() { }
	}
}
