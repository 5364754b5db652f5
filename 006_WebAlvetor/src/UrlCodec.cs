using System;
using System.Globalization;
using System.Text;
using System.Windows;

/// <summary>
/// Utility class used to Encode/Decode strings to be passed on URLs and HTML
/// </summary>
internal static class UrlCodec {
/// <summary>
/// Writes '%' and then the character code in the given number format; used for ASCII characters and
/// single UTF-8 bytes.
/// </summary>
static void AppendEscaped(StringBuilder builder, char ch)
{
  builder.Append('%');
  builder.Append(((int)ch).ToString(ManifestStrings.ResolveString(-42062511), NumberFormatInfo.InvariantInfo));
}
/// <summary>
/// Encodes a string for use in a URL; spaces become '+' and other reserved
/// characters are escaped as UTF-8 bytes in %XX form.
/// </summary>
public static string UrlEncode(string text)
{
  // Null and empty strings come back unchanged.
  if (string.IsNullOrEmpty(text)) return (text);
  // Start marks the first character not yet copied to the builder; runs that need no escaping are
  // copied in one Append.
  int start = 0;
  StringBuilder builder = null;
  for (int i=0; i<text.Length; i += 1)
  {
    if (!('0' <= text[i] && text[i] <= '9'))
    {
      if (!('A' <= text[i] && text[i] <= 'Z'))
      {
        if (!('a' <= text[i] && text[i] <= 'z'))
        {
          switch (text[i])
          {
            // Unreserved punctuation is left as is, with no copy until a later escape or the end.
            case '!': case '\'': case '(': case ')': case '*': case '-': case '.': case '_':
              break;
              case ' ':
              if (builder == null)
              {
                builder = new StringBuilder();
              }
              builder.Append(text, start, i - start);
              builder.Append('+');
              start = i + 1;
              break;
            default:
              if (builder == null)
              {
                builder = new StringBuilder();
              }
              builder.Append(text, start, i - start);
              if (text[i] < '\x80')
              {
                AppendEscaped(builder, text[i]);
                start = i + 1;
              }
              else
              {
                // From the first non-ASCII character on, the rest of the string is encoded as
                // UTF-8 and finished byte by byte, and the method returns from inside this branch.
                byte[] bytes;
                if (i <= 0)
                  bytes = Encoding.UTF8.GetBytes(text);
                else
                {
                 bytes = new byte[Encoding.UTF8.GetByteCount(text) - i];
                 Encoding.UTF8.GetBytes(text, i, text.Length - i, bytes, 0);
                }
                // Start now indexes the byte array rather than the text.
                start = 0;
                for (int j=0; j<bytes.Length; j += 1)
                {
                  if (!('0' <= bytes[j] && bytes[j] <= '9'))
                  {
                    if (!('A' <= bytes[j] && bytes[j] <= 'Z'))
                    {
                      if (!('a' <= bytes[j] && bytes[j] <= 'z'))
                      {
                        switch ((char)bytes[j])
                        {
                           case '!': case '\'': case '(': case ')': case '*': case '-': case '.': case '_':
                          continue;
                            case ' ':
                            builder.Append(Encoding.UTF8.GetString(bytes, start, j - start));
                            builder.Append('+');
                            start = j + 1;
                            continue;
                          default: break;
                        }
                        builder.Append(Encoding.UTF8.GetString(bytes, start, j - start));
                        AppendEscaped(builder, (char)bytes[j]);
                        start = j + 1;
                      }
                    }
                  }
                }
                // Copies the remaining bytes and returns, so the outer loop never resumes.
                builder.Append(Encoding.UTF8.GetString(bytes, start, bytes.Length - start));
                return (builder.ToString());
              }
              break;
          }
        }
      }
    }
  }
  // Start stays 0 when nothing was escaped, so the original string is returned. If the escape was
  // at index 0, the builder's content is dropped.
  if (start <= 0) return (text);
  builder.Append(text, start, text.Length - start);
  return (builder.ToString());
}
/// <summary>
/// Decode the encoded URL to be regular string
/// </summary>
/// <param name="text">encoded URL</param>
/// <returns>decoded regular URL</returns>
public static string UrlDecode(string text)
{
  // Plus signs are turned into spaces before unescaping. A null text throws.
  return Uri.UnescapeDataString(text.Replace('+', ' '));
}
/// <summary>
/// Replaces control characters and spaces with %__ where __ is the hex value of the char encoded
/// </summary>
/// <param name="text">decoded regular URL</param>
/// <returns>string with control characters and spaces escaped</returns>
public static string EscapeControlChars(string text)
{
  if (string.IsNullOrEmpty(text)) return (text);
  int start = 0;
  StringBuilder builder = null;
  for (int i=0; i<text.Length; i += 1)
  {
    // Covers every code below '!', which means all C0 controls and the space.
    if (text[i] < '!')
    {
      if (builder == null)
      {
        builder = new StringBuilder();
      }
      builder.Append(text, start, i - start);
      AppendEscaped(builder, text[i]);
      start = i + 1;
    }
  }
  if (start <= 0) return (text);
  builder.Append(text, start, text.Length - start);
  return (builder.ToString());
}
/// <summary>
/// Encode uses escape characters to replace HTML characters that conflict with XHTML (e.g. &amp;&lt;&gt;&quot;)
/// and writes characters from 160 to 255 as numeric character references.
/// </summary>
/// <param name="text">text with HTML characters</param>
/// <param name="keepQuotes">ignore quotation mark characters to allow embedding within one another</param>
/// <returns>HTML escape code replacement text</returns>
public static string HtmlEncode(string text, bool keepQuotes)
{
  // Escapes the markup-sensitive characters and writes 0xA0 to 0xFF as decimal references; with
  // keepQuotes true, double quotes are copied unchanged.
  if (string.IsNullOrEmpty(text)) return (text);
  int start = 0;
  StringBuilder builder = null;
  for (int i=0; i<text.Length; i += 1)
  {
    string replacement;
    switch (text[i])
    {
      case '<': replacement = ManifestStrings.ResolveString(-42288689); break;
      case '>': replacement = ManifestStrings.ResolveString(-42288678); break;
      case '"': replacement = (!keepQuotes) ? ManifestStrings.ResolveString(-42288687) : null; break;
      case '&': replacement = ManifestStrings.ResolveString(-42287582); break;
      default:
        replacement = null;
        // Characters in this range are written as the prefix, the decimal code, and ';'. Example:
        // U+00E9 gives the prefix followed by "233;".
        if ('\x00A0' <= text[i] && text[i] <= 'ÿ')
        {
          if (builder == null)
          {
            // The builder is sized to the input length as a starting capacity.
            builder = new StringBuilder(text.Length);
          }
          builder.Append(text, start, i - start);
          builder.Append(ManifestStrings.ResolveString(-42288399));
          builder.Append(((uint)text[i]).ToString(NumberFormatInfo.InvariantInfo));
          builder.Append(';');
          start = i + 1;
        }
        break;
    }
    if (replacement != null)
    {
      if (builder == null)
      {
        builder = new StringBuilder(text.Length);
      }
      builder.Append(text, start, i - start);
      builder.Append(replacement);
      start = i + 1;
    }
  }
  // As in UrlEncode, start is 0 when nothing changed, so the input is returned.
  if (start <= 0) return (text);
  builder.Append(text, start, text.Length - start);
  return (builder.ToString());
}
}
