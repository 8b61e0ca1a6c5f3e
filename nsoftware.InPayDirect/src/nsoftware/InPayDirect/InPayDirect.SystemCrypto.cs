namespace nsoftware.Sys.Internal.Public {
 /// <summary>
 /// The native FILETIME: 100-nanosecond intervals since 1601-01-01 UTC, split in two halves.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 struct MYFILETIME {
  public uint dwLowDateTime;
  public uint dwHighDateTime;
 }
}
namespace nsoftware.Sys.Internal.Public {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 internal static class SystemCrypto {
  /// <summary>
  /// The CryptoAPI callback that returns the signer certificate context of a message.
  /// </summary>
  internal unsafe delegate CERT_CONTEXT* CryptGetSignerCertificateCallbackDelegate(void* pvGetArg, int dwCertEncodingType, CERT_INFO* pSignerId, void* hMsgCertStore);
 }
}
