using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// ZalnoRo Custom Attribute.  For use only in ZalnoRo.ExpressApp.Module assembly.
	/// 
	/// When applied at the class level, this attribute specifies whether the class is visible in templates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class VisibleInTemplatesAttribute : Attribute
	{
		private readonly bool isVisibleInTemplates;

		public VisibleInTemplatesAttribute()
		{
			isVisibleInTemplates = true;
		}

		public VisibleInTemplatesAttribute(bool isVisibleInTemplates)
		{
			this.isVisibleInTemplates = isVisibleInTemplates;
		}

		public bool IsVisibleInTemplates { get => isVisibleInTemplates; }
	}
}
