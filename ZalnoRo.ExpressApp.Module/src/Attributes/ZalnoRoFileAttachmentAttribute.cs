using DevExpress.Persistent.Base;
using System;

namespace ZalnoRo.ExpressApp.Module.Attributes
{
	/// <summary>
	/// Provides additional information for a file attachment.
	/// 
	/// This attribute can be applied to BusinessObject Classes and Interfaces.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
	public class ZalnoRoFileAttachmentAttribute : FileAttachmentAttribute
	{
		private readonly Type fileAttachmentType;
		public ZalnoRoFileAttachmentAttribute(string fileDataPropertyName, Type fileAttachmentType) : base(fileDataPropertyName)
		{
			this.fileAttachmentType = fileAttachmentType;
		}

		public Type FileAttachmentType { get => fileAttachmentType; }
	}
}
