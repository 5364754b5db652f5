using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf8.Internal {
	internal static class Utilities {
		public static IntPtr MinusOnePtr {
			get { return new IntPtr(-1); }
		}
		
                /// <summary>
                /// Packs the first four characters into one int, first character in the top byte;
                /// needs at least four characters and keeps only the low 8 bits of each only when
                /// they are below 256.
                /// </summary>
                public static int GetCode(string inVal) {
                        return (inVal[0] << 24) | (inVal[1] << 16) | (inVal[2] << 8) | inVal[3];
                }

		/// <summary>
		/// Space plus the control range 9 to 13 (tab, line feed, vertical tab, form feed, carriage
		/// return).
		/// </summary>
		public static bool IsParsedWhite(char c) {
			return (c == ' ' || (c >= 9 && c <= 13));
		}

		/// <summary>
		/// Wider than IsParsedWhite: also no-break space, ideographic space, the byte order mark
		/// and the range U+2000 to U+200B.
		/// </summary>
		public static bool IsTrimmed(char c) {
			switch (c) {
			case '\u0009':
			case '\u000A':
			case '\u000B':
			case '\u000C':
			case '\u000D':
			case '\u0020':
			case '\u00A0':
			case '\u3000':
			case '\uFEFF':
				return true;
			default:
				return (c >= '\u2000' && c <= '\u200B');
			}
		}

		public static string Replace(string s, char[] oldChars, char newChar) {
			if (oldChars.Length <= 0) {
				return s;
			}
			if (oldChars.Length == 1) {
				return s.Replace(oldChars[0], newChar);
			}
			// Finding the last match first lets the first search stop there and limits the
			// StringBuilder work to the span between the two.
			int last = s.LastIndexOfAny(oldChars);
			if (last < 0) {
				return s;
			}
			// The search covers only the characters before last, so a miss means last is the one
			// match and a plain Replace of that character is enough.
			int first = s.IndexOfAny(oldChars, 0, last);
			if (first < 0) {
				return s.Replace(s[last], newChar);
			}
			StringBuilder builder = new StringBuilder(s);
			// The span is inclusive of both ends, e.g. first 2 and last 5 give a count of 4.
			int count = last + 1 - first;
			foreach (char oldC in oldChars) {
				builder.Replace(oldC, newChar, first, count);
			}
			return builder.ToString();
		}

		public static string ReplaceSubstring(string s, int index, int count, char[] oldChars, char newChar) {
			// On bad arguments this falls through to Substring, which throws for an out-of-range
			// index or count rather than returning a value.
			if (oldChars.Length <= 0 || count <= 0 || index < 0 || index + count > s.Length) {
				return s.Substring(index, count);
			}
			if (oldChars.Length == 1) {
				return s.Substring(index, count).Replace(oldChars[0], newChar);
			}
			// Searches backwards from the last character of the window over count characters, so
			// only the window is examined.
			int last = s.LastIndexOfAny(oldChars, index + count - 1, count);
			if (last < 0) {
				return s.Substring(index, count);
			}
			int first = s.IndexOfAny(oldChars, index, last - index);
			if (first < 0) {
				return s.Substring(index, count).Replace(s[last], newChar);
			}
			// The builder holds only the window, so the span start has to be moved from string
			// positions to builder positions below.
			StringBuilder builder = new StringBuilder(s, index, count, count);
			count = last + 1 - first;
			first -= index;
			foreach (char oldC in oldChars) {
				builder.Replace(oldC, newChar, first, count);
			}
			return builder.ToString();
		}

		public static bool TryParseInt32(string s, out int outV) {
                        return Int32.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
		}

		public static bool TryParseUInt32(string s, out uint outV) {
                        return UInt32.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outV);
		}

		public static bool TryParseEnum<T>(string s, KeyValuePair<string, T>[] aliasList, ref T outV) where T: struct, IConvertible {
			// Enum.IsDefined is case-sensitive; the loop after it catches names that differ only
			// in case.
			if (Enum.IsDefined(typeof(T), s)) {
				outV = (T)Enum.Parse(typeof(T), s, true);
				return true;
			}
			foreach (T value in Enum.GetValues(typeof(T))) {
				if (s.Equals(value.ToString(), StringComparison.OrdinalIgnoreCase)) {
					outV = value;
					return true;
				}
			}
			// Aliases are tried only after every enum name, so an alias cannot override a real
			// name.
			if (aliasList != null) {
				for (int i = 0; i < aliasList.Length; i++) {
					if (s.Equals(aliasList[i].Key, StringComparison.OrdinalIgnoreCase)) {
						outV = aliasList[i].Value;
						return true;
					}
				}
			}
			return false;
		}

		public static DateTime ParsePdfDate(string s, bool allowLocal) {
			// A string already holding the apostrophe-based form next to D has no valid reading
			// here and gives DateTime's default value.
			if (string.IsNullOrEmpty(s) || s.IndexOf("D'", StringComparison.Ordinal) >= 0) {
				return new DateTime();
			}

			// only the 'D:' prefix may contain a colon -- time zone separators become colons
			int end = 0;
			// The search starts at index 1, so a colon at index 0 is never checked.
			while ((end = s.IndexOf(':', end + 1)) >= 1) {
				if (s[end - 1] != 'D') {
					return new DateTime();
				}
			}
			// Apostrophes in an offset such as +05'30' become colons so the zzz and zz patterns
			// can read them; the trailing colon is matched by each pattern's final literal.
			s = s.Replace('\'', ':');

			// remove any trailing Z
			DateTime retV;
			end = s.IndexOf('Z');
			if (end >= 0) {
				for (int i = end + 1; i < s.Length; i++) {
					// Only digits, white space and colons may follow Z; anything else makes the
					// whole string invalid.
					if (!IsParsedWhite(s[i]) && (s[i] < '0' || s[i] > '9')) {
						if (s[i] != ':') {
							return new DateTime();
						}
					}
				}
				s = s.Substring(0, end);
			} else {
				// try and parse it with a time zone
				string[] dateForms = {
					"D\\:yyyyMMddHHmmsszzz\\:", "D\\:yyyyMMddHHmmsszz\\:", "D\\:yyyyMMddHHmmzzz\\:", "D\\:yyyyMMddHHmmzz\\:", "D\\:yyyyMMddHHzzz\\:", "D\\:yyyyMMddHHzz\\:", 
					"D\\:yyyyMMddzzz\\:", "D\\:yyyyMMddzz\\:", "D\\:yyyyMMzzz\\:", "D\\:yyyyMMzz\\:", "D\\:yyyyzzz\\:", "D\\:yyyyzz\\:", 
					"yyyyMMddHHmmsszzz\\:", "yyyyMMddHHmmsszz\\:", "yyyyMMddHHmmzzz\\:", "yyyyMMddHHmmzz\\:", "yyyyMMddHHzzz\\:", "yyyyMMddHHzz\\:", 
					"yyyyMMddzzz\\:", "yyyyMMddzz\\:", "yyyyMMzzz\\:", "yyyyMMzz\\:", "yyyyzzz\\:", "yyyyzz\\:",
				};
				// Without allowLocal the result is moved to UTC; with it the parsed offset is
				// turned into local time.
				if (DateTime.TryParseExact(s, dateForms, DateTimeFormatInfo.InvariantInfo, allowLocal ? DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault : DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AdjustToUniversal, out retV)) {
					return retV;
				}
			}

			// if that fails then just parse the basic parts
			string[] pureDateForms = {
				"D\\:yyyyMMddHHmmss", "D\\:yyyyMMddHHmm", "D\\:yyyyMMddHH", "D\\:yyyyMMdd", "D\\:yyyyMM", "D\\:yyyy",
				"yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMddHH", "yyyyMMdd", "yyyyMM", "yyyy",
			};
			// end is still the index of Z here, so a Z string is read as UTC and one without Z as
			// unspecified; a failed parse leaves retV at its default.
			DateTime.TryParseExact(s, pureDateForms, CultureInfo.InvariantCulture, (end < 0) ? DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault : DateTimeStyles.AssumeUniversal | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault, out retV);
			return retV;
		}

		public static string FormatPdfDate(DateTime date) {
			switch (date.Kind) {
			case DateTimeKind.Utc:
				return string.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmss}Z", date);
			case DateTimeKind.Local:
				// The gap between local and UTC time is the offset to write, e.g. +05:30 gives
				// +05'30'.
				TimeSpan span = date.Subtract(date.ToUniversalTime());
				if (span.Equals(TimeSpan.Zero)) {
					return string.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmss}Z", date);
				}
				// A negative offset makes both hours and minutes negative, so the minutes print as
				// -30; the sign comes from the hours part only.
				return string.Format(CultureInfo.InvariantCulture, "D:{0:yyyyMMddHHmmss}{1:+00;-00}'{2:00}'", date, span.Hours, span.Minutes);
			default:
				// Unspecified times get no zone suffix.
				return string.Format(DateTimeFormatInfo.InvariantInfo, "D:{0:yyyyMMddHHmmss}", date);
			}
		}

	        public static bool StartsWith(byte[] data, string value) {
        	        if (data.Length < value.Length) {
                	        return false;
	                }
        	        for (int i = 0; i < value.Length; i++) {
				// Each byte is compared with the char code of the string, so only characters below
				// 256 can match.
				if (data[i] != value[i]) {
					return false;
				}
                	}
        	        return true;
		}

		public static int IndexOf(byte[] data, string value) {
			return IndexOf(data, value, 0, data.Length);
		}

		public static int IndexOf(byte[] data, string value, int index, int count) {
			// An empty value matches at the start, 0, whatever index was given.
			if (value.Length <= 0) {
				return 0;
			}
			if (count < value.Length) {
				return -1;
			}
			// count becomes the exclusive end of the places where the value can start, e.g. index
			// 10, count 8, value length 3 gives 16.
			count += index - value.Length + 1;
			byte first = (byte)value[0];
			// count - index turns that end back into a length for Array.IndexOf.
			int i = Array.IndexOf(data, first, index, count - index);

			// do the simple check that if value is just one character we're done
			if (value.Length <= 1) {
				return i;
			}
			while (i >= 0) {
				// look for end of the string
				int j = 1;
				for (; j < value.Length; j++) {
					// i is below count, so i + j stays inside the window the caller passed.
					if (data[i + j] != value[j]) {
						break;
					}
				}
				if (j >= value.Length) {
					return i;
				}

				// next match
				i++;
				// When i reaches the end the length is zero and Array.IndexOf returns -1, ending
				// the loop.
				i = Array.IndexOf(data, first, i, count - i);
			}
			return -1;
		}

		/// <summary>
		/// Given a file path, extracts the extension.
		/// </summary>
		/// <param name="inPath">the full file path.</param>
		/// <returns>the file extension</returns>
		public static string FindFileExtension(string inPath) {
			// The last dot in the whole path is used, so a dot in a folder name with no extension
			// on the file still gives a result.
			int theLoc = inPath.LastIndexOf('.');
			if (theLoc >= 0) {
				return inPath.Substring(theLoc + 1);
			}
			return "";
		}

		/// <summary>
		/// Given a file path, extracts the filename and extension portion.
		/// </summary>
		/// <param name="inPath">the full file path.</param>
		/// <returns>the file name</returns>
		public static string FindFileName(string inPath) {
			int theLoc = inPath.LastIndexOf('\\');
			if (theLoc >= 0) {
				return inPath.Substring(theLoc + 1);				
			}
			return inPath;
		}

		public static string FindURLFileName(string inPath) {
			int theLoc = inPath.LastIndexOf('/');
			if (theLoc >= 0) {
				return inPath.Substring(theLoc + 1);				
			}
			return inPath;
		}

		/// <summary>
		/// Returns a useful string with info about the array, for debugging.
		/// </summary>
		/// <param name="inArray">the array to inspect.</param>
		public static string ArraySummary(byte[] inArray) {
			using (MemoryStream theStream = new MemoryStream(inArray)) {
				return StreamSummary(theStream);
			}
		}

		/// <summary>
		/// Returns a dump of the stream's contents.
		/// </summary>
		/// <param name="inStream">the stream to inspect.</param>
		/// <returns>the summary.</returns>
		public static string StreamSummary(Stream inStream) {
			return StreamSummary(inStream, 16);
		}

		public static string StreamSummary(Stream inStream, int theNum) {
			long theOrigPos = inStream.Position;
			int theB = 0;
			String theS = "";
			String theOut = "";
			// Dumps at most theNum bytes from the start of the stream and puts the caller's
			// position back afterwards.
			theS = "At " + theOrigPos.ToString() + " of " + inStream.Length + ".";
			inStream.Position = 0;
			if (inStream.Length < theNum) {
				theNum = (int)inStream.Length;
			}
			for (int i = 1; i <= theNum; i++) {
				theB = inStream.ReadByte();
				theOut += theB.ToString();
				if (i != theNum) {
					theOut += ", ";
				}
			}
			inStream.Position = theOrigPos;
			// The trailing ellipsis shows the stream was longer than what was dumped.
			if (theNum == inStream.Length) {
				return theS + " [" + theOut + "]";
			} else {
				return theS + " [" + theOut + ",...]";
			}
		}

		/// <summary>
		/// Compares two streams, byte for byte.
		/// </summary>
		/// <param name="inS1">first stream.</param>
		/// <param name="inS2">second stream.</param>
		public static string EqualStream(Stream inS1, Stream inS2) {
			// An empty string means the streams are equal; on a difference the positions are not
			// put back.
			if (inS1.Length != inS2.Length) {
				return "Length mismatch - " + inS1.Length + " vs " + inS2.Length + ".";
			}
			long theS1 = inS1.Position;
			long theS2 = inS2.Position;
			long theLen = inS1.Length;
			inS1.Position = inS2.Position = 0;
			for (long i = 0; i < theLen; i++) {
				if (inS1.ReadByte() != inS2.ReadByte()) {
					return "Difference detected at position " + i.ToString() + ".";
				}
			}
			inS1.Position = theS1;
			inS2.Position = theS2;
			return "";
		}

		/// <summary>
		/// converts the stream to a string for easier inspection -- debug.
		/// </summary>
		/// <param name="inStream">inStream - the data to scan into a string.</param>
		/// <param name="inCodePage">the code page to use, e.g. 1252.</param>
		/// <returns>the decoded text.</returns>
		public static string StreamToString(Stream inStream, int inCodePage) {
			long theOrigPos = inStream.Position;
			byte[] theData = new byte[inStream.Length];
			// A single Read call is trusted to fill the whole buffer, and it reads from the
			// current position, not from the start.
			inStream.Read(theData, 0, (int)inStream.Length);
			inStream.Position = theOrigPos;
			Encoding theCoder = Encoding.GetEncoding(inCodePage);
			return theCoder.GetString(theData);
		}

		/// <summary>
		/// Given a pointer, returns a string that's the hexadecimal
		/// presentation of its value.
		/// </summary>
		/// <param name="p">pointer to convert.</param>
		/// <returns>its string representation.</returns>
		public static string GetAddressString(IntPtr p) {
			// The cast to ulong prints a negative pointer as its two's complement value instead of
			// with a minus sign.
			return ((ulong)p.ToInt64()).ToString("x", NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Given a hexadecimal string such as "01123abc", converts it to an IntPtr.
		/// </summary>
		/// <param name="s">string to scan.</param>
		/// <param name="i">offset into string.</param>
		/// <param name="count">number of values to scan.</param>
		/// <param name="outP">receives parsed pointer value.</param>
		/// <returns><span class="keyword">true</span> if
		/// value was parsed, else <span class="keyword">false</span>.</returns>
		public static bool ParseAddress(string s, int i, int count, out IntPtr outP) {
			int stop = i + count;
			// stop is worked out before the null check but not used until it has passed.
			if (s == null || i < 0 || count <= 0 || stop > s.Length) {
				outP = IntPtr.Zero;
				return false;
			}

			ulong value = 0;
			for (; i < stop; i++) {
				char c = s[i];
				if (c >= '0' && c <= '9') {
					// Each hex digit shifts the value up by four bits; digits beyond 16 push the
					// high ones out without warning.
					value = (c - (uint)'0') | value << 4;
				} else if (c >= 'A' && c <= 'F') {
					value = (c - (uint)'A' + 10u) | value << 4;
				} else if (c >= 'a' && c <= 'f') {
					value = (c - (uint)'a' + 10u) | value << 4;
				} else {
					outP = IntPtr.Zero;
					return false;
				}
			}
			outP = new IntPtr((long)value);
			return true;
		}

		public static string EscapeString(string s, char delimiter, ref char[] escArr) {
			return EscapeString(s, 0, s.Length, delimiter, ref escArr);
		}

		public static string EscapeString(string s, int index, int count, char delimiter, ref char[] escArr) {
			StringBuilder builder = AppendEscapeStringInternal(null, s, index, count, delimiter, ref escArr);
			return (builder != null) ? builder.ToString() : s.Substring(index, count);
		}

		public static void AppendEscapeString(StringBuilder builder, string s, char delimiter, ref char[] escArr) {
			AppendEscapeString(builder, s, 0, s.Length, delimiter, ref escArr);
		}

		public static void AppendEscapeString(StringBuilder builder, string s, int index, int count, char delimiter, ref char[] escArr) {
			if (AppendEscapeStringInternal(builder, s, index, count, delimiter, ref escArr) == null) {
				builder.Append(s, index, count);
			}
		}

		/// <summary>
		/// Returns null when nothing needs escaping, so callers can use the input as it is and skip
		/// the allocation.
		/// </summary>
		private static StringBuilder AppendEscapeStringInternal(StringBuilder builder, string s, int index, int count, char delimiter, ref char[] escArr) {
			int stop = index + count;
			if (s.Length < stop) {
				return null;
			}

			if (escArr == null) {
				// The array is built once and handed back through the ref, so a caller can reuse
				// it over many calls with the same delimiter.
				escArr = new char[] { delimiter, '\u001A' };
			}
			int check = s.IndexOfAny(escArr, index, count);
			// A string that holds only the escape char and no delimiter, with the match not at
			// index 0, is left as it is; a match at index 0 always escapes.
			int trigger = (check > 0 && s[check] != delimiter) ? s.IndexOf(delimiter, check + 1, stop - (check + 1)) : check;
			if (trigger < 0) {
				return null;
			}
			if (builder == null) {
				builder = new StringBuilder();
			}

			// The leading 0x1A marks the result as escaped; UnescapeString checks for it at
			// position 0.
			builder.Append('\u001A');
			do {
				builder.Append(s, index, check - index);
				// A delimiter becomes 0x1A 0x1A and a 0x1A becomes 0x1A c 0x1A, so escaped text
				// never holds the delimiter itself.
				builder.Append((s[check] == delimiter) ? "\u001A\u001A" : "\u001Ac\u001A");
				index = check + 1;
				check = s.IndexOfAny(escArr, index, stop - index);
			} while (check >= 0);
			builder.Append(s, index, stop - index);
			return builder;
		}

		private static string UnescapeString(string s, string delimiter, ref char[] escArr) {
			// Text without the leading marker was never escaped and is returned as it is.
			if (s.Length <= 0 || s[0] != '\u001A') {
				return s;
			}
			if (escArr == null) {
				escArr = new char[] { '\u001A' };
			}

			string[] sa = s.Split(escArr);
			// Splitting on 0x1A puts the marker's empty piece at 0 and each escape's middle at
			// even indices 2, 4 and so on; an empty middle came from a delimiter and a "c" from an
			// escape char.
			for (int i = 2; i < sa.Length; i += 2) {
				s = sa[i];
				sa[i] = (s.Length > 0) ? "\u001A" : delimiter;
			}
			return string.Concat(sa);
		}

		public static string[] UnescapeStringToStringArray(string s, string delimiter) {
			if (s.Length <= 0) {
				return new string[0];
			}
			char[] escArr = null;
			// Only the first character of the delimiter is used to split, while the whole
			// delimiter string is put back when unescaping.
			string[] sa = s.Split(delimiter[0]);
			for (int i = 0; i < sa.Length; i++) {
				sa[i] = UnescapeString(sa[i], delimiter, ref escArr);
			}
			return sa;
		}

		/// <summary>
		/// Given a string in a form produced by EscapeString - with
		/// numbers and strings separated by the delimiter - parses
		/// them into an array.
		/// </summary>
		/// <param name="s">string to split.</param>
		/// <param name="delimiter">separator.</param>
		/// <param name="num">integers.</param>
		/// <param name="txt">strings.</param>
		public static void UnescapeStringToIntStringArray(string s, string delimiter, out int[] num, out string[] txt) {
			// produce number and string arrays
			string[] pairs = null;
			int count = 0;
			if (s.Length > 0) {
				pairs = s.Split(delimiter[0]);
				// An odd trailing piece has no partner and is dropped.
				count = pairs.Length / 2;
			}
			num = new int[count];
			txt = new string[count];
			if (count > 0) {
				char[] escArr = null;
				for (int i = 0; i < count; i++) {
					try {
						// Bad numbers become 0, but Convert still throws OverflowException for
						// values outside the int range.
						num[i] = Convert.ToInt32(pairs[i * 2], CultureInfo.InvariantCulture);
					} catch (FormatException) {
						num[i] = 0;
					}
					txt[i] = UnescapeString(pairs[i * 2 + 1], delimiter, ref escArr);
				}
			}
		}

		public static int[] StringToIntArray(string s) {
			if (s.Length <= 0) {
				return new int[0];
			}
			string[] sa = s.Split(',');
			int n = sa.Length;
			int[] ia = new int[n];
			for (int i = 0; i < n; i++) {
				try {
					ia[i] = Convert.ToInt32(sa[i], CultureInfo.InvariantCulture);
				} catch (FormatException) {
					ia[i] = 0;
				}
			}
			return ia;
		}

		/// <summary>
		/// Interprets parameter as a rect or set of numbers.
		/// Paramters can be separated by space, comma or semi-colon.
		/// </summary>
		/// <param name="s">string representation of
		/// parameters.</param>
		public static int[] StringParamToIntArray(string s) {
			// Empty entries are removed, so repeated separators are fine, but Int32.Parse still
			// throws on a bad token.
			string[] list = s.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			int[] ret = new int[list.Length];
			for (int i = 0; i < ret.Length; i++) {
				ret[i] = Int32.Parse(list[i], NumberFormatInfo.InvariantInfo);
			}
			return ret;
		}

		/// <summary>
		/// Interprets parameter as a rect or set of numbers.
		/// Paramters can be separated by space, comma or semi-colon.
		/// </summary>
		/// <param name="s">string representation of
		/// parameters.</param>
		public static double[] StringParamToDoubleArray(string s) {
			string[] list = s.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			double[] ret = new double[list.Length];
			for (int i = 0; i < ret.Length; i++) {
				ret[i] = Double.Parse(list[i], NumberFormatInfo.InvariantInfo);
			}
			return ret;
		}

		/// <summary>
		/// Returns the encoding method by testing the start of the data.
		/// Defaults to return Encoding.Default if no preamble is
		/// matched.
		/// </summary>
		/// <param name="inData">the text data.</param>
		/// <returns>its encoding format.</returns>
		public static Encoding GetEncoding(Byte[] inData) {
			Encoding[] theEncodings = { Encoding.Unicode, Encoding.UTF8, Encoding.BigEndianUnicode };
			foreach (Encoding theEncoding in theEncodings) {
				Byte[] thePreamble = theEncoding.GetPreamble();
				bool isMatch = inData.Length >= thePreamble.Length;
				// The loop stops at the first byte that differs; an empty preamble always matches.
				for (int i = 0; isMatch && i < thePreamble.Length; isMatch = thePreamble[i] == inData[i], i++) { }
				if (isMatch) {
					return theEncoding;
				}
			}
			// Encoding.Default is the system ANSI code page, so the result depends on the machine.
			return Encoding.Default;
		}
	}
}
