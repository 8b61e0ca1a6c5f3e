using System;

// Engine types that callers name and no file holds. So far only declared (with the
// constructors the callers use) so that the build reaches the method bodies; their members are
// still to be written from their callers (issue 11).
namespace PaymentGateway {
	internal sealed class NameValuePair {
		public NameValuePair() {
		}

		public NameValuePair(string name, string value) {
		}
	}

	internal sealed class ProxyData {
		public ProxyData() {
		}

		public ProxyData(string server, int port) {
		}

		public ProxyData(string server, int port, string user, string password) {
		}
	}

	internal sealed class CertificateData {
	}

	internal sealed class TransArmorData {
	}

	internal sealed class NetworkInfoData {
	}

	internal sealed class BatchResponseCore {
	}

	internal sealed class BatchTotalsCore {
	}

	internal sealed class BenefitResponseData {
	}

	internal sealed class NativeSearchResult {
	}

	internal sealed class SummaryResultData {
	}

	internal sealed class RecordTypeData {
	}

	internal sealed class SettlementResponseData {
	}

	internal class RequestData {
		/// <summary>
		/// Clears the parsed response values.
		/// </summary>
		public virtual int KL() {
			return 0;
		}
	}

	internal class BaseRequest {
	}

	internal class EngineComponent {
	}

	/// <summary>
	/// A forward-reading byte stream; the MIME reader stacks these on each other.
	/// </summary>
	internal abstract class DataStream {
		public abstract int ReadByte();

		public virtual int Read(byte[] buffer) {
			return Read(buffer, 0, buffer.Length);
		}

		public abstract int Read(byte[] buffer, int offset, int count);

		/// <summary>
		/// Skips <paramref name="offset"/> bytes forward and returns how many were skipped.
		/// </summary>
		public virtual long Seek(long offset) {
			long skipped = 0;
			while (skipped < offset && ReadByte() != -1) {
				skipped++;
			}
			return skipped;
		}

		public virtual void Flush() {
		}
	}

	internal class HostConnection {
	}

	internal sealed class Addenda {
	}

	internal sealed class MimePart {
	}

	internal sealed class WriteContext {
	}

	internal sealed class TextDecoder {
	}

	internal sealed class StoreManager {
	}

	/// <summary>
	/// An elliptic-curve key: exports (x) and imports (P) its parameters.
	/// </summary>
	internal abstract class OX : System.Security.Cryptography.AsymmetricAlgorithm {
		public abstract OP x(bool includePrivate);

		public abstract void P(OP parameters);
	}

	internal sealed class OP {
	}

	/// <summary>
	/// Receives what a certificate store manager finds while it lists or imports a store.
	/// </summary>
	internal interface IImportListener {
		void R(byte[] data, string label, string issuer, string subject, int index, int count);
		void R(byte[] data, string label, string issuer, string subject, bool hasPrivateKey);
		void R(string text, int code, string info, int flags);
		void R(int code, string message);
		void R(string storeName);
	}
}
