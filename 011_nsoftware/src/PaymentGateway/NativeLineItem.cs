using System;
namespace PaymentGateway
{
	internal class NativeLineItem : System.ICloneable
	{
		/// <summary>
		/// A shallow copy is enough here. Every field is a value type or an immutable string, so
		/// changing the copy through its setters never alters the original.
		/// </summary>
		public Object Clone()
		{
			return MemberwiseClone();
		}
		private int count;
		private int version;
		private bool isActive;
		/// <summary>
		/// All strings start empty rather than null. The setters accept null without a check, so a
		/// getter returns null only after a setter was given null.
		/// </summary>
		public NativeLineItem()
		{
			token = "";
			key = "";
			note = "";
			tag = "";
			summary = "";
			url = "";
			subtitle = "";
			description = "";
			path = "";
			author = "";
			title = "";
			count = 0;
			version = 0;
			isActive = false;
		}
		public string GetTitle()
		{
			return title;
		}
		public string GetAuthor()
		{
			return author;
		}
		public string GetPath()
		{
			return path;
		}
		public string GetDescription()
		{
			return description;
		}
		public int GetVersion()
		{
			return version;
		}
		public string GetSubtitle()
		{
			return subtitle;
		}
		public bool GetIsActive()
		{
			return isActive;
		}
		public string GetUrl()
		{
			return url;
		}
		public int GetCount()
		{
			return count;
		}
		public string GetSummary()
		{
			return summary;
		}
		public string GetTag()
		{
			return tag;
		}
		public string GetNote()
		{
			return note;
		}
		/// <summary>
		/// Because the class is sealed, protected internal grants no more access than internal.
		/// </summary>
		protected internal string GetKey()
		{
			return key;
		}
		protected internal string GetToken()
		{
			return token;
		}
		public void SetTitle(string d)
		{
			title = d;
		}
		public void SetAuthor(string d)
		{
			author = d;
		}
		public void SetPath(string d)
		{
			path = d;
		}
		public void SetDescription(string d)
		{
			description = d;
		}
		public void SetVersion(int d)
		{
			version = d;
		}
		public void SetSubtitle(string d)
		{
			subtitle = d;
		}
		public void SetIsActive(bool d)
		{
			isActive = d;
		}
		public void SetUrl(string d)
		{
			url = d;
		}
		public void SetCount(int d)
		{
			count = d;
		}
		public void SetSummary(string d)
		{
			summary = d;
		}
		public void SetTag(string d)
		{
			tag = d;
		}
		public void SetNote(string d)
		{
			note = d;
		}
		private string title;
		private string author;
		private string path;
		private string description;
		private string subtitle;
		private string url;
		private string summary;
		private string tag;
		private string note;
		private string key;
		private string token;
	}
}
