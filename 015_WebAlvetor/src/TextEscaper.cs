/*
 * Escapes strings for URLs and HTML. UrlEncode keeps letters, digits and !'()*-._ unchanged, turns
 * spaces into '+', and percent-encodes everything else, switching to UTF-8 bytes from the first
 * non-ASCII character onward. UrlDecode turns '+' back into a space and decodes the percent forms.
 * EscapeControlChars percent-encodes only characters below '!', and HtmlEncode replaces markup
 * characters and characters from 160 to 255 with entities. Each encoder copies unchanged runs in
 * bulk and returns the input itself when nothing had to change.
 */
using System;
using System.Globalization;
using System.Text;

internal static class TextEscaper
{
    private static void AppendPercentEncoded(StringBuilder sb, char c)
    {
        sb.Append('%');
        int code = c;
        // The character code is formatted with a format string from the table, using the invariant
        // culture.
        sb.Append(code.ToString(StringTable.adwg(1990507647), NumberFormatInfo.InvariantInfo));
    }

    public static string UrlEncode(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        // start marks the first character not yet copied into sb. sb is created only when the
        // first replacement is needed.
        int start = 0;
        StringBuilder sb = null;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
                continue;
            switch (c)
            {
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
                    if (sb == null)
                        sb = new StringBuilder();
                    sb.Append(text, start, i - start);
                    sb.Append('+');
                    start = i + 1;
                    break;
                default:
                    if (sb == null)
                        sb = new StringBuilder();
                    sb.Append(text, start, i - start);
                    // ASCII characters outside the kept set are encoded directly. For example, '/'
                    // is written as '%' followed by its code 47 in the table's format.
                    if (c < 128)
                    {
                        AppendPercentEncoded(sb, c);
                        start = i + 1;
                        break;
                    }
                    // Every character before i is ASCII, because the first non-ASCII character
                    // always lands here. So the prefix takes exactly i UTF-8 bytes, and the
                    // remainder needs the total byte count minus i.
                    byte[] bytes;
                    if (i <= 0)
                    {
                        bytes = Encoding.UTF8.GetBytes(text);
                    }
                    else
                    {
                        bytes = new byte[Encoding.UTF8.GetByteCount(text) - i];
                        Encoding.UTF8.GetBytes(text, i, text.Length - i, bytes, 0);
                    }
                    int byteStart = 0;
                    // The rest of the string is finished byte by byte under the same rules, and
                    // the method returns from inside this case. For example, 'é' becomes two UTF-8
                    // bytes, and each byte is passed to AppendPercentEncoded.
                    for (int j = 0; j < bytes.Length; j++)
                    {
                        byte value = bytes[j];
                        if ((value >= '0' && value <= '9') || (value >= 'A' && value <= 'Z') || (value >= 'a' && value <= 'z'))
                            continue;
                        switch ((char)value)
                        {
                            case '!':
                            case '\'':
                            case '(':
                            case ')':
                            case '*':
                            case '-':
                            case '.':
                            case '_':
                                continue;
                            case ' ':
                                // Runs of kept bytes are plain ASCII, so decoding them with UTF-8
                                // gives back the same characters.
                                sb.Append(Encoding.UTF8.GetString(bytes, byteStart, j - byteStart));
                                sb.Append('+');
                                byteStart = j + 1;
                                continue;
                        }
                        sb.Append(Encoding.UTF8.GetString(bytes, byteStart, j - byteStart));
                        AppendPercentEncoded(sb, (char)value);
                        byteStart = j + 1;
                    }
                    sb.Append(Encoding.UTF8.GetString(bytes, byteStart, bytes.Length - byteStart));
                    return sb.ToString();
            }
        }
        // If start is still 0, no character was replaced, so the original string is returned
        // without copying.
        if (start <= 0)
            return text;
        sb.Append(text, start, text.Length - start);
        return sb.ToString();
    }

    public static string UrlDecode(string text)
    {
        // '+' is turned back into a space before the percent sequences are decoded. A null
        // argument throws from Replace.
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    public static string EscapeControlChars(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        int start = 0;
        StringBuilder sb = null;
        for (int i = 0; i < text.Length; i++)
        {
            // Characters with codes 0 to 32, including space, are percent-encoded; all others pass
            // through unchanged.
            if (text[i] < '!')
            {
                if (sb == null)
                    sb = new StringBuilder();
                sb.Append(text, start, i - start);
                AppendPercentEncoded(sb, text[i]);
                start = i + 1;
            }
        }
        if (start <= 0)
            return text;
        sb.Append(text, start, text.Length - start);
        return sb.ToString();
    }

    public static string HtmlEncode(string text, bool keepQuotes)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        int start = 0;
        StringBuilder sb = null;
        for (int i = 0; i < text.Length; i++)
        {
            string entity;
            switch (text[i])
            {
                case '<':
                    entity = StringTable.adwg(1990207713);
                    break;
                case '>':
                    entity = StringTable.adwg(1990207732);
                    break;
                case '"':
                    // With keepQuotes, double quotes are left as they are.
                    entity = keepQuotes ? null : StringTable.adwg(1990207743);
                    break;
                case '&':
                    entity = StringTable.adwg(1990209292);
                    break;
                default:
                    entity = null;
                    // Characters from 160 to 255 become a numeric reference: the table prefix, the
                    // decimal code and ';'. So code 233 is written as the prefix followed by 233;.
                    if (text[i] >= 160 && text[i] <= 255)
                    {
                        if (sb == null)
                            sb = new StringBuilder(text.Length);
                        sb.Append(text, start, i - start);
                        sb.Append(StringTable.adwg(1990208479));
                        uint code = text[i];
                        sb.Append(code.ToString(NumberFormatInfo.InvariantInfo));
                        sb.Append(';');
                        start = i + 1;
                    }
                    break;
            }
            // Named entities use the same run copying as the numeric references. Characters that
            // need no change are copied later in bulk.
            if (entity != null)
            {
                if (sb == null)
                    sb = new StringBuilder(text.Length);
                sb.Append(text, start, i - start);
                sb.Append(entity);
                start = i + 1;
            }
        }
        if (start <= 0)
            return text;
        sb.Append(text, start, text.Length - start);
        return sb.ToString();
    }
}
