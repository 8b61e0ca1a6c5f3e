namespace PaymentGateway{
	using System;
	
	
	internal class GiftResponseData: ICloneable{
		/// <summary>
		/// MemberwiseClone makes a shallow copy: each field is copied as it stands, and neither the
		/// constructor nor ResetAll runs for the copy.
		/// </summary>
		public object Clone() { return MemberwiseClone(); } 
		
		// Constructor
		public GiftResponseData() { ResetAll(); }
		
		private TextBuffer name = new TextBuffer();
		private TextBuffer title = new TextBuffer();
		private TextBuffer label = new TextBuffer();
		private TextBuffer code = new TextBuffer();
		private TextBuffer token = new TextBuffer();
		private TextBuffer key = new TextBuffer();
		private TextBuffer keyLookup = new TextBuffer();
		private TextBuffer path = new TextBuffer();
		private TextBuffer url = new TextBuffer();
		private TextBuffer host = new TextBuffer();
		private TextBuffer user = new TextBuffer();
		private TextBuffer tag = new TextBuffer();
		private TextBuffer role = new TextBuffer();
		private TextBuffer email = new TextBuffer();
		
		public string Name() { return name.S(); }
		
		public string Title() { return title.S(); }
		
		public string Label() { return label.S(); }
		
		public string Code() { return code.S(); }
		
		public string Token() { return token.S(); }
		
		public string Key() { return key.S(); }
		
		public string Path() { return this.path.S(); }
		
		public string Url() { return url.S(); }
		
		public string Host() { return host.S(); }
		
		public string User() { return user.S(); }
		
		public string Tag() { return tag.S(); }
		
		public string Role() { return role.S(); }
		
		public string Email() { return this.email.S(); }
		
		public int NameIndexOf(string d) { return name.g(d); }
		
		public int TitleIndexOf(string d) { return title.g(d); }
		
		public int LabelIndexOf(string d) { return label.g(d); }
		
		public int CodeIndexOf(string d) { return code.g(d); }
		
		public int KeyIndexOf(string d) { return this.keyLookup.g(d); }
		
		public int PathIndexOf(string d) { return this.path.g(d); }
		
		public int UrlIndexOf(string d) { return url.g(d); }
		
		public int HostIndexOf(string d) { return host.g(d); }
		
		public int UserIndexOf(string d) { return user.g(d); }
		
		public int TagIndexOf(string d) { return tag.g(d); }
		
		public int RoleIndexOf(string d) { return role.g(d); }
		
		public int EmailIndexOf(string d) { return this.email.g(d); }
		
		/// <summary>
		/// Clears all fourteen buffers, including keyLookup, which has no getter of its own. Always
		/// returns 0.
		/// </summary>
		public int ResetAll() {
			name.q();
			title.q();
			label.q();
			code.q();
			token.q();
			key.q();
			this.keyLookup.q();
			this.path.q();
			url.q();
			host.q();
			user.q();
			tag.q();
			role.q();
			this.email.q();
			return 0;
		}
		
		
	} //class GiftResponseData
	
} //namespace PaymentGateway
