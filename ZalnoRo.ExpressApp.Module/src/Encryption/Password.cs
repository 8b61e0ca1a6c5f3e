using System;
using System.Security.Cryptography;
using System.Text;

namespace RENSATIX.Encryption
{
    /// <summary>
    /// Random passwords, and salted hashes in the form the application's log on checks:
    /// base64(salt) "*" base64(PBKDF2 of the password, 10000 rounds, 32 bytes).
    /// </summary>
    public static class Password
    {
        private const string Characters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";
        private const int Iterations = 10000;
        private const int HashSize = 32;

        public static string GenerateRandomPassword(int length)
        {
            var bytes = new byte[length];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            var password = new StringBuilder(length);
            foreach (byte b in bytes)
            {
                password.Append(Characters[b % Characters.Length]);
            }
            return password.ToString();
        }

        public static string GenerateSaltedPassword(string password, int saltSize)
        {
            // PBKDF2 takes a salt of eight bytes or more.
            var salt = new byte[Math.Max(saltSize, 8)];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            using (var kdf = new Rfc2898DeriveBytes(password ?? string.Empty, salt, Iterations))
            {
                return Convert.ToBase64String(salt) + "*" + Convert.ToBase64String(kdf.GetBytes(HashSize));
            }
        }
    }
}
