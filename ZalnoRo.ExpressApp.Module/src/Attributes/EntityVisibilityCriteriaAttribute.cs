using DevExpress.ExpressApp;
using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// ZalnoRo Custom Attribute.  For use only in ZalnoRo.ExpressApp.Module assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class EntityVisibilityCriteriaAttribute : Attribute
	{
		private readonly string visibilityCriteria;

		public string Exclusions { get; set; }

		// This is a positional argument
		public EntityVisibilityCriteriaAttribute(string visibilityCriteria) : this()
		{
			this.visibilityCriteria = visibilityCriteria;
		}

		private EntityVisibilityCriteriaAttribute() { }

		public string VisibilityCriteria
		{
			get { return visibilityCriteria; }
		}
	}
}
