/*
 * Validates a key string. It decodes the key and requires a fixed decoded shape, then splits it
 * into a checksum part plus code and suffix parts written into the caller's buffers. It returns
 * true only when the checksum matches a value derived from code, suffix and a constant key.
 */
using System;

namespace PaymentGateway {
internal sealed class KeyValidator {
public KeyValidator() {
}

public static bool ValidateKeyCheck(String key, PaymentGateway.TextBuffer code, PaymentGateway.TextBuffer suffix) {
	TextBuffer decoded = new TextBuffer();
	TextBuffer checksum = new TextBuffer();
	decoded.a(KeyEncoding.O(8, KeyEncoding.kt(key)));
	bool valid = decoded.v() == 19 && decoded.tm(14) == ' ';
	if (!valid) {
		return false;
	}
	else {
		checksum.v(decoded.S(), 8);
		code.v(decoded.tV(8), 6);
		suffix.v(decoded.tV(15), 4);
		byte[] secret = KeyEncoding.kt("YOUR_16_BYTE_KEY");
		byte[] expected = PaymentGateway.ConfigDefaults.i(code.B(), suffix.B(), secret);
		// Only the first 8 bytes of the derived value are compared, one against each checksum
		// character.
		for (int index = 0; index < 8; index ++) {
			bool mismatch = expected[index] != (byte) checksum.tm(index);
			if (mismatch) {
				code.q();
				suffix.q();
				return false;
			}
		}
		return true;
	}
}
}

}
