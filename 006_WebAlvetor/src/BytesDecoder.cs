/*
 * Decodes a byte prefix, capped at maxChars times one sample string's encoded byte count.
 */
using System;
using System.Text;

static class BytesDecoder
{
    public static string DecodeText(byte[] bytes, int maxChars, Encoding encoding)
    {
        return encoding.GetString(bytes, 0, bytes.Length <= maxChars ? bytes.Length : Math.Min(maxChars * encoding.GetByteCount(ManifestStrings.ResolveString(-42041456)), bytes.Length));
    }
}
