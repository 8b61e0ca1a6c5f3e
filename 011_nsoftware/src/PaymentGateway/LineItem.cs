namespace PaymentGateway
{
	using System;

	internal class LineItem : System.ICloneable
	{
		/// <summary>
		/// Shallow copy: priority and enabled are copied by value, but each buffer field in the
		/// copy refers to the same object as in the source.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		private TextBuffer name = new TextBuffer();
		private TextBuffer title = new TextBuffer();
		private TextBuffer owner = new TextBuffer();
		private TextBuffer location = new TextBuffer();
		private TextBuffer tag = new TextBuffer();
		private TextBuffer label = new TextBuffer();
		private TextBuffer comment = new TextBuffer();
		private TextBuffer category = new TextBuffer();
		private TextBuffer version = new TextBuffer();
		private TextBuffer mode = new TextBuffer();
		private TextBuffer note = new TextBuffer();
		private int priority;
		private bool enabled;

		/// <summary>
		/// Calls Reset so a new entry starts from the same defaults as a reset one.
		/// </summary>
		public LineItem()
		{
			Reset();
		}

		public string GetName()
		{
			return name.S();
		}

		public string GetTitle()
		{
			return title.S();
		}

		public string GetOwner()
		{
			return owner.S();
		}

		public string GetLocation()
		{
			return location.S();
		}

		public string GetTag()
		{
			return tag.S();
		}

		public int GetPriority()
		{
			return priority;
		}

		public string GetLabel()
		{
			return label.S();
		}

		public bool IsEnabled()
		{
			return enabled;
		}

		public string GetComment()
		{
			return comment.S();
		}

		public string GetCategory()
		{
			return category.S();
		}

		public string GetVersion()
		{
			return version.S();
		}

		public string GetMode()
		{
			return mode.S();
		}

		public string GetNote()
		{
			return note.S();
		}

		public int SetName(string b)
		{
			return name.g(b);
		}

		public int SetTitle(string b)
		{
			return title.g(b);
		}

		public int SetOwner(string b)
		{
			return owner.g(b);
		}

		public int SetLocation(string b)
		{
			return location.g(b);
		}

		public int SetTag(string b)
		{
			return tag.g(b);
		}

		/// <summary>
		/// Accepts any int without a range check and always returns 0.
		/// </summary>
		public int SetPriority(int b)
		{
			priority = b;
			return 0;
		}

		public int SetLabel(string b)
		{
			return label.g(b);
		}

		public int SetEnabled(bool b)
		{
			enabled = b;
			return 0;
		}

		public int SetComment(string b)
		{
			return comment.g(b);
		}

		public int SetCategory(string b)
		{
			return category.g(b);
		}

		public int SetVersion(string b)
		{
			return version.g(b);
		}

		public int SetMode(string b)
		{
			return mode.g(b);
		}

		public int SetNote(string b)
		{
			return note.g(b);
		}

		/// <summary>
		/// Clears every field to empty text, priority 0 and disabled; the setters' results are
		/// ignored, so this always returns 0.
		/// </summary>
		public int Reset()
		{
			SetName("");
			SetTitle("");
			SetOwner("");
			SetLocation("");
			SetTag("");
			SetPriority(0);
			SetLabel("");
			SetEnabled(false);
			SetComment("");
			SetCategory("");
			SetVersion("");
			SetMode("");
			SetNote("");
			return 0;
		}
	}
}
