using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// ZalnoRo Custom Attribute.  For use only in ZalnoRo.ExpressApp.Module assembly.
	/// 
	/// This attribute allows you to specify filtering mechanisms for a specific BusinessObject that is stored one per location.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class LocationContextCriteriaAttribute : Attribute
	{
		private readonly string locationCriteria;

		public string Exclusions { get; set; }

		// This is a positional argument
		public LocationContextCriteriaAttribute(string locationCriteria) : this()
		{
			this.locationCriteria = locationCriteria;
		}

		private LocationContextCriteriaAttribute() { }

		public string LocationCriteria
		{
			get { return locationCriteria; }
		}
	}
}
