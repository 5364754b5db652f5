/*
 * Folds a byte range into a running Adler-32 checksum, and returns it unchanged when length is
 * zero or negative.
 */
using System;

internal static class Adler32 {
	public static uint UpdateChecksum(uint adler, byte[] buffer, int offset, int length) {
		if (length <= 0) {
			return adler;
		}

		uint high = (adler >> 16) & 65535U;
		adler &= 65535U;
		// Sums are reduced modulo 65521 only after each block of at most 5552 bytes, the longest
		// run the 32-bit sums can take without overflow.
		int block = Math.Min(5552, length);

		do {
			uint i = 0U;
			while (i < block) {
				adler += buffer[offset];
				high += adler;
				i++;
				offset++;
			}

			adler %= 65521U;
			high %= 65521U;
			length -= block;
			if (length < block) {
				block = length;
			}
		} while (block > 0);

		return adler | (high << 16);
	}
}
