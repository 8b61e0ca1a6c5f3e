using System;
using System.Windows.Forms;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// The designer's certificate dialog for a component's certificate properties: the certificate
	/// selector, opened on the user store; "MY" (the client certificate) lists only certificates
	/// with a private key.
	/// </summary>
	internal class CertificateForm : PaymentGateway.CertificateSelectorForm {
		public CertificateForm(object component, bool noCertificate, string storeName, bool allowClear) : base(storeName == "MY") {
			ClearButton.Enabled = allowClear && !noCertificate;
		}

		/// <summary>The certificate chosen with OK; null when the dialog was left otherwise or cleared.</summary>
		public Certificate NewCertificate {
			get {
				PaymentGateway.CertificateData entry = SelectedEntry();
				return (DialogResult == DialogResult.OK && entry != null) ? new Certificate(entry) : null;
			}
		}
	}
}
