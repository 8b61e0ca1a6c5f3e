using DevExpress.ExpressApp;
using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// ZalnoRo Custom Attribute.  For use only in ZalnoRo.ExpressApp.Module assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    sealed class DateRangeCriteriaAttribute : Attribute
    {
		private readonly string dateRangeCriteria;

		public string Exclusions { get; set; }

		// This is a positional argument
		public DateRangeCriteriaAttribute(string dateRangeCriteria) : this()
		{
			this.dateRangeCriteria = dateRangeCriteria;
		}

		private DateRangeCriteriaAttribute() { }

		public string DateRangeCriteria
		{
			get { return dateRangeCriteria; }
		}
	}
}
