using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Net;
using System.Security;

namespace WebAlvetor.ImageGlue.Internal
{
    /// <summary>
    /// Various miscellaneous glue methods.
    /// </summary>
    internal static partial class Utilities
    {

        /// <summary>
        /// Cross-platform invalid handle.
        /// </summary>
        public static IntPtr InvalidPointer()
        {
            return new IntPtr(-1);
        }

        /// <summary>
        /// Get a 4 character quick hash for a string.
        /// </summary>
        public static int ToFourCC(string s)
        {
            Debug.Assert(s.Length == 4);
            // Each char fills one byte, so only characters up to 255 keep the four values from
            // overlapping.
            return (s[0] << 24) | (s[1] << 16) | (s[2] << 8) | s[3];
        }

        /// <summary>
        /// Compute a fast hash incrementally.
        /// </summary>
        public static void HashCombineInPlace(ref int hash, int nv)
        {
            hash = HashCombine(hash, nv);
        }

        /// <summary>
        /// Compute a fast hash incrementally.
        /// </summary>
        public static int HashCombine(int hash, int nv)
        {
            // The top four bits of hash are added back in low, so the high bits that the multiply
            // by 23 shifts out still affect the result. Overflow wraps, because the code runs
            // unchecked.
            return hash * 23 + nv + (int)((uint)hash >> 28);
        }

        /// <summary>
        /// Helper to index a struct as ITuple.
        /// </summary>
        public static object GetTupleItem<T>(ref T r, int index) where T : ITuple
        {
            return r[index];
        }

        /// <summary>
        /// Helper to use a struct as IStructuralEquatable and suggest non-virtual dispatch.
        /// </summary>
        public static int StructuralHashCode<T>(ref T r, IEqualityComparer comparer) where T : struct, IStructuralEquatable
        {
            return r.GetHashCode(comparer);
        }

        /// <summary>
        /// Helper to use a struct as IStructuralEquatable and suggest non-virtual dispatch.
        /// </summary>
        public static bool StructuralEquals<T>(ref T r, object other, IEqualityComparer comparer) where T : struct, IStructuralEquatable
        {
            return r.Equals(other, comparer);
        }

        /// <summary>
        /// Helper to use a struct as IStructuralComparable and suggest non-virtual dispatch.
        /// </summary>
        public static int StructuralCompare<T>(ref T r, object other, IComparer comparer) where T : struct, IStructuralComparable
        {
            return r.CompareTo(other, comparer);
        }

        /// <summary>
        /// Return true if a number is outside the signed 32bit range.
        /// </summary>
        public static bool ExceedsInt32(long n)
        {
            return n > int.MaxValue;
        }

        /// <summary>
        /// Return true if the sum a + b is outside the signed 32bit range.
        /// </summary>
        public static bool ExceedsInt32Sum(long a, long b)
        {
            // The test is written as b > MaxValue - a so the check itself cannot overflow.
            // Negative values are not treated as out of range.
            return ((a > int.MaxValue) || (b > (int.MaxValue - a)));
        }

        /// <summary>
        /// Return true if the char is defined as whitespace by PDF.
        /// </summary>
        public static bool IsSimpleWhitespace(char ch)
        {
            // Character 127 is asserted never to reach this classifier.
            Debug.Assert((ch) != 127);
            return ((ch == ' ') || (ch == '\r') || (ch == '\n') || (ch == '\t') || (ch == '\0') || (ch == '\f'));
        }

        /// <summary>
        /// Return true if the char is defined as a delimiter by PDF, i.e. one of ()&lt;&gt;{}[]%/
        /// </summary>
        public static bool IsDelimiterChar(char ch)
        {
            Debug.Assert((ch) != 127);
            return (((ch == '(') || (ch == ')') || (ch == '<') || (ch == '>')) || (((ch == '{') 
                || (ch == '}') || (ch == '[')) || (ch == ']') || (ch == '%') || (ch == '/')));
        }

        /// <summary>
        /// Return true if the char is neither whitespace nor a delimiter.
        /// </summary>
        public static bool IsOrdinaryChar(char ch)
        {
            return ((!IsSimpleWhitespace(ch)) && (!IsDelimiterChar(ch)));
        }

        /// <summary>
        /// Return true if the character is a space or in the range 9 to 13.
        /// </summary>
        public static bool IsAsciiWhitespace(char ch)
        {
            return ((ch == ' ') || ((ch >= '\x0009') && (ch <= '\x000d')));
        }

        /// <summary>
        /// Return true if the character is Unicode whitespace, including the zero width space and the byte order mark.
        /// </summary>
        public static bool IsUnicodeSpace(char ch)
        {
            switch (ch)
            {
                case '\x0009':
                case '\x000a':
                case '\x000b':
                case '\x000c':
                case '\x000d':
                case '\x0020':
                case '\x0085':
                case '\x00a0':
                case '\x1680':
                case '\x180e':
                case '\x2028':
                case '\x2029':
                case '\x202f':
                case '\x205f':
                case '\x3000':
                case '\xfeff':
                    return true;
            }
            // This covers the range from en quad to zero width space, which includes the zero
            // width space.
            return ((ch >= '\x2000') && (ch <= '\x200b'));
        }

        /// <summary>
        /// Find the next non-whitespace character at or after idx, or -1. O(n)
        /// </summary>
        public static int IndexOfNonSpace(string str, int idx)
        {
            for (var lenOut = str.Length; idx < lenOut; ++idx)
            {
                if (!IsUnicodeSpace(str[idx])) return idx;
            }
            return -1;
        }

        /// <summary>
        /// Escape an arbitrary unicode string for use as a command line argument.
        /// If (make_safe), shell metacharacters are escaped as well.
        /// </summary>
        public static string EscapeArgument(string str, bool make_safe)
        {
            StringBuilder dOut = null;
            return EscapeArgumentInto(ref dOut, str, make_safe) ?? dOut.ToString();
        }

        /// <summary>
        /// Escape an arbitrary unicode string for use as a command line argument.
        /// If (make_safe), shell metacharacters are escaped as well.
        /// Return the string itself if it was not written to outstr, otherwise null.
        /// </summary>
        public static string? EscapeArgumentInto(ref StringBuilder? outstr, string str, bool make_safe)
        {
            var len_before = outstr == null ? 0 : outstr.Length;

            var space_hit = false;
            int ichk = -1, already_sofar = 0;
            for (int nc = 0; nc < str.Length; ++nc)
            {
                switch (str[nc])
                {
                    case '\\':
                        if (ichk < 0) ichk = nc;
                        continue;
                    case '"':
                        if (outstr == null) outstr = new StringBuilder(str.Length + (make_safe ? 6 : 3));
                        // The opening quote is written only once, while nothing has been appended
                        // past len_before. In make_safe mode it is the caret-escaped ^"^"^" form,
                        // so cmd.exe does not treat the quote as ending a quoted run.
                        if (len_before >= outstr.Length) outstr.Append(make_safe ? "^\"^\"^\"" : "\"");
                        // This copies the text since the last flush. already_sofar is set to nc
                        // rather than nc + 1, so the quote itself goes out again with the next
                        // flush. That is how a quote becomes a run of quotes in the output.
                        outstr.Append(str, already_sofar, nc - already_sofar);
                        // Backslashes that directly precede a quote are written a second time, so
                        // each one is doubled. The quote then stays literal under the usual argv
                        // parsing rules, for example a\"b gains an extra backslash pair before the
                        // quote.
                        if (ichk >= 0)
                        {
                            outstr.Append(str, ichk, nc - ichk);
                            ichk = -1;
                        }
                        // An embedded quote is written as a tripled quote, or in make_safe mode as
                        // caret-escaped quotes, so a reader of the argument sees one literal
                        // quote.
                        outstr.Append(make_safe ? "^\"^\"^\"" : "\"\"\"");
                        already_sofar = nc;
                        continue;
                    case '!':
                    case '%':
                    case '&':
                    case '(':
                    case ')':
                    case '<':
                    case '>':
                    case '^':
                    case '|':
                        // A cmd.exe metacharacter gets a caret in front of it only when make_safe
                        // is set. already_sofar = nc leaves the character itself to be copied by
                        // the next flush.
                        if (make_safe)
                        {
                            if (outstr == null) outstr = new StringBuilder(str.Length + 5);
                            if (len_before >= outstr.Length) outstr.Append("^\"^\"^\"");
                            outstr.Append(str, already_sofar, nc - already_sofar);
                            outstr.Append('^');
                            already_sofar = nc;
                        }
                        // Any character other than a backslash ends a run of backslashes, so only
                        // trailing or pre-quote runs are ever doubled.
                        ichk = -1;
                        continue;
                    case '\n':
                        if (make_safe)
                        {
                            if (outstr == null) outstr = new StringBuilder(str.Length + 6);
                            if (len_before >= outstr.Length) outstr.Append("^\"^\"^\"");
                            outstr.Append(str, already_sofar, nc - already_sofar);
                            // In make_safe mode a caret before the newline stops cmd.exe from
                            // ending the command there. The newline is appended here and again by
                            // the next flush, because already_sofar is left at nc.
                            outstr.Append('^').Append(str[nc]);
                            already_sofar = nc;
                        }
                        space_hit = true;
                        ichk = -1;
                        continue;
                    case '\r':
                        if (make_safe)
                        {
                            // A lone CR goes through the newline handling. A CR LF pair gets one
                            // caret in front of both characters, and nc skips past the LF.
                            if (!((nc + 1 < str.Length) && (str[nc + 1] == '\n')))
                            {
                                goto case '\n';
                            }
                            if (outstr == null) outstr = new StringBuilder(str.Length + 7);
                            if (len_before >= outstr.Length) outstr.Append("^\"^\"^\"");
                            outstr.Append(str, already_sofar, nc - already_sofar);
                            outstr.Append('^').Append(str, nc, 2);
                            already_sofar = nc;
                            ++nc;
                        }
                        space_hit = true;
                        ichk = -1;
                        continue;
                    case '\t':
                    case '\xb':
                    case '\xc':
                    case ' ':
                    // Character 160, the non-breaking space, is counted as whitespace. Any
                    // whitespace forces the argument to be quoted.
                    case (char)160:
                        space_hit = true;
                        ichk = -1;
                        continue;
                    default:
                        ichk = -1;
                        continue;
                }
            }

            // Nothing has been written yet, so the input needed no per-character escaping. It is
            // returned unchanged when there is no space, or wrapped in plain quotes when no
            // trailing backslashes need doubling.
            if (outstr == null)
            {
                if (!space_hit) return str;
                if (ichk < 0) return "\"" + str + "\"";
                // When quotes are added only for spaces, make_safe is cleared so the closing quote
                // matches the plain opening quote.
                make_safe = false;
                outstr = new StringBuilder(str.Length + (str.Length - ichk) + 2);
                outstr.Append('\"');
            }
            else
            {
                // The builder was passed in but nothing was written for this string and there is
                // no space, so the raw text is appended and null tells the caller to read the
                // builder.
                if (len_before >= outstr.Length && !space_hit)
                {
                    outstr.Append(str);
                    return null;
                }
                // The capacity is reserved for the remaining text, the doubled trailing
                // backslashes and the closing quote or quotes. The result is clamped at
                // int.MaxValue so the addition cannot overflow.
                var extra = str.Length - already_sofar + (ichk < 0 ? 0 : str.Length - ichk)
                    + ((len_before >= outstr.Length) || make_safe ? 2 : 1);
                extra = (outstr.Length > int.MaxValue - extra) ? int.MaxValue : outstr.Length + extra;
                if (outstr.Capacity < extra) outstr.Capacity = extra;
                if (len_before >= outstr.Length)
                {
                    make_safe = false;
                    outstr.Append('\"');
                }
            }

            outstr.Append(str, already_sofar, str.Length - already_sofar);
            // Trailing backslashes are doubled so that they do not escape the closing quote.
            if (ichk >= 0) outstr.Append(str, ichk, str.Length - ichk);
            outstr.Append(make_safe ? "^\"^\"^\"" : "\"");
            return null;
        }

        /// <summary>
        /// Return the name of a Windows status or exception code, or null if the code is unknown.
        /// </summary>
        public static string HResultMessage(uint code)
        {
            return code switch
            {
                0x80U => "0x00000080",
                0xc0U => "0x000000C0",
                0x102U => "0x00000102",
                0x103U => "0x00000103",
                0x10001U => "0x00010001",
                0x10002U => "0x00010002",
                0x40000005U => "0x40000005",
                0x40000015U => "0x40000015",
                0x40010003U => "0x40010003",
                0x40010004U => "0x40010004",
                0x40010005U => "0x40010005",
                0x40010006U => "0x40010006",
                0x40010007U => "0x40010007",
                0x40010008U => "0x40010008",
                0x40010009U => "0x40010009",
                0x80000001U => "0x80000001",
                0x80000002U => "0x80000002",
                0x80000003U => "EXCEPTION_BREAKPOINT",
                0x80000004U => "EXCEPTION_SINGLE_STEP",
                0x80000026U => "EXCEPTION_MSA_OUT_OF_SPACE",
                0x80000029U => "STATUS_STACK_BUFFER_OVERRUN",
                0x80010001U => "0x80010001",
                0xc0000005U => "EXCEPTION_ACCESS_VIOLATION",
                0xc0000006U => "EXCEPTION_IN_PAGE_ERROR",
                0xc0000008U => "EXCEPTION_INVALID_HANDLE",
                0xc000000dU => "0xC000000D",
                0xc0000017U => "EXCEPTION_NO_MEMORY",
                0xc000001dU => "EXCEPTION_ILLEGAL_INSTRUCTION",
                0xc0000025U => "EXCEPTION_NONCONTINUABLE_EXCEPTION",
                0xc0000026U => "EXCEPTION_INVALID_DISPOSITION",
                0xc000008cU => "EXCEPTION_ARRAY_BOUNDS_EXCEEDED",
                0xc000008dU => "0xC000008D",
                0xc000008eU => "0xC000008E",
                0xc000008fU => "0xC000008F",
                0xc0000090U => "0xC0000090",
                0xc0000091U => "0xC0000091",
                0xc0000092U => "0xC0000092",
                0xc0000093U => "0xC0000093",
                0xc0000094U => "EXCEPTION_INT_DIVIDE_BY_ZERO",
                0xc0000095U => "EXCEPTION_INT_OVERFLOW",
                0xc0000096U => "EXCEPTION_PRIV_INSTRUCTION",
                0xc00000fdU => "EXCEPTION_STACK_OVERFLOW",
                0xc0000135U => "0xC0000135",
                0xc0000138U => "0xC0000138",
                0xc0000139U => "0xC0000139",
                0xc000013aU => "STATUS_CONTROL_C_EXIT",
                0xc0000142U => "EXCEPTION_DLL_INIT_FAILED",
                0xc00002b4U => "0xC00002B4",
                0xc00002b5U => "0xC00002B5",
                0xc00002c9U => "0xC00002C9",
                0xc0000374U => "EXCEPTION_HEAP_CORRUPTION",
                0xc0000409U => "EXCEPTION_STACK_BUFFER_OVERRUN",
                0xc0000417U => "0xC0000417",
                0xc0000420U => "EXCEPTION_INVALID_CRUNTIME_PARAMETER",
                0xc015000fU => "0xC015000F",
                0xc0150010U => "0xC0150010",
                _ => null,
            };
        }

        /// <summary>
        /// Search for letter in a small sorted array.
        /// </summary>
        public static int BinarySearchChar(string buffer, int getstart, int count, char letter)
        {
            if (count <= 0) return ~getstart;
            var lo = getstart;
            var hi = getstart + count - 1;
            do
            {
                // The range is capped near int.MaxValue by the string length, so hi + lo cannot
                // overflow here.
                var i = (hi + lo) / 2;
                if (letter > buffer[i])
                    lo = i + 1;
                else if (letter < buffer[i])
                    hi = i - 1;
                else
                    return i;
            } while (lo <= hi);
            return ~lo;
        }

        /// <summary>
        /// Search for an item in a small sorted list, or Comparer&lt;T&gt;.Default.Compare if comp==null.
        /// </summary>
        public static int BinarySearchList<T>(this IList<T> list, T item, Func<T, T, int>? comp)
        {
            var lo = 0;
            var hi = list.Count - 1;
            if (lo > hi) return ~lo;
            var comparer = comp == null ? Comparer<T>.Default : null;
            while (true)
            {
                var i = (hi + lo) / 2;
                // Only one of comp and comparer is non-null, and the choice is made once before
                // the loop.
                var c = comp != null ? comp(item, list[i]) : comparer!.Compare(item, list[i]);
                if (c == 0) return i;
                if (c < 0)
                    hi = i - 1;
                else if (c > 0)
                    lo = i + 1;
                if (lo > hi) return ~lo;
            };
        }

        /// <summary>
        /// Wrapper around String.Replace() to handle multiple chars.
        /// </summary>
        public static string ReplaceChars(string str, char[] chars, char replacement)
        {
            if (chars.Length == 0) return str;
            if (chars.Length == 1) return str.Replace(chars[0], replacement);
            var last = str.LastIndexOfAny(chars);
            if (last < 0) return str;
            // The search for a first hit stops before last. When there is no earlier hit, only the
            // single character at last needs replacing.
            var first = str.IndexOfAny(chars, 0, last);
            if (first < 0) return str.Replace(str[last], replacement);
            var sb = new StringBuilder(str);
            var len = last + 1 - first;
            // Each replacement is limited to the span from the first hit to the last, so the rest
            // of the builder is not scanned.
            foreach (var tf in chars) sb.Replace(tf, replacement, first, len);
            return sb.ToString();
        }

        /// <summary>
        /// Wrapper around String.Substring().Replace() to handle multiple chars.
        /// </summary>
        public static string SubstringReplaceChars(string str, int start, int length, char[] chars, char replacement)
        {
            if (chars.Length == 0 || length <= 0 || start < 0 || (start + length > str.Length))
                return str.Substring(start, length);
            if (chars.Length == 1) return str.Substring(start, length).Replace(chars[0], replacement);
            var last = str.LastIndexOfAny(chars, start + length - 1, length);
            if (last < 0) return str.Substring(start, length);
            var first = str.IndexOfAny(chars, start, last - start);
            if (first < 0) return str.Substring(start, length).Replace(str[last], replacement);
            var sb = new StringBuilder(str, start, length, length);
            length = last + 1 - first;
            first -= start;
            foreach (var tf in chars) sb.Replace(tf, replacement, first, length);
            return sb.ToString();
        }

        /// <summary>
        /// Replace every occurrence of find in arr with repl.
        /// </summary>
        public static byte[] ReplaceBytes(byte[] arr, byte[] find, byte[] repl)
        {
            if (arr.Length < find.Length || find.Length == 0) return arr;

            int i, j;
            var l = new List<byte>((int)(arr.Length * 1.1));                 //list to hold our bytes, with estimated capacity
            bool found;

            i = 0;
            var max = arr.Length - find.Length + 1;
            for (i = 0; i < max; ++i)
            {
                //comparison loop
                found = true;

                for (j = 0; j < find.Length; ++j)
                {
                    found = (arr[i + j] == find[j]);
                    if (!found) break;
                }

                if (found)
                {
                    //add repl
                    l.AddRange(repl);
                    // After a match, i jumps past the matched bytes, so matches never overlap. For
                    // example, finding "aa" in "aaa" replaces once and keeps the final 'a'.
                    i += find.Length - 1;
                    continue;
                }

                l.Add(arr[i]);                //no match, just add to our list
            }

            // These are the last find.Length - 1 bytes, which are too short to start a match.
            for (; i < arr.Length; ++i) l.Add(arr[i]);                     //add the last few on

            return l.ToArray();
        }

        /// <summary>
        /// Transform each point in the array by the matrix.
        /// </summary>
        public static void TransformPoints(AffineMatrix3 matrix, PointD[] points)
        {
            var e = points.Length;
            for (var i = 0; i < e; ++i) points[i] = matrix.TransformPoint(points[i]);
        }

        /// <summary>
        /// Transform each point in the array by the transform of the handle.
        /// </summary>
        public static void TransformPointsByMatrix(NativeHandle handle, PointD[] points)
        {
            int i;
            double x, y;

            var m11 = 1.0;
            var m12 = 0.0;
            var m21 = 0.0;
            var m22 = 1.0;
            var dx = 0.0;
            var dy = 0.0;
            handle.GetTransform(ref m11, ref m12, ref m21, ref m22, ref dx, ref dy);

            var e = points.Length;
            for (i = 0; i < e; ++i)
            {
                x = points[i].X;
                y = points[i].Y;

                points[i].X = (m11 * x) + (m21 * y) + dx;
                points[i].Y = (m12 * x) + (m22 * y) + dy;
            }
        }

        /// <summary>
        /// Invariant int.TryParse.
        /// </summary>
        public static bool TryParseInt(string s, out int n)
        {
            return int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Invariant uint.TryParse.
        /// </summary>
        public static bool TryParseUInt(string s, out uint n)
        {
            return uint.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Invariant long.TryParse.
        /// </summary>
        public static bool TryParseLong(string s, out long n)
        {
            return long.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Invariant double.TryParse.
        /// </summary>
        public static bool TryParseDouble(string s, out double n)
        {
            return double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Case-insensitive Enum.TryParse with alias fallbacks.
        /// </summary>
        public static bool TryParseEnum<T>(string s, KeyValuePair<string, T>[]? aliases, ref T value) where T : struct, IConvertible
        {
            if (Enum.TryParse(s, true, out value)) return true;
            if (aliases != null)
            {
                for (var i = 0; i < aliases.Length; ++i)
                {
                    if (s.Equals(aliases[i].Key, StringComparison.OrdinalIgnoreCase))
                    {
                        value = aliases[i].Value;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Invariant int.TryParse.
        /// </summary>
        public static bool TryParseInt(ReadOnlySpan<char> s, out int n)
        {
            return int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Invariant uint.TryParse.
        /// </summary>
        public static bool TryParseUInt(ReadOnlySpan<char> s, out uint n)
        {
            return uint.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Invariant long.TryParse.
        /// </summary>
        public static bool TryParseLong(ReadOnlySpan<char> s, out long n)
        {
            return long.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Invariant double.TryParse.
        /// </summary>
        public static bool TryParseDouble(ReadOnlySpan<char> s, out double n)
        {
            return double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out n);
        }

        /// <summary>
        /// Case-insensitive Enum.TryParse with alias fallbacks.
        /// </summary>
        public static bool TryParseEnumSpan<T>(ReadOnlySpan<char> s, KeyValuePair<string, T>[]? aliases, ref T value) where T : struct, IConvertible
        {
            if (Enum.TryParse(s, true, out value)) return true;
            if (aliases != null)
            {
                for (var i = 0; i < aliases.Length; ++i)
                {
                    if (s.Equals(aliases[i].Key.AsSpan(), StringComparison.OrdinalIgnoreCase))
                    {
                        value = aliases[i].Value;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Parse a PDF date string.
        /// </summary>
        public static DateTime ParsePdfDate(string str, bool preferZforutc)
        {
            if ((String.IsNullOrEmpty(str)) || (str.IndexOf("D:D:", StringComparison.Ordinal) >= 0)) return new DateTime();
            int loc = 0;
            // Any colon that is not directly after a D makes the whole date invalid, and the
            // default DateTime is returned. The loop starts its search at index 1, so a colon at
            // index 0 is not checked.
            while ((loc = str.IndexOf(':', loc + 1)) >= 1)
            {
                if (str[loc - 1] != 'D') return new DateTime();
            }
            // PDF offsets such as +05'30' use apostrophes. They are turned into colons here so the
            // offset patterns can match.
            str = str.Replace('\'', ':');
            int zloc = str.IndexOf('Z');
            if (zloc >= 0)
            {
                for (int i = zloc; ++i < str.Length;)
                {
                    if (!IsAsciiWhitespace(str[i]))
                    {
                        // After a Z, only whitespace and digits may follow. The text from the Z on
                        // is then dropped and the date is parsed as universal time.
                        if ((str[i] < '0') || (str[i] > '9')) if (str[i] != ':') return new DateTime();
                    }
                }
                str = str.Substring(0, zloc);
            }
            else
            {
                if (DateTime.TryParseExact(str, new string[]
                {
                    "'D'yyyyMMddHHmmss'+'hh':'mm'", "'D'yyyyMMddHHmmss'+'hh'''mm''", "'D'yyyyMMddHHmmss'-'hh':'mm'", "'D'yyyyMMddHHmmss'-'hh'''mm''",
                    "'D'yyyyMMddHHmmss 'GMT'+hh':'mm'", "'D'yyyyMMddHHmmss 'GMT'+hh'''mm''", "'D'yyyyMMddHHmmss 'GMT'-hh':'mm'", "''D'yyyyMMddHHmmss 'GMT'-hh'''mm'",
                    "'D'yyyyMMddHH':'mm':'ss'.'fffffff'UTC'+hh':'mm'", "'D'yyyyMMddHH':'mm':'ss'.'fffffff'UTC'+hh'''mm''", "'D'yyyyMMddHH':'mm':'ss'.'fffffff'UTC'-hh':'mm'", "'D'yyyyMMddHH':'mm':'ss'.'fffffff'UTC'-hh'''mm''",
                    "'D:'yyMMddHH':'mm':'ss'+'hh':'mm'", "'D:'yyMMddHH':'mm':'ss'+'hh'''mm''", "'D:'yyMMddHH':'mm':'ss'-'hh':'mm'", "'D:'yyMMddHH':'mm':'ss'-'hh'''mm''",
                    "''D:'yyyyMMddHH':'mm':'ss'+'hh':'mm'", "''D:'yyyyMMddHH':'mm':'ss'+'hh'''mm''", "''D:'yyyyMMddHH':'mm':'ss'-'hh':'mm'", "''D:'yyyyMMddHH':'mm':'ss'-'hh'''mm''",
                    "'Date: 'ddd', 'dd' 'MMM' 'yyyy' 'HH':'mm':'ss' 'zz00", "'Date: 'ddd', 'dd' 'MMM' 'yyyy' 'HH':'mm':'ss 'UT'", "ddd', 'dd' 'MMM' 'yyyy' 'HH':'mm':'ss' 'zz00", "ddd', 'dd' 'MMM' 'yyyy' 'HH':'mm':'ss 'UT'"
                }, DateTimeFormatInfo.InvariantInfo, (preferZforutc ? DateTimeStyles.None : DateTimeStyles.AdjustToUniversal)
                    | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AllowWhiteSpaces, out DateTime bothlocal)) return bothlocal;
            }
            // The fallback patterns are tried when no offset form matched. If this also fails,
            // parsed is the default DateTime, which is what gets returned.
            DateTime.TryParseExact(str, new string[] 
            {
                "'D'yyyyMMddHHmmss'Z'", "'D'yyyyMMddHHmmss", "'D'yyyyMMddHHmm", "'D'yyyyMMddHH", "'D'yyyyMMdd", "'D'yyyyMM", "'D'yyyy",
                "''D'yyyyMMddHHmmss'Z'", "''D'yyyyMMddHHmmss", "D:yyyyMMddHHmmss", "yyyyMMddHHmmss", "yyyyMMdd"
            }, CultureInfo.InvariantCulture, (zloc < 0 ? DateTimeStyles.None : DateTimeStyles.AssumeUniversal)
                | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AllowWhiteSpaces, out DateTime parsed);
            return parsed;
        }

        /// <summary>
        /// Format a date as a PDF date string, without quotes, using the invariant culture.
        /// </summary>
        public static string FormatDateWithOffset(DateTime possd)
        {
            switch (possd.Kind)
            {
                case DateTimeKind.Utc:
                    return String.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmss}Z", possd);
                case DateTimeKind.Local:
                    // The offset is the local time minus the same moment in UTC. For example,
                    // 14:00 local at UTC+02:00 gives hours 2 and minutes 0.
                    var tz = possd.Subtract(possd.ToUniversalTime());
                    if (tz == TimeSpan.Zero) return string.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmss}Z", possd);
                    return string.Format(CultureInfo.InvariantCulture, "D:{0:yyyyMMddHHmmss}{1}{2:00}'{3:00}'", possd,
                        tz < TimeSpan.Zero ? "-" : "+", Math.Abs(tz.Hours), Math.Abs(tz.Minutes));
                default:
                    return String.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmss}", possd);
            }
        }

        /// <summary>
        /// Return true if buf starts with zsmatch.
        /// </summary>
        public static bool MatchesStringAt(IntPtr buf, uint lenbuf, string zsmatch)
        {
            if (lenbuf < zsmatch.Length) return false;
            for (int i = 0; i < zsmatch.Length; ++i)
            {
                if (NativeInterop.ReadByteAt(buf, i) != zsmatch[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Return true if buf starts with zsmatch.
        /// </summary>
        public static bool StartsWithBytes(byte[] buf, string zsmatch)
        {
            if (buf.Length < zsmatch.Length) return false;
            for (int i = 0; i < zsmatch.Length; ++i)
            {
                if (buf[i] != zsmatch[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Find the start of zsneedle in buf, or -1.
        /// </summary>
        public static int IndexOfBytes(byte[] buf, string zsneedle)
        {
            return IndexOfBytesInRange(buf, zsneedle, 0, buf.Length);
        }

        /// <summary>
        /// Find the start of zsneedle in [start,+len) in buf, or -1.
        /// </summary>
        public static int IndexOfBytesInRange(byte[] buf, string zsneedle, int start, int len)
        {
            // An empty needle counts as matching at index 0.
            if (zsneedle.Length <= 0) return 0;
            if (len < zsneedle.Length) return -1;
            int maxplus = (start + len) - zsneedle.Length + 1;
            byte fchar = (byte)zsneedle[0];
            // maxplus is the first index that is too late for a match to start. The first-byte
            // search only covers candidate start positions.
            int at = Array.IndexOf(buf, fchar, start, maxplus - start);
            if (zsneedle.Length <= 1) return at;
            while (at >= 0)
            {
                int i = 1;
                for (; i < zsneedle.Length; ++i) if (buf[at + i] != zsneedle[i]) break;
                if (i >= zsneedle.Length) return at;
                ++at;
                at = Array.IndexOf(buf, fchar, at, maxplus - at);
            }
            return -1;
        }

        /// <summary>
        /// Return true if the extension of fileName matches the extension of any entry in the array, ignoring case.
        /// </summary>
        public static bool ExtensionMatchesAny(string fileName, string[] fileNames)
        {
            var noext = GetExtension(fileName);
            for (int i = 0; i < fileNames.Length; ++i)
            {
                if (GetExtension(fileNames[i]).Equals(noext, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>
        /// Return the extension of fileName without the dot, string.Empty if there is none, or null for null.
        /// </summary>
        public static string? GetExtension(string? fileName)
        {
            if (fileName == null) return null;
            // A separator or colon that comes after the last dot means the name has no extension.
            // For example, "a.b/c" gives an empty string.
            var index = fileName.LastIndexOfAny(new char[] { '.', '\\', '/', ':' });
            if ((index >= 0) && (fileName[index] == '.')) return fileName.Substring(index + 1);
            return string.Empty;
        }

        /// <summary>
        /// Return the part of fileName after the last path separator or colon, or null for null.
        /// </summary>
        public static string? GetFileName(string? fileName)
        {
            if (fileName == null) return null;
            var slash = fileName.LastIndexOfAny(new char[] { '\\', '/', ':' });
            if (slash >= 0) return fileName.Substring(slash + 1);
            return fileName;
        }

        /// <summary>
        /// Return the part of fileName after the last path separator or colon, or null for null.
        /// </summary>
        public static string? GetFileNameFromPath(string? fileName)
        {
            if (fileName == null) return null;
            var slash = fileName.LastIndexOfAny(new char[] { '\\', '/', ':' });
            if (slash >= 0) return fileName.Substring(slash + 1);
            return fileName;
        }

        /// <summary>
        /// Return a description of buf including its first 16 bytes.
        /// </summary>
        public static string DescribeBytes(byte[] buf)
        {
            using (var stream = new MemoryStream(buf))
            {
                return DescribeStream(stream);
            }
        }

        /// <summary>
        /// Return a description of stream including its first 16 bytes.
        /// </summary>
        public static string DescribeStream(Stream stream)
        {
            return DescribeStreamPrefix(stream, 16);
        }

        /// <summary>
        /// Return a string of stream details and binary data.
        /// </summary>
        public static string DescribeStreamPrefix(Stream stream, int lim)
        {
            var pos = stream.Position;
            int b = 0;

            string zsRet = String.Empty;
            string zsArrVal = String.Empty;
            zsRet = "Stream Position: " + pos.ToString() + " Length displayed: " + stream.Length.ToString() + ".";
            stream.Position = 0;
            // lim shrinks to the stream length, so a short stream is read fully and the
            // end-of-data message applies.
            if (stream.Length < lim) lim = (int)stream.Length;
            for (int i = 1; i <= lim; ++i)
            {
                b = stream.ReadByte();
                zsArrVal = zsArrVal + b.ToString();
                if (i != lim) zsArrVal = zsArrVal + ",";
            }
            // The original position is restored, so describing a stream does not disturb readers.
            stream.Position = pos;

            if (lim == stream.Length) return zsRet + " Buffer: {" + zsArrVal + "}. Stream ends with this data.";
            return zsRet + " Buffer: {" + zsArrVal + "}. Stream has more data.";
        }

        /// <summary>
        /// Return a short explanation of how two streams differ, or string.Empty if they have the same content.
        /// Both positions are restored when the streams match.
        /// </summary>
        public static string CompareStreams(Stream ust1, Stream ust2)
        {
            if (ust1.Length != ust2.Length)
            {
                return "Stream Lengths Differ: " + ust1.Length.ToString() + "," + ust2.Length.ToString() + ".";
            }
            long i, e = ust1.Length;
            var pos1 = ust1.Position; var pos2 = ust2.Position;
            // Both streams are read from the start. Positions are restored only when the contents
            // match, and are left where reading stopped when they differ.
            ust1.Position = ust2.Position = 0;
            for (i = 0; i < e; ++i)
            {
                if (ust1.ReadByte() != ust2.ReadByte()) return "Stream Bytes Differ: " + i.ToString() + ".";
            }
            ust1.Position = pos1; ust2.Position = pos2;
            return String.Empty;
        }

        /// <summary>
        /// Read a stream as text, with an explicit code page. Unlike StreamReader(stream, encoding).ReadToEnd(),
        /// the stream position is returned to its original value afterwards.
        /// </summary>
        public static string ReadTextWithEncoding(Stream stream, int codepage)
        {
            var pos = stream.Position;
            var len = stream.Length - pos;
            // Reads go in blocks of up to 32 KB, starting from the current position rather than
            // from 0.
            var s = new byte[Math.Min(0x8000, len)];
            var read = stream.Read(s, 0, s.Length);
            var encoding = CodePagesEncodingProvider.Instance.GetEncoding(codepage) ?? Encoding.GetEncoding(codepage);
            if (read >= len)
            {
                stream.Position = pos;
                return encoding.GetString(s, 0, read);
            }
            else
            {
                if (read <= 0) throw IGException.Create("ajol");
                // The char buffer is sized for a full block, so any one block decodes in a single
                // call.
                var c = new char[encoding.GetMaxCharCount(s.Length)];
                var decoder = encoding.GetDecoder();
                var sb = new StringBuilder();
                do
                {
                    // The decoder carries a partial multibyte sequence over to the next block. The
                    // flush flag is set only on the last block, when read covers what remains.
                    var decoded = decoder.GetChars(s, 0, read, c, 0, read >= len);
                    sb.Append(c, 0, decoded);
                    if (read >= len)
                    {
                        stream.Position = pos;
                        return sb.ToString();
                    }
                    len -= read;
                    read = stream.Read(s, 0, s.Length);
                } while (read > 0);
                // The stream ended before the expected length was read.
                throw IGException.Create("ajol");
            }
        }

        /// <summary>
        /// Read a UTF-8 string from a pointer.
        /// </summary>
        public static string PointerToString(IntPtr ptr)
        {
            return NativeInterop.ReadUtf8String(ptr);
        }

        /// <summary>
        /// Encode a UTF-8 string, optionally with preamble.
        /// </summary>
        public static byte[] GetUtf8Bytes(string text, bool forcepreamble)
        {
            byte[] bytes;
            if (forcepreamble)
            {
                bool ascii = true;
                foreach (var ch in text)
                {
                    if (ch > 127)
                    {
                        ascii = false;
                        break;
                    }
                }
                // Pure ASCII text never gets a byte order mark, even when forcepreamble is set.
                if (ascii)
                {
                    forcepreamble = false;
                }
            }
            if (!forcepreamble)
            {
                bytes = Encoding.UTF8.GetBytes(text);
            }
            else
            {
                var pre = Encoding.UTF8.GetPreamble();
                bytes = new byte[pre.Length + Encoding.UTF8.GetByteCount(text)];
                Array.Copy(pre, bytes, pre.Length);
                Encoding.UTF8.GetBytes(text, 0, text.Length, bytes, pre.Length);
            }
            return bytes;
        }

        /// <summary>
        /// Encode a UTF-8 string, optionally with preamble, and write it to a stream.
        /// </summary>
        public static void WriteUtf8(string text, bool forcepreamble, Stream output)
        {
            if (forcepreamble)
            {
                var ascii = true;
                foreach (var ch in text)
                {
                    if (ch > 127)
                    {
                        ascii = false;
                        break;
                    }
                }
                if (ascii)
                {
                    forcepreamble = false;
                }
            }
            if (forcepreamble)
            {
                var pre = Encoding.UTF8.GetPreamble();
                output.Write(pre, 0, pre.Length);
            }
            var bytes = Encoding.UTF8.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Convert a numeric value to a hex string.
        /// </summary>
        public static string FormatPointer(IntPtr n)
        {
            return n.ToString("x", NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Return a function pointer for a delegate, or IntPtr.Zero.
        /// </summary>
        public static IntPtr GetFunctionPointer(Delegate del)
        {
            if (del != null) return NativeInterop.GetFunctionPointerForDelegate(del);
            return IntPtr.Zero;
        }

        /// <summary>
        /// Return a diagnostic representation of a delegate's function pointer.
        /// </summary>
        public static string FormatFunctionPointer(Delegate del)
        {
            if (del != null) return FormatPointer(NativeInterop.GetFunctionPointerForDelegate(del));
            return "null";
        }

        /// <summary>
        /// Convert a hex string from zs[str,+len] into ptr.
        /// </summary>
        public static bool TryParseHexPointer(string? text, int str, int len, out IntPtr ptr)
        {
            var end = str + len;
            if (text == null || str < 0 || len <= 0 || end > text.Length)
            {
                ptr = IntPtr.Zero;
                return false;
            }
            ulong val = 0;
            while (str < end)
            {
                var ch = text[str];
                // Digits accumulate with 16 * val in unsigned arithmetic. More than 16 hex digits
                // wrap around rather than fail.
                if ((ch >= '0') && (ch <= '9')) val = ((ulong)(ch - '0')) + (16 * val);
                else if ((ch >= 'A') && (ch <= 'F')) val = ((ulong)(ch - 'A' + 10)) + (16 * val);
                else if ((ch >= 'a') && (ch <= 'f')) val = ((ulong)(ch - 'a' + 10)) + (16 * val);
                else
                {
                    ptr = IntPtr.Zero;
                    return false;
                }
                ++str;
            }
            ptr = new IntPtr((long)val);
            return true;
        }

        /// <summary>
        /// Escape the delimiter in a string.
        /// </summary>
        public static string? Escape(string text, char delimiter, ref char[]? escapeChars)
        {
            return EscapeRange(text, 0, text.Length, delimiter, ref escapeChars);
        }

        /// <summary>
        /// Escape the delimiter in a range of a string.
        /// </summary>
        public static string? EscapeRange(string text, int start, int length, char delimiter, ref char[]? escapeChars)
        {
            var sb = EscapeCore(null, text, start, length, delimiter, ref escapeChars);
            return sb == null ? text.Substring(start, length) : sb.ToString();
        }

        /// <summary>
        /// Escape the delimiter in a string and append the result to sb.
        /// </summary>
        public static void EscapeAppend(StringBuilder sb, string text, char delimiter, ref char[]? escapeChars)
        {
            EscapeAppendRange(sb, text, 0, text.Length, delimiter, ref escapeChars);
        }

        /// <summary>
        /// Escape the delimiter in a range of a string and append the result to sb.
        /// </summary>
        public static void EscapeAppendRange(StringBuilder sb, string text, int start, int length, char delimiter, ref char[]? escapeChars)
        {
            if (EscapeCore(sb, text, start, length, delimiter, ref escapeChars) == null) sb.Append(text, start, length);
        }

        /// <summary>
        /// Meat of the escape methods.
        /// Return null if no replace was necessary.
        /// </summary>
        private static StringBuilder? EscapeCore(StringBuilder? sbIn, string text, int start, int length, char delimiter, ref char[]? escapeChars)
        {
            var end = start + length;
            // When the range runs past the end of the string, null is returned with nothing escaped.
            if (text.Length < end) return null;
            if (escapeChars == null) escapeChars = new char[] { delimiter, (char)26 };
            var at = text.IndexOfAny(escapeChars, start, length);
            // A match at index 0 is treated like a match on the delimiter itself. Otherwise, when
            // the first hit is the escape character, this still looks for a real delimiter later
            // in the range. When there is none, null means no escaping is needed. An input that
            // holds only escape characters is therefore left as it is.
            if (((at > 0) && (text[at] != delimiter) ? text.IndexOf(delimiter, at + 1, end - (at + 1)) : at) < 0) return null;
            StringBuilder? sb = sbIn ?? new StringBuilder();
            // A leading character 26 marks the text as escaped, and Unescape looks for it. A
            // delimiter becomes two 26s, and a literal 26 becomes c between two 26s.
            sb.Append((char)26);
            do
            {
                sb.Append(text, start, at - start);
                sb.Append(text[at] == delimiter ? "\x1a\x1a" : "\u001Ac\u001A");
                start = at + 1;
                at = text.IndexOfAny(escapeChars, start, end - start);
            } while (at >= 0);
            sb.Append(text, start, end - start);
            return sb;
        }

        /// <summary>
        /// Undo the escaping of one split part.
        /// </summary>
        private static string Unescape(string str, string delimiter, ref char[]? markerChars)
        {
            if (str.Length <= 0 || str[0] != (char)26) return str;
            if (markerChars == null) markerChars = new char[] { (char)26 };
            var spl = str.Split(markerChars);
            // Splitting on character 26 gives an empty first part before the marker. After that,
            // even indexes from 2 on hold the code that follows each 26. An empty code restores
            // the delimiter; any other code restores a literal 26.
            for (var i = 2; i < spl.Length; i += 2)
            {
                str = spl[i];
                if (str.Length <= 0) spl[i] = delimiter;
                else spl[i] = "\x1a";
            }
            return string.Concat(spl);
        }

        /// <summary>
        /// Lazily split a string on one character and unescape each part.
        /// </summary>	
        public static IEnumerable<string> SplitLazy(string str, string delim, char[][] markerCache, int markerCacheIndex)
        {
            if (str.Length <= 0) yield break;
            int i, j;
            for (i = 0; ; i = j + 1)
            {
                j = str.IndexOf(delim[0], i);
                // markerCache[markerCacheIndex] caches the split-character array across calls, so it is written back
                // through ref.
                yield return Unescape(j < 0 ? str.Substring(i) : str.Substring(i, j - i), delim, ref markerCache[markerCacheIndex]);
                if (j < 0) yield break;
            }
        }

        /// <summary>
        /// Split a string on the first character of delim and unescape each part.
        /// </summary>	
        public static string[] SplitUnescape(string str, string delim)
        {
            if (str.Length <= 0) return new string[0];
            char[]? markerChars = null;
            var spl = str.Split(delim[0], StringSplitOptions.None);
            for (var i = 0; i < spl.Length; ++i)
            {
                spl[i] = Unescape(spl[i], delim, ref markerChars);
            }
            return spl;
        }

        /// <summary>
        /// Split a string on the first character of delim into alternating numbers and unescaped texts.
        /// </summary>	
        public static void SplitIntPairs(string str, string delim, out int[] number, out string[] text)
        {
            string[]? spl = null;
            int max = 0;
            if (str.Length > 0)
            {
                spl = str.Split(delim[0], StringSplitOptions.None);
                // The parts pair up as number then text. An odd trailing part is ignored, and a
                // part that is not a number gives 0.
                max = spl.Length / 2;
            }
            number = new int[max];
            text = new string[max];
            if (max > 0)
            {
                char[]? markerChars = null;
                for (var i = 0; i < max; ++i)
                {
                    try { number[i] = Convert.ToInt32(spl![i * 2], CultureInfo.InvariantCulture); }
                    catch (FormatException) { number[i] = 0; }
                    text[i] = Unescape(spl![i * 2 + 1], delim, ref markerChars);
                }
            }
        }

        /// <summary>
        /// Split a string on commas and convert to int[].
        /// </summary>        
        public static int[] ParseCommaIntList(string str)
        {
            if (str.Length <= 0) return new int[0];
            var spl = str.Split(',', StringSplitOptions.None);
            int count = spl.Length;
            var result = new int[count];
            for (int i = 0; i < count; ++i)
            {
                try { result[i] = Convert.ToInt32(spl[i], CultureInfo.InvariantCulture); }
                catch (FormatException) { result[i] = 0; }
            }
            return result;
        }

        /// <summary>
        /// Split a string of numbers and convert it to an array. Spaces, commas and semicolons are supported delimeters.
        /// </summary>
        public static int[] ParseIntArray(string zs)
        {
            var arrStr = zs.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var arrRet = new int[arrStr.Length];
            for (var i = 0; i < arrRet.Length; ++i)
            {
                arrRet[i] = int.Parse(arrStr[i], NumberFormatInfo.InvariantInfo);
            }
            return arrRet;
        }

        /// <summary>
        /// Split a string of numbers and convert it to an array. Spaces, commas and semicolons are supported delimeters.
        /// </summary>
        public static double[] ParseDoubleArray(string zs)
        {
            var arrStr = zs.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var arrRet = new double[arrStr.Length];
            for (var i = 0; i < arrRet.Length; ++i)
            {
                arrRet[i] = double.Parse(arrStr[i], NumberFormatInfo.InvariantInfo);
            }
            return arrRet;
        }

        /// <summary>
        /// Split a string of numbers and convert it to an array of points. Spaces, commas and semicolons are supported delimeters.
        /// </summary>
        public static PointD[] ParsePointArray(string zs)
        {
            var arrStr = zs.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            // An odd trailing number is dropped, because each point needs an X and a Y.
            var arrRet = new PointD[arrStr.Length / 2];
            for (var i = 0; i < arrRet.Length; ++i)
            {
                arrRet[i].X = double.Parse(arrStr[i * 2], NumberFormatInfo.InvariantInfo);
                arrRet[i].Y = double.Parse(arrStr[i * 2 + 1], NumberFormatInfo.InvariantInfo);
            }
            return arrRet;
        }

        /// <summary>
        /// Return true if two dictionaries contain the same set of keys and values.
        /// </summary>
        public static bool DictionaryEquals<T, U>(Dictionary<T, U> a, Dictionary<T, U> b, bool allownulls) where T : IEquatable<T> where U : IEquatable<U>
        {
            if (allownulls)
            {
                // With allownulls, a null dictionary counts as empty, so null and an empty
                // dictionary compare equal.
                var atemp = a == null ? 0 : a.Count;
                var btemp = b == null ? 0 : b.Count;
                if (atemp != btemp) return false;
                if (atemp == 0) return true;
            }
            else
            {
                if (a == null && b == null) return true;
                if (a == null || b == null) return false;
                if (a.Count != b.Count) return false;
                if (a.Count == 0) return true;
            }
            foreach (var ani in a!)
            {
                if (!b!.TryGetValue(ani.Key, out var bj))
                {
                    return false;
                }
                var ai = ani.Value;
                // Two null values count as equal. A null on one side only means the dictionaries
                // differ.
                if (!(bj == null && ai == null))
                {
                    if ((bj == null) || (ai == null))
                    {
                        return false;
                    }
                    if (!bj.Equals(ai))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Return true if two lists have the same content. Null elements are equal only to null elements.
        /// </summary>
        public static bool ListEquals<T>(List<T>? a, List<T>? b) where T : IEquatable<T>
        {
            if (a == null && b == null) return true;
            if (a == null || b == null) return false;
            if (a.Count != b.Count) return false;

            for (int i = 0; i < a.Count; ++i)
            {
                if (!(a[i] == null && b[i] == null))
                {
                    if ((a[i] == null) || (b[i] == null))
                    {
                        return false;
                    }
                    if (!a[i].Equals(b[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Return the input array with all duplicate entries removed, or the input itself if there were none.
        /// </summary>
        public static T[] Deduplicate<T>(T[] a)
        {
            if (a.Length <= 1) return a;

            var newa = (List<T>?)null;
            var dichk = new HashSet<T>();

            for (int i = 0; i < a.Length; ++i)
            {
                if (dichk.Add(a[i]))
                {
                    if (newa != null) newa.Add(a[i]);
                }
                else
                {
                    if (newa == null)
                    {
                        // The first duplicate triggers the copy of the unique prefix. Later
                        // duplicates are skipped, so first-seen order is kept.
                        newa = new List<T>(i);
                        for (int j = 0; j < i; ++j) newa.Add(a[j]);
                    }
                }
            }

            if (newa == null) return a;

            return newa.ToArray();
        }

        /// <summary>
        /// Detect the encoding of a buffer from its preamble.
        /// </summary>
        public static Encoding DetectEncoding(byte[] buf)
        {
            foreach (Encoding enc in new Encoding[] { Encoding.Unicode, Encoding.UTF8, Encoding.BigEndianUnicode })
            {
                var pre = enc.GetPreamble();
                bool same = (buf.Length >= pre.Length);
                // The loop checks the preamble bytes while they still match. The UTF-16
                // little-endian preamble is tried first.
                for (int i = 0; same && i < pre.Length; same = (pre[i] == buf[i]), ++i) ;
                if (same) return enc;
            }
            return Encoding.Default;
        }

        /// <summary>
        /// Compare two IPAddress values. Returns 0 for equal, -1 for a less than b, or 1 for a greater than b.
        /// </summary>
        public static int CompareIPAddresses(IPAddress a, IPAddress b)
        {
            var ab = a.GetAddressBytes();
            var bb = b.GetAddressBytes();
            if (ab.Length != bb.Length || a.AddressFamily != b.AddressFamily) throw new Exception("dkap");

            var ret = 0;
            for (int i = 0; i < ab.Length; ++i)
            {
                // Addresses are compared byte by byte from the most significant byte. The
                // comparison throws for addresses of different families.
                if (ab[i] < bb[i]) { ret = -1; break; }
                if (ab[i] > bb[i]) { ret = 1; break; }
            }
            return ret;
        }

        /// <summary>
        /// Get the string representation of an IP address. For IPv6, all eight groups are written out in full.
        /// </summary>
        public static string FormatIPv6(IPAddress ip)
        {
            if (ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6) return ip.ToString();
            var b = ip.GetAddressBytes();
            return $"{b[0]:X2}{b[1]:X2}:{b[2]:X2}{b[3]:X2}:{b[4]:X2}{b[5]:X2}:{b[6]:X2}{b[7]:X2}:{b[8]:X2}{b[9]:X2}:{b[10]:X2}{b[11]:X2}:{b[12]:X2}{b[13]:X2}:{b[14]:X2}{b[15]:X2}";
        }

        /// <summary>
        /// Unmanaged display DPI queries.
        /// </summary>
        internal sealed partial class NativeDpi
        {
            private static bool s_initialized;
            private static PointD s_dpi;
            private static int s_scalePercent;

            /// <summary>
            /// Return the DPI awareness of the current process.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            public static ProcessDpiAwareness QueryNativeState()
            {
                ProcessDpiAwareness flags = 0;
                using (var lib = new NativeLibraryHandle("shcore.dll"))
                {
                    // Without the export, as on older systems, flags stays 0.
                    if (lib.GetProcDelegate("GetProcessDpiAwareness", typeof(QueryStateDelegate)) is QueryStateDelegate del) del(IntPtr.Zero, ref flags);
                }
                return flags;
            }

            /// <summary>
            /// Set the DPI awareness of the current process.
            /// </summary>
            public static void ReleaseNativeState(ProcessDpiAwareness flags)
            {
                using (var lib = new NativeLibraryHandle("shcore.dll"))
                {
                    if (lib.GetProcDelegate("SetProcessDpiAwareness", typeof(ReleaseStateDelegate)) is ReleaseStateDelegate del) del(flags);
                }
            }

            /// <summary>
            /// Return the DPI of the primary display.
            /// </summary>
            public static PointD GetDpi()
            {
                EnsureInitialized();
                return s_dpi;
            }

            /// <summary>
            /// Return the scaling percentage of the primary display.
            /// </summary>
            public static int GetScalePercent()
            {
                EnsureInitialized();
                return s_scalePercent;
            }

            /// <summary>
            /// Query the DPI and scaling of the primary display once.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            private static void EnsureInitialized()
            {
                // There is no locking, so concurrent first calls may each run the query. Each run
                // writes the same values.
                if (s_initialized) return;

                // 96 DPI is the default when no device context is available, and s_scalePercent
                // then stays 0.
                s_dpi = new PointD(96.0, 96.0);

                IntPtr htdPrimary = IntPtr.Zero;

                using (var lib = new NativeLibraryHandle("gdi32.dll"))
                using (var lib2 = new NativeLibraryHandle("user32.dll"))
                {
                    var ExGetDeviceCaps = lib.GetProcDelegate("GetDeviceCaps", typeof(GetDeviceCapsDelegate)) as GetDeviceCapsDelegate;
                    var ExReleaseDC = lib2.GetProcDelegate("ReleaseDC", typeof(ReleaseHandleDelegate)) as ReleaseHandleDelegate;
                    var ExGetDCEx = lib2.GetProcDelegate("GetDC", typeof(GetDcDelegate)) as GetDcDelegate;

                    htdPrimary = ExGetDCEx(IntPtr.Zero);

                    if (htdPrimary != IntPtr.Zero)
                    {
                        s_dpi.X = ExGetDeviceCaps(htdPrimary, 88); // LOGPIXELSX
                        s_dpi.Y = ExGetDeviceCaps(htdPrimary, 90); // LOGPIXELSY

                        var totalwidth = ExGetDeviceCaps(htdPrimary, 10); // HORZRES
                        // Index 117 is divided by the HORZRES width. For example, 2880 over 1920
                        // gives 150 percent.
                        s_scalePercent = (int)Math.Round(ExGetDeviceCaps(htdPrimary, 117) * 100.0 / totalwidth);

                        // The device context is released while the library handles are still
                        // loaded.
                        ExReleaseDC(IntPtr.Zero, htdPrimary);
                    }
                }
                s_initialized = true;
            }

            /// <summary>
            /// Return the DPI of the primary display divided by 96.
            /// </summary>
            public static PointD GetDpiScale()
            {
                PointD val = GetDpi();
                val.X /= 96.0;
                val.Y /= 96.0;
                return val;
            }

            /// <summary>
            /// Win32 SetProcessDpiAwareness(PROCESS_DPI_AWARENESS value)
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int ReleaseStateDelegate(ProcessDpiAwareness p0);

            /// <summary>
            /// Win32 int ReleaseDC(HWND hWnd, HDC hDC)
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int ReleaseHandleDelegate(IntPtr p0, IntPtr p1);

            /// <summary>
            /// Win32 GetProcessDpiAwareness(HANDLE hprocess, PROCESS_DPI_AWARENESS *value)
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int QueryStateDelegate(IntPtr p0, ref ProcessDpiAwareness p1);

            /// <summary>
            /// Win32 int GetDeviceCaps(HDC hdc, int index)
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate int GetDeviceCapsDelegate(IntPtr p0, int p1);

            /// <summary>
            /// Win32 function returning the device context of a window, here the whole screen.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            internal delegate IntPtr GetDcDelegate(IntPtr p0);
        }

        /// <summary>
        /// Loads a native library, looks up its exported functions and frees the library when disposed.
        /// </summary>
        internal sealed class NativeLibraryHandle : IDisposable
        {
            private bool m_disposed = false;

            private IntPtr m_handle = IntPtr.Zero;

            private NativeLibraryHandle() { }

            public NativeLibraryHandle(string name)
            {
                // A failed load leaves the handle at zero, and every lookup then returns null.
                m_handle = ExcelNativeMethods.LoadLibrary(name);
            }

            /// <summary>
            /// Return a delegate of type dtype for the named export, or null if it cannot be found.
            /// </summary>
            public Delegate? GetProcDelegate(string endpoint, Type dtype)
            {
                Delegate? ret = null;
                if (m_handle != IntPtr.Zero)
                {
                    var ml = ExcelNativeMethods.GetProcAddress(m_handle, endpoint);
                    if (ml != IntPtr.Zero)
                    {
                        ret = NativeInterop.GetDelegateFromFunctionPointer(ml, dtype);
                    }
                }
                return ret;
            }

            /// <summary>
            /// finalizer
            /// </summary>
            ~NativeLibraryHandle()
            {
                Dispose(false);
            }

            /// <summary>
            /// Explicit version
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Library lifetime management.
            /// </summary>
            private void Dispose(bool explicitDispose)
            {
                // The flag makes Dispose idempotent, so an explicit call followed by the finalizer
                // frees the library only once.
                if (m_disposed) return;
                m_disposed = true;
                if (m_handle != IntPtr.Zero)
                {
                    ExcelNativeMethods.FreeLibrary(m_handle);
                    m_handle = IntPtr.Zero;
                }
            }
        }

    }
}
