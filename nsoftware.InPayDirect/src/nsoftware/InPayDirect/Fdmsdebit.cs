using System;
using System.ComponentModel;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// The FDMS PIN debit component over its engine (BaseTransaction): the licence check of the other
	/// components, the engine's settings through Config, and its transactions.
	/// </summary>
	[LicenseProvider(typeof(FdmsdebitExtraValues))]
	public class Fdmsdebit : System.ComponentModel.Component, ILicensedComponent {
		private PaymentGateway.BaseTransaction obj;
		private object syncObj;
		private readonly ComponentLicence licence = new ComponentLicence(11, typeof(Fdmsdebit));

		public Fdmsdebit() : this(null, null) {
		}

		public Fdmsdebit(string rtk) : this(null, rtk) {
		}

		public Fdmsdebit(System.ComponentModel.IContainer container) : this(container, null) {
		}

		/// <summary>
		/// The licence is checked in the order of the other components: an engine-wide licence, an
		/// explicit runtime key, then LicenseManager validation.
		/// </summary>
		public Fdmsdebit(System.ComponentModel.IContainer container, string rtk) {
			if (container != null) {
				container.Add(this);
			}
			try {
				syncObj = new object();
				obj = new PaymentGateway.BaseTransaction(this, syncObj);
			}
			catch (PaymentGateway.EngineException) {
			}
			licence.Validate(this, rtk);
		}

		ComponentLicence ILicensedComponent.Licence {
			get { return licence; }
		}

		private void CheckLicense() {
			licence.Check();
		}

		protected override void Dispose(bool disposing) {
			try {
				licence.Dispose();
				if (obj != null) obj.Dispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}

		[DefaultValue("")]
		[Browsable(false)]
		[Description("Runtime license key (derived automatically from the development license).")]
		public string RuntimeLicense {
			get { return licence.RuntimeLicense; }
			set { licence.RuntimeLicense = value; }
		}

		[Description("Information about the component.")]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutFdmsdebitTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("Direct Payment Integrator V6 - www.nsoftware.com")]
		public string About {
			get {
				return "Direct Payment Integrator V6 [Build 6160]";
			}
			set {
			}
		}

		/// <summary>The card of the transaction.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CCCard Card {
			get {
				try {
					return (obj.GetCard() == null) ? null : new CCCard(obj.GetCard());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetCard((value == null) ? null : value.Unwrap());
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>The amount, with an implied decimal point.</summary>
		[DefaultValue("")]
		public string TransactionAmount {
			get {
				try {
					return obj.SendRequest();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetVoucherNumber(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>The cash back amount, with an implied decimal point.</summary>
		[DefaultValue("")]
		public string CashBack {
			get {
				try {
					return obj.GetCashBack();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetCashBack(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>The encrypted PIN block.</summary>
		[DefaultValue("")]
		public string EncryptedPIN {
			get {
				try {
					return obj.GetEncryptedPin();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetEncryptedPin(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>The key serial number of the PIN block.</summary>
		[DefaultValue("")]
		public string KSN {
			get {
				try {
					return obj.Reverse();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetDebitKsn(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>The receipt number.</summary>
		[DefaultValue("")]
		public string ReceiptNumber {
			get {
				try {
					return obj.GetVoucherAuthCode();
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
			set {
				try {
					obj.SetReceiptNumber(value);
				}
				catch (PaymentGateway.EngineException e) {
					throw new InPayDirectException(e);
				}
			}
		}

		/// <summary>Sets or reads an engine setting: "Name=value" sets, "Name" reads.</summary>
		public string Config(string configurationString) {
			CheckLicense();
			if (configurationString == "NodeID")
				return PaymentGateway.ConfigDefaults.GetNodeId();
			try {
				return ((PaymentGateway.IEngineAccess)obj).Config(configurationString);
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectException(e);
			}
		}

		/// <summary>Puts the engine back to its default state.</summary>
		public void Reset() {
			CheckLicense();
			try {
				obj.ResetState();
			}
			catch (PaymentGateway.EngineException e) {
				throw new InPayDirectException(e);
			}
		}
	}
}
