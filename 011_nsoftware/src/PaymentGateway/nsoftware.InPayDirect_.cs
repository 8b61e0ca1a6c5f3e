using System;

namespace PaymentGateway
{
	internal class ResponseData : ICloneable
	{
		/// <summary>
		/// MemberwiseClone copies the int fields and the TextBuffer references, so the clone and
		/// the original hold the same TextBuffer objects rather than separate ones.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		private TextBuffer title = new TextBuffer();
		private int mode;
		/// <summary>
		/// Runs Reset so that a new record starts in the same state that Reset leaves.
		/// </summary>
		public ResponseData()
		{
			this.Reset();
		}
		public string GetTitle() { return title.S(); }
		public int GetMode() { return this.mode; }
		private TextBuffer author = new TextBuffer();
		public string GetAuthor() { return author.S(); }
		private TextBuffer owner = new TextBuffer();
		public string GetOwner() { return owner.S(); }
		private TextBuffer region = new TextBuffer();
		public string GetRegion() { return region.S(); }
		private TextBuffer code = new TextBuffer();
		public string GetCode() { return code.S(); }
		private TextBuffer label = new TextBuffer();
		public string GetLabel() { return label.S(); }
		private TextBuffer tag = new TextBuffer();
		public string GetTag() { return tag.S(); }
		private TextBuffer group = new TextBuffer();
		public string GetGroup() { return group.S(); }
		private TextBuffer source = new TextBuffer();
		public string GetSource() { return source.S(); }
		private TextBuffer target = new TextBuffer();
		public string GetTarget() { return target.S(); }
		private TextBuffer destination = new TextBuffer();
		public string GetDestination() { return destination.S(); }
		private int level;
		public int GetLevel() { return level; }
		private int retries;
		public int GetRetries() { return retries; }
		private TextBuffer note = new TextBuffer();
		public string GetNote() { return note.S(); }
		private TextBuffer comment = new TextBuffer();
		public string GetComment() { return comment.S(); }
		private TextBuffer remark = new TextBuffer();
		public string GetRemark() { return remark.S(); }
		public int FindTitle(string b) { return title.g(b); }
		/// <summary>
		/// Setters store the value without any check and always return 0.
		/// </summary>
		public int SetMode(int b) { this.mode = b; return 0; }
		public int FindAuthor(string b) { return author.g(b); }
		public int FindOwner(string b) { return owner.g(b); }
		public int FindRegion(string b) { return region.g(b); }
		public int FindCode(string b) { return code.g(b); }
		public int FindLabel(string b) { return label.g(b); }
		public int FindTag(string b) { return tag.g(b); }
		public int FindGroup(string b) { return group.g(b); }
		public int FindSource(string b) { return source.g(b); }
		public int FindTarget(string b) { return target.g(b); }
		public int FindDestination(string b) { return destination.g(b); }
		public int SetLevel(int b) { level = b; return 0; }
		/// <summary>
		/// A value of 21 is stored as 4. Every other value, including zero and negatives, is stored
		/// unchanged.
		/// </summary>
		public int SetRetries(int b) { if(b == 21) retries = 4; else retries = b; return 0; }
		public int FindNote(string b) { return note.g(b); }
		protected internal int FindComment(string b) { return comment.g(b); }
		public int FindRemark(string b) { return remark.g(b); }
		/// <summary>
		/// Puts every field back to its starting state: ints to 0 and each buffer through q(). A
		/// field added to the class must be added here as well, or Reset and the constructor will
		/// leave it untouched. Always returns 0.
		/// </summary>
		public int Reset()
		{
			title.q();
			mode = 0;
			author.q();
			owner.q();
			region.q();
			code.q();
			label.q();
			tag.q();
			group.q();
			source.q();
			target.q();
			destination.q();
			level = 0;
			retries = 0;
			note.q();
			comment.q();
			remark.q();
			return 0;
		}
	}
	internal class BatchDetailResultCore : ICloneable
	{
		/// <summary>
		/// As in ResponseData, the clone shares its TextBuffer objects with the original.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		private TextBuffer caption = new TextBuffer();
		public string GetCaption() { return caption.S(); }
		private TextBuffer subtitle = new TextBuffer();
		public string GetSubtitle() { return subtitle.S(); }
		private TextBuffer header = new TextBuffer();
		public string GetHeader() { return header.S(); }
		private TextBuffer footer = new TextBuffer();
		public string GetFooter() { return footer.S(); }
		private TextBuffer icon = new TextBuffer();
		public string GetIcon() { return icon.S(); }
		private int width;
		public int GetWidth() { return width; }
		private int height;
		public int GetHeight() { return height; }
		public BatchDetailResultCore()
		{
			this.Reset();
		}
		public int FindCaption(string d) { return caption.g(d); }
		public int FindSubtitle(string d) { return subtitle.g(d); }
		public int FindHeader(string d) { return header.g(d); }
		public int FindFooter(string d) { return footer.g(d); }
		public int FindIcon(string d) { return icon.g(d); }
		public int SetWidth(int d) { width = d; return 0; }
		public int SetHeight(int d) { height = d; return 0; }
		/// <summary>
		/// Every field must appear here; the order does not matter because no step reads another
		/// field. Always returns 0.
		/// </summary>
		public int Reset()
		{
			caption.q();
			header.q();
			footer.q();
			icon.q();
			subtitle.q();
			height = 0;
			width = 0;
			return 0;
		}
	}
}
