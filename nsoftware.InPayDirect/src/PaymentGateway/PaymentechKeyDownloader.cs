using System;

namespace PaymentGateway {
	/// <summary>
	/// Downloads the EMV certificate authority keys for Paymentech: the merchant, terminal and
	/// download fields are posted as a form to the host URL, and the reply is the key file, in the
	/// same CSV layout as the FDMS key file (a "CA_KEYS" header line, then one line of eight fields
	/// a key: RID, two unused fields, key index, exponent, modulus, checksum, expiry).
	/// </summary>
	internal sealed class PaymentechKeyDownloader : ClientBase {
		private IEmvKeyManager keyManager;
		private string merchantNumber = "";
		private string referenceNumber = "";
		private string emvData = "";
		private string hostUrl = "";
		private string terminalId = "";
		private string clientNumber = "";
		private int sequenceNumber;
		private string keyData = "";
		private ObjectList keys = new ObjectList();

		public PaymentechKeyDownloader(IEmvKeyManager keyManager, object syncRoot) : base(keyManager, syncRoot) {
			this.keyManager = keyManager;
		}

		public void SetMerchantNumber(string value) {
			merchantNumber = value ?? "";
		}

		public void SetReferenceNumber(string value) {
			referenceNumber = value ?? "";
		}

		public void SetEmvData(string value) {
			emvData = value ?? "";
		}

		public void SetHostUrl(string value) {
			hostUrl = value ?? "";
		}

		public void SetTerminalId(string value) {
			terminalId = value ?? "";
		}

		public void SetClientNumber(string value) {
			clientNumber = value ?? "";
		}

		public void SetSequenceNumber(int value) {
			sequenceNumber = value;
		}

		/// <summary>The key file of the last download.</summary>
		public string GetKeyData() {
			return keyData;
		}

		/// <summary>The keys of the last download (KeyDetailsCore).</summary>
		public ObjectList GetKeys() {
			return keys;
		}

		/// <summary>Posts the download request and reads the keys from the reply.</summary>
		public void Download() {
			if (hostUrl.Length == 0) {
				throw new EngineException(593, "You must specify the URL of the key host.");
			}
			if (merchantNumber.Length == 0) {
				throw new EngineException(593, "You must specify a MerchantNumber.");
			}
			c(0);
			k("MerchantNumber", merchantNumber);
			k("TerminalId", terminalId);
			k("ClientNumber", clientNumber);
			k("ReferenceNumber", referenceNumber);
			k("SequenceNumber", sequenceNumber.ToString());
			k("EMVData", emvData);
			if (keyManager != null) keyManager.FireStatus("Downloading keys from " + hostUrl + ".");
			a(hostUrl);
			keyData = hh();
			keys = new ObjectList();
			foreach (string line in keyData.Replace("\r", "").Split('\n')) {
				string[] fields = line.Split(',');
				if (fields.Length == 2) {
					if (!string.Equals(fields[0].Trim(), "CA_KEYS", StringComparison.OrdinalIgnoreCase)) {
						throw new EngineException(0x321, "The key file is not a CA_KEYS file.");
					}
				}
				else if (fields.Length == 8) {
					KeyDetailsCore key = new KeyDetailsCore();
					key.SetRid(fields[0]);
					key.SetKeyIndex(fields[3]);
					key.SetExponent(fields[4]);
					key.SetModulus(fields[5]);
					key.SetChecksum(fields[6]);
					key.SetExpirationDate(fields[7]);
					keys.Add(key);
				}
			}
		}
	}
}
