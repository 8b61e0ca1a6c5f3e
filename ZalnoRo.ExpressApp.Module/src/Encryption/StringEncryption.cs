/*
 * Turns text into base64 AES cipher text and back, with a key stretched from a pass phrase by
 * PBKDF2. Encrypt and Decrypt both build their cipher through CreateAes, so the same pass phrase
 * and salt must be given to both. The salt string is hashed with SHA-256 first, so a salt of any
 * length becomes a 32-byte PBKDF2 salt. Null input passes straight through as null.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RENSATIX.Encryption
{
    /// <summary>
    /// Encrypts text with AES under a key derived from a pass phrase and a salt. The result is
    /// base64 text: a random 16-byte IV followed by the cipher text.
    /// </summary>
    public static class StringEncryption
    {
        /// <summary>
        /// PBKDF2 rounds; changing this changes every derived key, so text encrypted before can no
        /// longer be decrypted.
        /// </summary>
        private const int Iterations = 10000;

        public static string Encrypt(string plainText, string passPhrase, string salt)
        {
            if (plainText == null)
            {
                return null;
            }

            using (var aes = CreateAes(passPhrase, salt))
            {
                aes.GenerateIV();
                using (var stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(bytes, 0, bytes.Length);
                    }
                    // Read after the CryptoStream is disposed, which writes the final padded
                    // block; ToArray still works on the closed MemoryStream.
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText, string passPhrase, string salt)
        {
            if (cipherText == null)
            {
                return null;
            }

            var data = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(passPhrase, salt))
            {
                // AES has a 128-bit block, so the first 16 bytes are taken as the IV.
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var stream = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (var crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Aes CreateAes(string passPhrase, string salt)
        {
            byte[] saltBytes;
            using (var sha = SHA256.Create())
            {
                saltBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(salt ?? string.Empty));
            }

            var aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(passPhrase ?? string.Empty, saltBytes, Iterations))
            {
                // Thirty-two key bytes select AES-256; this Rfc2898DeriveBytes constructor uses
                // HMAC-SHA1.
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }
    }
}
