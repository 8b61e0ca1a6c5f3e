using System;
using System.Numerics;
using System.Security.Cryptography;

namespace PaymentGateway {
	/// <summary>
	/// A non-negative whole number of any size for the key exchanges (modular powers), over
	/// System.Numerics.BigInteger.
	/// </summary>
	internal sealed class BigNumber {
		private BigInteger value;

		/// <summary>
		/// The number whose magnitude is the big-endian <paramref name="magnitude"/>, with
		/// <paramref name="sign"/> (1 positive, -1 negative, 0 zero).
		/// </summary>
		public BigNumber(int sign, byte[] magnitude) {
			byte[] little = new byte[magnitude.Length + 1];
			for (int i = 0; i < magnitude.Length; i++) {
				little[i] = magnitude[magnitude.Length - 1 - i];
			}
			value = new BigInteger(little);
			if (sign < 0) value = -value;
			else if (sign == 0) value = BigInteger.Zero;
		}

		/// <summary>The number written in decimal in <paramref name="text"/>.</summary>
		public BigNumber(string text) {
			value = BigInteger.Parse(text);
		}

		private BigNumber(BigInteger value) {
			this.value = value;
		}

		/// <summary>This number to the power <paramref name="exponent"/>, modulo <paramref name="modulus"/>.</summary>
		public BigNumber J(BigNumber exponent, BigNumber modulus) {
			return new BigNumber(BigInteger.ModPow(value, exponent.value, modulus.value));
		}

		/// <summary>The sign: 1, 0 or -1.</summary>
		public int o() {
			return value.Sign;
		}

		/// <summary>The magnitude as big-endian bytes, without leading zeros.</summary>
		internal byte[] ToBytes() {
			byte[] little = BigInteger.Abs(value).ToByteArray();
			int length = little.Length;
			while (length > 1 && little[length - 1] == 0) length--;
			byte[] big = new byte[length];
			for (int i = 0; i < length; i++) {
				big[i] = little[length - 1 - i];
			}
			return big;
		}
	}

	/// <summary>
	/// The cryptography the gift card key exchange uses: random bytes, number to bytes, and the
	/// ciphers of System.Security.Cryptography.
	/// </summary>
	internal static class CryptoApi {
		private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();

		/// <summary><paramref name="count"/> random bytes.</summary>
		public static byte[] a(int count) {
			byte[] bytes = new byte[count];
			Random.GetBytes(bytes);
			return bytes;
		}

		/// <summary>The big-endian bytes of <paramref name="number"/>.</summary>
		public static byte[] s(BigNumber number) {
			return number.ToBytes();
		}

		/// <summary>The cipher named <paramref name="name"/> ("3DES", "DES", "AES").</summary>
		public static SymmetricAlgorithm o(string name) {
			switch ((name ?? "").ToUpperInvariant()) {
				case "3DES":
				case "TRIPLEDES":
					return TripleDES.Create();
				case "DES":
					return DES.Create();
				case "AES":
					return Aes.Create();
				default:
					throw new EngineException(-1, "Unsupported cipher: " + name + ".");
			}
		}

		public static void j(SymmetricAlgorithm cipher, CipherMode mode) {
			cipher.Mode = mode;
		}

		public static void T(SymmetricAlgorithm cipher, PaddingMode padding) {
			cipher.Padding = padding;
		}
	}

	/// <summary>DES key helpers.</summary>
	internal static class BlockCipher {
		/// <summary>Sets the parity bit of the 8 key bytes from <paramref name="offset"/> so that each byte has odd parity.</summary>
		public static void Q(byte[] key, int offset) {
			for (int i = offset; i < offset + 8 && i < key.Length; i++) {
				int value = key[i] & 0xFE;
				int ones = 0;
				for (int bit = 1; bit < 8; bit++) {
					if ((value & (1 << bit)) != 0) ones++;
				}
				key[i] = (byte)(value | (ones % 2 == 0 ? 1 : 0));
			}
		}
	}

	internal static class KeyUtil {
		/// <summary>Whether the 8 key bytes from <paramref name="offset"/> are a weak or semi-weak DES key.</summary>
		public static bool y(byte[] key, int offset) {
			byte[] part = new byte[8];
			Array.Copy(key, offset, part, 0, 8);
			return DES.IsWeakKey(part) || DES.IsSemiWeakKey(part);
		}
	}
}
