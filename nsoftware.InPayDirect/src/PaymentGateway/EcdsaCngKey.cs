/*
 * Wraps Windows CNG (ncrypt.dll) to create an ECDSA key pair and keeps it as three byte arrays:
 * public X, public Y and, when present, the private scalar. Reading the parameters through x
 * triggers GenerateKey on first use, which opens the software key storage provider, creates and
 * finalizes a key, exports it as an ECCPRIVATEBLOB and slices that blob in ImportCngBlob. P
 * replaces the arrays with caller-supplied copies instead. Every native status passes through
 * CheckStatus, which turns any nonzero code into an EngineException, and native handles are freed
 * before GenerateKey returns.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Net.Mail;
using System.Runtime.CompilerServices;
namespace PaymentGateway {
  internal sealed class EcdsaCngKey : OX {
    /// <summary>
    /// Set to 0 by the constructor and replaced by P from parameters.b; GetAlgorithmName reads it
    /// to choose the CNG algorithm.
    /// </summary>
    private int curveType;
    /// <summary>
    /// Standard object identifiers for an EC public key and for the NIST P-256, P-384 and P-521
    /// curves.
    /// </summary>
    public static string EcPublicKeyOid = "1.2.840.10045.2.1";
    public static string P256CurveOid = "1.2.840.10045.3.1.7";
    public static string P384CurveOid = "1.3.132.0.34";
    public static string P521CurveOid = "1.3.132.0.35";
    public static string HashKdfName = "HASH";
    public static string HmacKdfName = "HMAC";
    public static string TlsPrfKdfName = "TLS_PRF";
    public static int CurveNone = 0;
    public static int CurveP256 = 1;
    public static int CurveP384 = 2;
    public static int CurveP521 = 3;
    public static int CurveReserved4 = 4;
    public static int CurveReserved5 = 5;
    private static string P256AlgorithmName = "ECDSA_P256";
    private static string P384AlgorithmName = "ECDSA_P384";
    private static string P521AlgorithmName = "ECDSA_P521";
    private static string KeyStorageProviderName = "Microsoft Software Key Storage Provider";
    /// <summary>
    /// Written as a 4-byte little-endian value into the key's "Export Policy" property so that
    /// NCryptExportKey can return the private part.
    /// </summary>
    private static int AllowPlaintextExportPolicy = 2;
    /// <summary>
    /// Filled by ImportCngBlob or P; the three arrays share one length when they come from a CNG
    /// blob.
    /// </summary>
    private byte[] privateKey = null;
    private byte[] publicX = null;
    private byte[] publicY = null;
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptOpenStorageProvider", CharSet = CharSet.Auto)]
    private static extern uint NCryptOpenStorageProvider(out IntPtr providerHandle, string providerName, int flags);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptCreatePersistedKey", CharSet = CharSet.Auto)]
    private static extern uint NCryptCreatePersistedKey(IntPtr providerHandle, out IntPtr keyHandle, string algorithmId, string keyName, int legacyKeySpec, int flags);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptSetProperty", CharSet = CharSet.Auto)]
    private static extern uint NCryptSetProperty(IntPtr objectHandle, string propertyName, byte[] input, int inputSize, uint flags);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptFinalizeKey", CharSet = CharSet.Auto)]
    private static extern uint NCryptFinalizeKey(IntPtr keyHandle, int flags);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptExportKey", CharSet = CharSet.Auto)]
    private static extern uint NCryptExportKey(IntPtr keyHandle, IntPtr exportKeyHandle, string blobType, IntPtr parameterList, byte[] output, int outputSize, out int resultSize, int flags);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptFreeObject", CharSet = CharSet.Auto)]
    private static extern uint NCryptFreeObject(IntPtr objectHandle);

    public EcdsaCngKey() {
      this.curveType = 0;
    }

    /// <summary>
    /// Generates a key lazily when no public X is held, then returns the curve in b, X in c and Y
    /// in v, adding the private bytes in n only when includePrivate is true; a public-only import
    /// leaves n null even then.
    /// </summary>
    public override OP x(bool includePrivate) {
      OP parameters;
      bool hasKey = !(publicX == null);
      if (!hasKey) {
        GenerateKey();
      }
      parameters = new OP();
      parameters.b = this.curveType;
      parameters.c = publicX;
      parameters.v = publicY;
      hasKey = !includePrivate;
      if (!hasKey) {
        parameters.n = privateKey;
      }
      return parameters;
    }

    public override void P(OP parameters) {
      // Both coordinates must be non-null and give a nonzero o() from a positive BigNumber, or the
      // import is refused before any field changes.
      bool valid = parameters.c != null && new BigNumber(1, parameters.c).o() != 0 && parameters.v != null && new BigNumber(1, parameters.v).o() != 0;
      if (!valid) {
        throw new System.Security.Cryptography.CryptographicException("Specified ECC parameters are invalid.");
      }
      // Copies are taken so later changes to the caller's arrays do not reach this key.
      publicX = new byte[parameters.c.Length];
      System.Array.Copy(parameters.c, 0, publicX, 0, publicX.Length);
      publicY = new byte[parameters.v.Length];
      System.Array.Copy(parameters.v, 0, publicY, 0, publicY.Length);
      // When n is null, privateKey keeps whatever it held before.
      valid = parameters.n == null;
      if (!valid) {
        privateKey = new byte[parameters.n.Length];
        System.Array.Copy(parameters.n, 0, privateKey, 0, privateKey.Length);
      }
      this.curveType = parameters.b;
    }

    public void ImportCngBlob(byte[] blob) {
      // An even byte at index 3 marks a blob with a private part, giving three equal parts after
      // the 8-byte header; otherwise two.
      bool hasPrivate = blob[3] % 2 == 0;
      int parts = hasPrivate ? 3 : 2;
      // Example: a 104-byte private blob gives (104-8)/3 = 32, so X is bytes 8-39, Y 40-71 and the
      // private key 72-103; a 72-byte public blob gives (72-8)/2 = 32.
      int size = (blob.Length - 8) / parts;
      // Any blob whose part size comes out below 32 bytes is rejected.
      bool ok = size >= 32;
      if (!ok) {
        throw new EngineException("Invalid CNGKey");
      }
      publicX = new byte[size];
      publicY = new byte[size];
      int offset = 8;
      System.Array.Copy(blob, offset, publicX, 0, publicX.Length);
      offset += size;
      System.Array.Copy(blob, offset, publicY, 0, publicY.Length);
      ok = !hasPrivate;
      if (!ok) {
        privateKey = new byte[size];
        offset += size;
        System.Array.Copy(blob, offset, privateKey, 0, privateKey.Length);
      }
    }

    /// <summary>
    /// curveType 0, 1 and 2 map to P-256, P-384 and P-521; any other value yields an empty name.
    /// </summary>
    private string GetAlgorithmName() {
      bool other = !(this.curveType == 0);
      if (!other) {
        return P256AlgorithmName;
      } else {
        other = !(this.curveType == 1);
        if (!other) {
          return P384AlgorithmName;
        } else {
          other = !(this.curveType == 2);
          if (!other) {
            return P521AlgorithmName;
          }
        }
      }
      return "";
    }

    /// <summary>
    /// Opens the provider only when the handle is still zero, so an already open handle is reused.
    /// </summary>
    private void OpenProvider(ref IntPtr provider) {
      uint status = 0;
      bool opened = !provider.Equals(IntPtr.Zero);
      if (!opened) {
        status = NCryptOpenStorageProvider(out provider, KeyStorageProviderName, 0);
        opened = status != 0;
        if (!opened) {
        } else {
          this.CheckStatus(status);
        }
      }
    }

    /// <summary>
    /// Returns silently on zero and throws for every other status, with named messages for four
    /// codes and the hex value otherwise, e.g. 0x80090030 gives "Inner Error: 0x80090030".
    /// </summary>
    private void CheckStatus(uint status) {
      bool ok = !(status != 0);
      if (ok) {
        return;
      }
      ok = !(status == 0x80090026);
      if (!ok) {
        throw new EngineException("Inner Error: The supplied handle is invalid.");
      }
      ok = status != 0x80090028 && !(status == 0x80090029);
      if (!ok) {
        throw new EngineException("Inner Error: The buffer supplied to a function was too small.");
      }
      ok = !(status == 0x80090027);
      if (!ok) {
        throw new EngineException("Inner Error: The parameter is incorrect.");
      }
      throw new EngineException("Inner Error: 0x" + System.Convert.ToString((long)status, 16));
    }

    private void GenerateKey() {
      uint status = 0;
      IntPtr provider = IntPtr.Zero;
      IntPtr key = IntPtr.Zero;
      try {
        this.OpenProvider(ref provider);
        status = NCryptCreatePersistedKey(provider, out key, this.GetAlgorithmName(), null, 0, 0);
        bool ok;
        ok = status == 0;
        if (!ok) {
          this.CheckStatus(status);
        }
        byte[] policy = System.BitConverter.GetBytes(AllowPlaintextExportPolicy);
        // Properties must be set before NCryptFinalizeKey, which fixes the key.
        status = NCryptSetProperty(key, "Export Policy", policy, policy.Length, 0x80000000);
        ok = status == 0;
        if (!ok) {
          this.CheckStatus(status);
        }
        status = NCryptFinalizeKey(key, 0);
        ok = status == 0;
        if (!ok) {
          this.CheckStatus(status);
          return;
        }
        int size = 0;
        // The first export passes a null buffer only to learn the required size; the second call
        // fills a buffer of that size.
        status = NCryptExportKey(key, global::System.IntPtr.Zero, "ECCPRIVATEBLOB", global::System.IntPtr.Zero, null, 0, out size, 0);
        ok = status == 0;
        if (!ok) {
          this.CheckStatus(status);
        }
        byte[] blob = new byte[size];
        status = NCryptExportKey(key, global::System.IntPtr.Zero, "ECCPRIVATEBLOB", global::System.IntPtr.Zero, blob, blob.Length, out size, 0);
        ok = status == 0;
        if (!ok) {
          this.CheckStatus(status);
        }
        this.ImportCngBlob(blob);
      } finally {
        this.FreeHandle(ref provider);
        this.FreeHandle(ref key);
      }
    }

    private void FreeHandle(ref IntPtr handle) {
      // Zero handles are skipped, and resetting to zero keeps a second call from freeing the same
      // object.
      bool empty = !(handle != IntPtr.Zero);
      if (!empty) {
        NCryptFreeObject(handle);
        handle = IntPtr.Zero;
      }
    }

    public override void FromXmlString(string xml) {
    }

    public override string ToXmlString(bool includePrivate) {
      // Returns an empty string whatever includePrivate is.
      return "";
    }

    public override string SignatureAlgorithm {
      get {
        return "ECDsa";
      }
    }

    public override string KeyExchangeAlgorithm {
      get {
        return null;
      }
    }

    ~EcdsaCngKey() {
    }

    /// <summary>
    /// The key material lives only in managed arrays, and native handles are already released
    /// inside GenerateKey.
    /// </summary>
    protected override void Dispose(bool disposing) {
    }
  }
}
