/*
 * Computes a running Adler-32 checksum: the low 16 bits of adler hold the byte sum and the high 16
 * bits the sum of sums, both kept modulo 65521; a length of zero or less returns adler unchanged.
 */
using System;

internal static class Adler32Checksum {
    public static uint Update(uint adler, byte[] buffer, int offset, int length) {
        if (length <= 0)
            return adler;
        const uint Modulus = 65521;
        uint sum = adler >> 16 & 65535;
        adler &= 65535;
        // The sums are reduced once per block of at most 5552 bytes, the longest run that cannot
        // overflow a uint.
        int blockSize = Math.Min(5552, length);
        do {
            uint count = 0;
            while (count < blockSize) {
                adler += buffer[offset];
                sum += adler;
                count += 1;
                offset++;
            }
            adler %= Modulus;
            sum %= Modulus;
            length -= blockSize;
            if (length < blockSize)
                blockSize = length;
        } while (blockSize > 0);
        return adler | sum << 16;
    }
}
