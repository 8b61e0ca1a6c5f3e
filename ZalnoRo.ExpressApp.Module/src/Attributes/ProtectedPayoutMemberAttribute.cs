using DevExpress.ExpressApp;
using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// ZalnoRo Custom Attribute.  For use only in ZalnoRo.ExpressApp.Module assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
	public sealed class ProtectedPayoutMemberAttribute : Attribute
	{
		public ProtectedPayoutMemberAttribute() { }
	}
}
