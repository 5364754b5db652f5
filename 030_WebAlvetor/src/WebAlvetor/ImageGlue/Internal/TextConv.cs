/*
 * Parses and formats the text values used by ImageGlue settings: separated lists,
 * name-operator-value expressions, integers in decimal or hex, doubles, booleans, addresses,
 * colour depths and quality levels. All number parsing and formatting uses the invariant culture,
 * so a comma is never read as a decimal mark. Expression text goes through ToMatches, and then
 * ToValues and ToOperator pull the parts out of each match. Utils supplies the case-insensitive
 * comparison behind the named levels, plus rounding and four-character code helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Globalization;
using System.Text.RegularExpressions;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ImageGlue.Internal {
    internal static class TextConv {
        private static readonly NumberFormatInfo formatInfo = NumberFormatInfo.InvariantInfo;
        public const int DecimalPrecision = 3;

        public static NumberFormatInfo FormatInfo {
            get { return formatInfo; }
        }
        /// <summary>
        /// Comma, colon, equals and space all separate items, so "w=10, h=20" splits on each of
        /// them.
        /// </summary>
        public static readonly char[] DefaultSep = new char[] { ',', ':', '=', ' ' };

        public enum OperatorType { Equal, LessThan, HigherThan };

        public static String[] ToStrings(String inText) {
            return ToStrings(inText, TextConv.DefaultSep);
        }
        public static String[] ToStrings(String inText, params char[] sep) {
            // Empty entries are dropped, so "a,,b" gives two items.
            String[] vals = inText.Split(sep, StringSplitOptions.RemoveEmptyEntries);
            return vals;
        }

        /// <summary>
        /// Matches name, operator and value triples. A quoted name or value may hold spaces, an
        /// unquoted name stops at a space, comma, =, &gt; or &lt;, and an unquoted value runs up to
        /// the next space. For "'my size' &gt;= 5" the groups are 'my size', " &gt;= " and 5.
        /// </summary>
        public static MatchCollection ToMatches(string inText) {
            Regex reg = new Regex("(?<name>'[^']+'|[^ ,=,>,<]+)(?<sep> *(=|>=|<=) *)(?<value>'[^']+'|[^ ]+)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return reg.Matches(inText);
        }
        public static String[] ToValues(Match inMatch) {
            if (inMatch.Success && inMatch.Groups["name"] != null && inMatch.Groups["value"] != null) {
                // Strips spaces and single quotes from both ends, giving "my size" and "5" for the
                // example in ToMatches.
                return new String[] { inMatch.Groups["name"].Value.Trim(new char[]{' ','\''}), inMatch.Groups["value"].Value.Trim(new char[]{' ','\''})};
            } else {
                throw IGException.Create(String.Format("Unrecognized token : {0}", inMatch.Value));
            }
        }
        /// <summary>
        /// Maps "&lt;=" to LessThan and "&gt;=" to HigherThan; any other operator throws.
        /// </summary>
        public static OperatorType ToOperator(Match inMatch) {
            if (inMatch.Success && inMatch.Groups["sep"] != null) {
                string op = inMatch.Groups["sep"].Value.Trim();
                if (op=="<=") {
                    return OperatorType.LessThan;
                } else if (op=="=") {
                    return OperatorType.Equal;
                } else if (op==">=") {
                    return OperatorType.HigherThan;
                }
            }
            throw IGException.Create(String.Format("Unrecognized token : {0}", inMatch.Value));
        }

        public static double[] ToDoubles(String inText) {
            return ToDoubles(inText, TextConv.DefaultSep);
        }
        /// <summary>
        /// Empty items are kept, and any item that fails to parse, an empty one included, turns the
        /// whole result into an empty array; with the default separators even "1, 2" yields no
        /// values.
        /// </summary>
        public static double[] ToDoubles(String inText, params char[] sep) {
            String[] split = inText.Split(sep);
            if (split != null) {
                try {
                    double[] arr = new double[split.Length];

                    int i = 0;
                    foreach (String item in split) {
                        arr[i++] = ToDouble(item);
                    }
                    return arr;
                } catch {
                    // ignore
                }
            }
            return new double[0];
        }
        public static int[] ToInts(String inText) {
            return ToInts(inText, TextConv.DefaultSep);
        }
        public static int[] ToInts(String inText, params char[] sep) {
            String[] split = inText.Split(sep);
            if (split != null) {
                try {
                    int[] arr = new int[split.Length];

                    int i=0;
                    foreach (String item in split) {
                        arr[i++] = ToInt(item);
                    }
                    return arr;
                } catch {
                    // ignore
                }
            }
            return new int[0];
        }
        public static bool ToBool(string inText) {
            return Boolean.Parse(inText);
        }
        public static IntPtr ToIntPtr(string inText) {
            IntPtr address;
            Utilities.ParseAddress(inText, 0, inText.Length, out address);
            return address;
        }
        public static string FromIntPtr(IntPtr p) {
            return Utilities.GetAddressString(p);
        }

        /// <summary>
        /// Null or empty text yields 0.
        /// </summary>
        public static int ToInt(String inText) {
            int ret = 0;

            if (inText == null || inText.Length == 0) {
                return ret;
            }

            // The markers are found anywhere in the text, not only at the start, and the first
            // match in the order 0x, 0X, #, d wins. "0x1F" and "#1F" give 31, "0xd" is hex 13, and
            // "d12" drops everything up to the d and gives 12. "3.0" parses in float style to 3,
            // while a nonzero fraction throws.
            bool hex = false, dec=false;
            if (inText.Contains("0x")) {
                hex = true;
                inText = inText.Replace("0x", "");
            } else if (inText.Contains("0X")) {
                hex = true;
                inText = inText.Replace("0X", "");
            } else if (inText.Contains("#")) {
                hex = true;
                inText = inText.Replace("#", "");
            } else if (inText.Contains("d")) {
                inText = inText.Remove(0, inText.IndexOf('d')+1);
            } else if (inText.Contains(".")) {
                dec = true;
            }

            if (hex) {
                ret = Int32.Parse(inText, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo);
            } else if (dec) {
                ret = Int32.Parse(inText, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
            } else {
                ret = Int32.Parse(inText, NumberFormatInfo.InvariantInfo);
            }

            return ret;
        }
        public static double ToDouble(String inText) {
            return Double.Parse(inText, NumberFormatInfo.InvariantInfo);
        }
        /// <summary>
        /// Rounds to three decimals before formatting, so 1.23456 becomes "1.235".
        /// </summary>
        public static String FromDouble(double inVal) {
            return (Math.Round(inVal, DecimalPrecision)).ToString(TextConv.FormatInfo);
        }

        /// <summary>
        /// Named depths map straight to bits. A number counts colours: above 65535 is 32 bits,
        /// above 256 is 16, and otherwise the bits are log2 truncated, so 256 gives 8 and 255 gives
        /// 7.
        /// </summary>
        public static int ToDepth(String inText) {
            if (Utils.IsSame(inText, "millions")) {
                return 32;
            }
            if (Utils.IsSame(inText, "thousands")) {
                return 16;
            }
            int val = TextConv.ToInt(inText);
            if (val > 65535) {
                return 32;
            }
            if (val > 256) {
                return 16;
            }
            double ret = Math.Log((double)val, 2d);
            // Covers 1, zero (log is negative infinity) and negative counts (log is NaN), all of
            // which give 1 bit.
            if (!(ret > 0)) {
                return 1;
            }
            return (int)ret;
        }
        /// <summary>
        /// Inverse of ToDepth: 24 or 32 give "millions", 9 to 16 give "thousands", and 8 gives
        /// "256", which ToDepth reads back as 8.
        /// </summary>
        public static String FromDepth(int inVal) {
            if (inVal > 16) {
                return "millions";
            } else if (inVal > 8) {
                return "thousands";
            } else {
                return Convert.ToString((1 << inVal));
            }
        }

        /// <summary>
        /// Named levels map to fixed values, compared ignoring case; any other text must be a plain
        /// invariant number.
        /// </summary>
        public static double ToQuality(String inText) {
            if (Utils.IsSame(inText, "lossless")) {
                return 100;
            } else if (Utils.IsSame(inText, "max")) {
                return 99.9;
            } else if (Utils.IsSame(inText, "high")) {
                return 75;
            } else if (Utils.IsSame(inText, "normal") || Utils.IsSame(inText, "medium")) {
                return 50;
            } else if (Utils.IsSame(inText, "low")) {
                return 25;
            } else if (Utils.IsSame(inText, "min")) {
                return 0;
            } else {
                return TextConv.ToDouble(inText);
            }
        }
    }

    internal static class Utils {
        /// <summary>
        /// Packs the first four characters into one int, with the first in the top byte; shorter
        /// strings throw IndexOutOfRangeException.
        /// </summary>
        internal static int GetCode(String inVal) {
            return (inVal[0] << 24) | (inVal[1] << 16) | (inVal[2] << 8) | inVal[3];
        }
        /// <summary>
        /// Case-insensitive, culture-invariant equality.
        /// </summary>
        internal static bool IsSame(String inText1, String inText2) {
            return String.Compare(inText1, inText2, true, CultureInfo.InvariantCulture)==0;
        }
        /// <summary>
        /// Math.Round uses banker's rounding here, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        internal static int ToInt32(double val) {
            return (int)Math.Round(val, 0);
        }
        internal static long ToInt64(double val) {
            return (long)Math.Round(val, 0);
        }
    }
}
