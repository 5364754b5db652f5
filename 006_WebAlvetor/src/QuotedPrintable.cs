/*
 * Quoted-printable encoding and decoding of text. The encoder gets bytes from the given encoding,
 * keeps printable ASCII except '=' plus tab and space literal, writes other bytes as =XX, and
 * calls WrapLine before each output to insert soft breaks near 76 characters. The decoder turns
 * =XX into one byte and copies other characters as Windows-1252 bytes.
 */
using System;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal static class QuotedPrintable
{
    public static string EncodeQuotedPrintable(string lhdBuffer, System.Text.Encoding lhdAsciiEncoding) {
        int lhdCurLen = 0;
        System.Text.StringBuilder lhdRet = new System.Text.StringBuilder();
        byte[] lhdInput = lhdAsciiEncoding.GetBytes(lhdBuffer);
        for (int n = 0; n < lhdInput.Length; ++n) {
            if (lhdInput[n] == (byte)'\n' || lhdInput[n] == (byte)'\r') {
                // CR LF gives one hard newline and consumes the LF; a lone LF is a newline too,
                // and a lone CR is escaped as =0D.
                if (lhdInput[n] == (byte)'\r' && PeekByte(n, lhdInput, 1) == 10) {
                    WrapLine(76, ref lhdCurLen, 0, lhdRet);
                    lhdRet.Append(System.Environment.NewLine);
                    lhdCurLen = 0;
                    ++n;
                } else {
                    if (lhdInput[n] == (byte)'\n') {
                        WrapLine(76, ref lhdCurLen, 0, lhdRet);
                        lhdRet.Append(System.Environment.NewLine);
                        lhdCurLen = 0;
                    }
                    if (lhdInput[n] == (byte)'\r') {
                        WrapLine(76, ref lhdCurLen, 3, lhdRet);
                        lhdRet.Append('=' + ToHex(lhdInput[n]));
                    }
                }
            } else if ((lhdInput[n] >= 0x21 && lhdInput[n] <= 0x3C) || (lhdInput[n] >= 0x3E && lhdInput[n] <= 0x7E)) {
                WrapLine(76, ref lhdCurLen, 1, lhdRet);
                lhdRet.Append(System.Convert.ToChar(lhdInput[n]));
            } else if (lhdInput[n] == 9 || lhdInput[n] == 32) {
                WrapLine(76, ref lhdCurLen, 0, lhdRet);
                lhdRet.Append(System.Convert.ToChar(lhdInput[n]));
                ++lhdCurLen;
            } else {
                WrapLine(76, ref lhdCurLen, 3, lhdRet);
                lhdRet.Append('=' + ToHex(lhdInput[n]));
            }
        }
        return lhdRet.ToString();
    }
    private static void WrapLine(int lhdLimit, ref int lhdCurLen, int lhdAddition, System.Text.StringBuilder lhdRet) {
        // Breaks when line length, new output and the '=' marker would reach the limit; at length
        // 73 a 3-character escape gives 77, so "=" and a newline are written and the count
        // restarts at 3.
        if (lhdCurLen + 1 == lhdLimit || (lhdCurLen + lhdAddition + 1) >= lhdLimit) { lhdRet.Append('=').Append(System.Environment.NewLine); lhdCurLen = lhdAddition; } else { lhdCurLen += lhdAddition; }
    }
    private static int PeekByte(int start, byte[] pData, int offset) {
        int n = start + offset;
        if (n < 0 || n > pData.Length - 1 || pData.Length == 0) { return -1; }
        return pData[n];
    }
    private static string ToHex(byte lhdByte) {
        string lhdHex = System.Convert.ToString(lhdByte, 16).ToUpperInvariant();
        // Pads single-digit results, so 10 becomes "0A".
        if (lhdHex.Length != 2) { return '0' + lhdHex; }
        return lhdHex;
    }
    /// <summary>
    /// Decodes quoted-printable; "=" followed by CR LF or LF is a soft break and writes nothing.
    /// </summary>
    public static byte[] DecodeQuotedPrintable(string lhdBuffer) {
        System.IO.MemoryStream lhdRet = new System.IO.MemoryStream();
        // Indexed by character position, which matches only while each character encodes to one
        // byte.
        byte[] lhdInput = MhtmlExtractor.GetWindows1252Encoding().GetBytes(lhdBuffer);
        byte[]? lhdByte = null;
        for (int n = 0; n < lhdBuffer.Length; ++n) {
            if (lhdBuffer[n] == '=') {
                string? lhdHex;
                if (n + 1 < lhdBuffer.Length && lhdBuffer[n + 1] == '\n') {
                    ++n;
                    continue;
                } else if (n + 2 < lhdBuffer.Length) {
                    // The next two characters are parsed as hex, so "=3D" writes 0x3D; non-hex
                    // text makes Convert.ToInt32 throw.
                    lhdHex = lhdBuffer.Substring(n + 1, 2);
                    if (lhdHex == "\r\n") { lhdHex = null; }
                } else if (n + 1 < lhdBuffer.Length) {
                    // A truncated escape like "=4" at the end is padded to "40", and a bare
                    // trailing '=' yields "00".
                    lhdHex = lhdBuffer.Substring(n + 1, 1) + '0';
                } else {
                    lhdHex = "00";
                }
                n += 2;
                if (lhdHex != null) {
                    lhdByte ??= new byte[1];
                    lhdByte[0] = (byte)System.Convert.ToInt32(lhdHex, 16);
                    lhdRet.Write(lhdByte, 0, 1);
                }
            } else {
                lhdRet.Write(lhdInput, n, 1);
            }
        }
        return lhdRet.ToArray();
    }
}
