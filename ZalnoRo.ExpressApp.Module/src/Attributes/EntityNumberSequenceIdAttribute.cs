using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// This attribute allows us to use the sequence id type to identify
	/// entities that take part in automatic sequence generation.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	sealed class EntityNumberSequenceIdAttribute : Attribute
	{
		private readonly string sequenceId;

		public EntityNumberSequenceIdAttribute(string sequenceId)
		{
			this.sequenceId = sequenceId;
		}

		public string SequenceId { get => sequenceId; }
	}
}
