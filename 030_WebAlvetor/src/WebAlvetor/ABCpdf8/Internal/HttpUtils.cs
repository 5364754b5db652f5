/*
 * Escapes strings for URL query values, URL paths and HTML text. Each method scans the input once
 * and creates a StringBuilder only at the first character that must change. Before each
 * replacement it copies the unchanged run since start, and when nothing changes it returns the
 * same string instance. In UrlEncode and UrlDecode a space travels as '+', and the hex escapes
 * written through AppendHexEscape are lowercase.
 */
namespace WebAlvetor.ABCpdf8.Internal {
	using System;
	using System.Text;
	using System.Globalization;
	using System.Security.Permissions;

	internal static class HttpUtils {

        /// <summary>
        /// Writes '%' and the code of ch as at least two lowercase hex digits, so '/' (47) becomes
        /// "%2f". Callers pass only values below 256, which always fit in two digits.
        /// </summary>
        private static void AppendHexEscape(StringBuilder builder, char ch) {
            builder.Append("%");
            builder.Append(((int)ch).ToString("x2", System.Globalization.NumberFormatInfo.InvariantInfo));
        }

        // We encode everything in 32-126 that isn't alphanumeric 
        // or one of the 'special' not-to-be-encoded ones: !'()*-._ (and converted space to +)
        public static string UrlEncode(string s) {
            if (string.IsNullOrEmpty(s)) {
                return s;
            }
            // start marks the first character not yet copied to builder. For "a b/c" the space
            // copies "a" and then "+", the slash copies "b" and then "%2f", and the tail "c" is
            // added after the loop, giving "a+b%2fc".
            int start = 0;
            StringBuilder builder = null;
            for (int i = 0; i < s.Length; i++) {
                if (((s[i] < '0') || (s[i] > '9')) && ((s[i] < 'A') || (s[i] > 'Z')) && ((s[i] < 'a') || (s[i] > 'z'))) {
                    switch (s[i]) {
                    case '!':
                    case '\'':
                    case '(':
                    case ')':
                    case '*':
                    case '-':
                    case '.':
                    case '_':
                        break;
                    case ' ':
                        if (builder == null) {
                            builder = new StringBuilder();
                        }
                        builder.Append(s, start, i - start);
                        builder.Append("+");
                        start = i + 1;
                        break;
                    default:
                        if (builder == null) {
                            builder = new StringBuilder();
                        }
                        builder.Append(s, start, i - start);
                        // ASCII characters are escaped directly
                        // For anything else we escape the utf8 byte encoding of the data (see next case)
                        if (s[i] < 128) {
                            AppendHexEscape(builder, s[i]);
                            start = i+1;
                        } else {
                            // All the characters that get here are >127 (and so need at least 2 octets utf8)
                            byte[] byteArray;
                            // Every character before i is ASCII, because the first non-ASCII
                            // character takes this branch and returns. So the characters already
                            // handled account for exactly i bytes, and allBytes - i is the exact
                            // size of the rest's encoding. When i is 0 the whole string is
                            // encoded.
                            if (i <= 0) {
                                byteArray = Encoding.UTF8.GetBytes(s);
                            } else {
                                int allBytes = Encoding.UTF8.GetByteCount(s);
                                byteArray = new byte[allBytes - i];
                                allBytes = Encoding.UTF8.GetBytes(s, i, s.Length - i, byteArray, 0);
                            }
                            // Work our way through the encoded bytes looking for naughty ones
                            start = 0;
                            // From here start indexes byteArray instead of s, and the remaining
                            // input is finished in this loop before returning. Bytes of 128 and
                            // above fall to the default case, so "é" (UTF-8 C3 A9) becomes
                            // "%c3%a9".
                            for (int j = 0; j < byteArray.Length; j++) {
                                if (((byteArray[j] < '0') || (byteArray[j] > '9')) && ((byteArray[j] < 'A') || (byteArray[j] > 'Z')) && ((byteArray[j] < 'a') || (byteArray[j] > 'z'))) {
                                    switch ((char)byteArray[j]) {
                                        case '!':
                                        case '\'':
                                        case '(':
                                        case ')':
                                        case '*':
                                        case '-':
                                        case '.':
                                        case '_':
                                            break;
                                        case ' ':
                                            builder.Append(Encoding.UTF8.GetString(byteArray, start, j-start));
                                            builder.Append("+");
                                            start = j + 1;
                                            break;
                                        default:
                                            builder.Append(Encoding.UTF8.GetString(byteArray, start, j - start));
                                            AppendHexEscape(builder, (char)byteArray[j]);
                                            start = j + 1;
                                            break;
                                    }
                                }
                            }
                            // Adds the trailing run of kept bytes; every byte in such a run is
                            // ASCII, so decoding it as UTF-8 gives back the same characters.
                            builder.Append(Encoding.UTF8.GetString(byteArray, start, byteArray.Length-start));
                            return builder.ToString();
                        }
                        break;
                    }
                }
            }
            // start stays 0 only when nothing was replaced, because any replacement creates
            // builder and sets start above 0; so builder is never null past this check.
            if (start <= 0) {
                return s;
            }
            builder.Append(s, start, s.Length-start);
            return builder.ToString();
        }

        // The inverse of UrlEncode
        public static string UrlDecode(string s) {
            // NB: Uri.UnescapeDataString does not handle '+' encoding space
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        // URL-encodes everything below 33
        public static string UrlPathEncode(string s) {
            if (string.IsNullOrEmpty(s)) {
                return s;
            }
            int start = 0;
            StringBuilder builder = null;
            for (int i = 0; i < s.Length; i++) {
                // Only control characters and the space, codes 0 to 32, are escaped, so "a b"
                // becomes "a%20b"; '+' and non-ASCII characters are kept as they are.
                if (s[i] < '!') {
                    if (builder == null) {
                        builder = new StringBuilder();
                    }
                    builder.Append(s, start, i - start);
                    AppendHexEscape(builder, s[i]);
                    start = i+1;
                }
            }
            if (start <= 0) {
                return s;
            }
            builder.Append(s, start, s.Length-start);
            return builder.ToString();
        }

        /// <summary>
        /// Replaces &lt;, &gt;, " and &amp; with named entities, and each character from 160 to 255
        /// with a decimal reference such as "&amp;#160;" for a no-break space. The apostrophe and
        /// all other characters pass through.
        /// </summary>
        public static string HtmlEncode(string s) {
            if (string.IsNullOrEmpty(s)) {
                return s;
            }
            int start = 0;
            StringBuilder builder = null;
            for (int i = 0; i < s.Length; i++) {
                char ch = s[i];
                string text;
                switch (ch) {
                    case '<':
                        text = "&lt;";
                        break;
                    case '>':
                        text = "&gt;";
                        break;
                    case '"':
                        text = "&quot;";
                        break;
                    case '&':
                        text = "&amp;";
                        break;
                    default:
                        text = null;
                        // This range is written inline rather than through text, so text stays
                        // null and the shared copy step below is skipped for it.
                        if (s[i] >= 160 && s[i] <= 255) {
                            if (builder == null) {
                                builder = new StringBuilder(s.Length);
                            }
                            builder.Append(s, start, i - start);
                            builder.Append("&#");
                            builder.Append(((uint)(s[i])).ToString(NumberFormatInfo.InvariantInfo));
                            builder.Append(";");
                            start = i + 1;
                        }
                        break;
                }
                if (text != null) {
                    if (builder == null) {
                        builder = new StringBuilder(s.Length);
                    }
                    builder.Append(s, start, i - start);
                    builder.Append(text);
                    start = i + 1;
                }
            }
            if (start <= 0) {
                return s;
            }
            builder.Append(s, start, s.Length-start);
            return builder.ToString();
        }
    }
}
