using System;
using PaymentGateway;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace nsoftware.InPayDirect{
	///<summary>
	///<p> The X.509 certificate structure.</p>
	///</summary>
	[System.ComponentModel.TypeConverterAttribute("nsoftware.InPayDirect.ObjectInstanceConverter, nsoftware.InPayDirect.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=cdc168f89cffe9cf")]
	[System.ComponentModel.Design.Serialization.DesignerSerializer("nsoftware.InPayDirect.ObjectInstanceSerializer, nsoftware.InPayDirect.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=cdc168f89cffe9cf", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class Certificate : System.ICloneable, System.IDisposable, PaymentGateway.IDescriptiveProps {
		/// <summary>
		/// Every public member forwards to this inner object, so it must be non-null for any
		/// property or method to work. Dispose sets it to null, and later member calls then fail on
		/// the null reference instead of raising InPayDirectException.
		/// </summary>
		private PaymentGateway.CertificateData obj = null;

		public Certificate() {
			obj = new PaymentGateway.CertificateData();
		}

		/// <summary>
		/// Failures from the inner engine come back as InPayDirectException, so callers only need
		/// to catch that one type.
		/// </summary>
		public Certificate(String certificateFile) {
			try {
				obj = new PaymentGateway.CertificateData(certificateFile);
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
			}
		}

		/// <summary>
		/// The caller's array is cloned before it is handed over. Changing that array afterwards
		/// does not alter the loaded certificate. A null array is passed on as null and not
		/// replaced with an empty one.
		/// </summary>
		public Certificate(byte[] certificateData) {
			try {
				obj = new PaymentGateway.CertificateData(certificateData != null ? (byte[])certificateData.Clone() : null);
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
			}
		}

		/// <summary>
		/// The store type enum is passed as its integer value, so the numeric values of
		/// CertStoreTypes must stay in step with what the engine expects.
		/// </summary>
		public Certificate(CertStoreTypes certStoreType, String store, String storePassword, String subject) {
			try {
				obj = new PaymentGateway.CertificateData((int)certStoreType, store, storePassword, subject);
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
			}
		}

		/// <summary>
		/// Only the encoded bytes are cloned here. The store name and password are strings, which
		/// cannot be changed in place.
		/// </summary>
		public Certificate(CertStoreTypes certStoreType, String store, String storePassword, byte[] encoded) {
			try {
				obj = new PaymentGateway.CertificateData((int)certStoreType, store, storePassword, encoded != null ? (byte[])encoded.Clone() : null);
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
			}
		}

		/// <summary>
		/// Here the store is given as an in-memory blob rather than a name. The blob is cloned so
		/// that later changes to the caller's buffer do not affect it.
		/// </summary>
		public Certificate(CertStoreTypes certStoreType, byte[] storeBlob, String storePassword, String subject) {
			try {
				obj = new PaymentGateway.CertificateData((int)certStoreType, storeBlob != null ? (byte[])storeBlob.Clone() : null, storePassword, subject);
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
			}
		}

		/// <summary>
		/// Both byte arrays are cloned on their own, and either one may be null.
		/// </summary>
		public Certificate(CertStoreTypes certStoreType, byte[] storeBlob, String storePassword, byte[] encoded) {
			try {
				obj = new PaymentGateway.CertificateData((int)certStoreType, storeBlob != null ? (byte[])storeBlob.Clone() : null, storePassword, encoded != null ? (byte[])encoded.Clone() : null);
			} catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
			}
		}
		
		/// <summary>
		/// This constructor wraps an existing engine object without copying it. The wrapper and
		/// whoever supplied the object then share one instance, and changes made through either are
		/// seen by both.
		/// </summary>
		internal Certificate(PaymentGateway.CertificateData obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the same inner instance, not a copy. The list classes rely on this to store and
		/// match the engine objects directly.
		/// </summary>
		internal PaymentGateway.CertificateData Unwrap() {
			return obj;
		}

		///<summary>
		///For X.509 certificates, returns a string representation of the beginning time stamp for the validity period of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String EffectiveDate {
			get {
				try {
				return obj.GE();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///A byte array containing an encoded version of the certificate.
		///</summary>
		public byte[] EncodedB {
			// Returns whatever array the engine gives back. Unlike the setter, this getter does
			// not clone it.
			get {
				try {
				return obj.Gb();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				// The value is cloned so the engine keeps its own copy, and the caller can reuse
				// the array afterwards.
				obj.I((value != null ? (byte[])value.Clone() : null));
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///A string containing an encoded version of the certificate.
		///</summary>
		public String Encoded {
			get {
				try {
				// The string form is built from the same bytes as EncodedB, using the encoding
				// selected by obj.P(). If that setting changes, the same certificate produces a
				// different string.
				return PaymentGateway.ByteStringConverter.BytesToString(obj.Gb(), (int) obj.P());
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				// The string is converted back to bytes with the same obj.P() setting, so a value
				// read from Encoded can be set again unchanged only while that setting stays the
				// same.
				obj.I(PaymentGateway.ByteStringConverter.k(value, (int) obj.P()));
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		
		/// <summary>
		/// Passes a slice of the caller's buffer without cloning it here. The offset and length are
		/// checked by the engine, not by this wrapper.
		/// </summary>
		public void SetEncoded(byte[] encoded, int offset, int length){
			try {
			obj.O(encoded, offset, length);
			}
			catch (PaymentGateway.EngineException ex) {
			throw new InPayDirectException(ex);
			}
			return ;
		}

		///<summary>
		///For X.509 certificates, returns a string representation of the ending time stamp for the validity period of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String ExpirationDate {
			get {
				try {
				return obj.Gt();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///The extended key usage values of the certificate as a comma-separated list of OIDs.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String ExtendedKeyUsage {
			// Read and write property. A value set here goes straight to the engine without any
			// checks in this wrapper.
			get {
				try {
				return obj.Gf();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.B(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///A String representation of the Fingerprint or hash of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String Fingerprint {
			get {
				try {
				return obj.OI();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///A String representation of the Issuer of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String Issuer {
			get {
				try {
				return obj.Gz();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Contains the private key of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String PrivateKey {
			// Read-only here; the key comes from the loaded certificate and cannot be set through
			// this property.
			get {
				try {
				return obj.OO();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Contains a boolean flag which is true if the private key is available.
		///</summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool PrivateKeyAvailable {
			get {
				try {
				return obj.OG();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Contains the name of the private key container.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String PrivateKeyContainer {
			get {
				try {
				return obj.Ob();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Contains the public key of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String PublicKey {
			get {
				try {
				return obj.OY();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Returns or sets the algorithm the public key is going to be used with.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String PublicKeyAlgorithm {
			get {
				try {
				return obj.OK();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.E(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///The length of the public key used by the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue(0)]
		public int PublicKeyLength {
			get {
				try {
				return obj.OX();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///The serial number of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String SerialNumber {
			get {
				try {
				return obj.Oj();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///The signature algorithm of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String SignatureAlgorithm {
			get {
				try {
				return obj.Od();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Contains the certificate store data as a byte array.
		///</summary>
		public byte[] StoreB {
			// Same bytes as Store. As with EncodedB, the getter does not clone the array but the
			// setter does.
			get {
				try {
				return obj.E();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.h((value != null ? (byte[])value.Clone() : null));
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Contains the certificate store data.
		///</summary>
		public String Store {
			get {
				try {
				// Store is the string form of StoreB, converted with the same obj.P() setting that
				// Encoded uses.
				return PaymentGateway.ByteStringConverter.BytesToString(obj.E(), (int) obj.P());
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.h(PaymentGateway.ByteStringConverter.k(value, (int) obj.P()));
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		/// <summary>
		/// Like SetEncoded, this hands over a slice of the caller's buffer without cloning it here.
		/// </summary>
		public void SetStore(byte[] store, int offset, int length){
			try {
			obj.b(store, offset, length);
			}
			catch (PaymentGateway.EngineException ex) {
			throw new InPayDirectException(ex);
			}
		}

		///<summary>
		///Contains the password for the store.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String StorePassword {
			get {
				try {
				return obj.t();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			// The password is passed to the engine as given; this wrapper does not copy or clear
			// it.
			set {
				try {
				obj.c(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///The type of the certificate store that contains the certificate to load.
		///</summary>
		[System.ComponentModel.DefaultValue(InPayDirect.CertStoreTypes.cstUser)]
		public CertStoreTypes StoreType {
			get {
				try {
				// The engine's integer is cast straight to the enum. A value with no matching
				// member still produces an enum value; no exception is thrown.
				return (CertStoreTypes) obj.I();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.y((int) value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Indicates the Subject for the certificate, literally, the entity this certificate is issued to.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String Subject {
			get {
				try {
				return obj.GW();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.J(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Contains the Subject Alternative names of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String SubjectAltNames {
			get {
				try {
				return obj.Gq();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Returns the MD5 thumbprint of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String ThumbprintMD5 {
			get {
				try {
				return obj.Of();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Returns the SHA1 thumbprint of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String ThumbprintSHA1 {
			get {
				try {
				return obj.OR();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}
		///<summary>
		///Comma-separated list of possible uses for a key.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String Usage {
			get {
				try {
				return obj.OS();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.O(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///Returns or sets the key usage flags of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue(0)]
		public int UsageFlags {
			// Read and write integer flags value, passed to and from the engine unchanged.
			get {
				try {
				return obj.OU();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
			set {
				try {
				obj.l(value);
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}
		}

		///<summary>
		///The version of the certificate.
		///</summary>
		[System.ComponentModel.DefaultValue("")]
		public String Version {
			get {
				try {
				return obj.Om();
				}
				catch (PaymentGateway.EngineException ex) {
				throw new InPayDirectException(ex);
				}
			}

		}

        
		/// <summary>
		/// Calling Dispose more than once is harmless, because obj becomes null after the first
		/// call and the check skips it.
		/// </summary>
		public void Dispose() {
			if (obj != null && obj != null) {
				((System.IDisposable)obj).Dispose();
			}
			obj = null;
		}
		
		/// <summary>
		/// A deep copy: the inner object is cloned, so the two certificates do not share state.
		/// This throws if called after Dispose, because obj is then null.
		/// </summary>
		public object Clone() {
			return new Certificate((PaymentGateway.CertificateData)obj.Clone());
		}


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public String[] GetDescriptiveProps() {
			// When the inner object does not support descriptive props, an empty array is returned
			// instead of null.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			return new String[0];
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			// Returns false when the inner object does not report a serialization preference.
			if (obj is PaymentGateway.IDescriptiveProps) {
				return ((PaymentGateway.IDescriptiveProps)obj).GetShouldSerialize();
			}
			return false;
		}
	}

}
