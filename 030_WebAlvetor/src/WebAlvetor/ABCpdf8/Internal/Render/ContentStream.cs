/*
 * Declares the abstract reader for PDF content-stream tokens. Derived classes supply positioning,
 * operand and operator reading and inline-image reading, while the base supplies shared lexical
 * rules. Those rules sort characters into whitespace, delimiters and regular characters, decode
 * #xx escapes in names, pick a token kind from its first character and map operator text to
 * ContentOperator values. An optional PdfValidator, kept in a protected field, receives reports
 * through CheckError when an operator reads as an error, as unknown or as not an operator.
 */
namespace WebAlvetor.ABCpdf8.Internal.Render {

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;

/// <summary>
/// Derived classes own the stream data and cursor; this base holds only the validator and stateless
/// helpers.
/// </summary>
abstract class ContentStream {
	/// <summary>
	/// Equals the longest operator text ToContentOperator recognizes, such as "BDC" or "scn"; all
	/// others are one or two characters.
	/// </summary>
	protected const int MaxOperatorLength = 3;
	/// <summary>
	/// Allows a sign, a decimal point and an exponent but no surrounding whitespace or thousands
	/// separators, so "-1.5e3" parses with these styles while " 12" and "1,000" fail.
	/// </summary>
	protected const System.Globalization.NumberStyles FloatStyles
		= System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent;

	/// <summary>
	/// Null turns reporting off, because CheckError returns at once.
	/// </summary>
	protected PdfValidator _validator;

	public abstract long Length {
		get;
	}
	public abstract long Position {
		get;
	}
	public abstract int OperandCount {
		get;
	}

	public abstract void SeekToBegin();
	public abstract void ClearStreamRawData();
	public abstract IndirectObject GetCurrentObject(out long outPos, out long outLength);
	public abstract string ReadPixMapOnBI(Page page, bool skipOnly, out PixMap outPixMap);
	public abstract string ReadDictOnBI(Page page, out DictAtom outDict);
	public abstract bool ReadOperandDouble(out double outV);
	public abstract bool ReadOperandDouble(out double outV0, out double outV1);
	public abstract bool ReadOperandDouble(out double outV0, out double outV1, out double outV2);
	public abstract bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3);
	public abstract bool ReadOperandDouble(out double outV0, out double outV1, out double outV2, out double outV3, out double outV4, out double outV5);
	public abstract bool ReadOperandDouble(ref double[] outV);
	public abstract bool ReadOperandDoubleArray(out double[] outV0, out double outV1);
	public abstract bool ReadOperandName(out string outV);
	public abstract bool ReadOperandNameDouble(out string outV0, out double outV1);
	public abstract bool ReadOperandDoubleOptionalName(ref double[] outV0, out string outV1);
	public abstract bool ReadOperandNameNameOrDict(out string outV0, out string outV1, out DictAtom outV1Dict);
	public abstract bool ReadOperandString(out string outV);
	public abstract bool ReadOperandDoubleString(out double outV0, out double outV1, out string outV2);
	public abstract bool ReadOperandDoubleStringArray(out List<double> outList, out List<string> outStringList);
	public abstract ContentOperator ReadOperator(Page page, out string outOp);

	public virtual PdfValidator Validator {
		get { return _validator; }
		set { _validator = value; }
	}

	/// <summary>
	/// The six operands fill the fields in order Matrix00, Matrix01, Matrix10, Matrix11, Matrix20,
	/// Matrix21; the result comes straight from the six-value overload.
	/// </summary>
	public bool ReadOperandMatrix(FlashEngine.MatrixD outV) { return ReadOperandDouble(out outV.Matrix00, out outV.Matrix01, out outV.Matrix10, out outV.Matrix11, out outV.Matrix20, out outV.Matrix21); }

	/// <summary>
	/// Only Error, Unknown and NotAnOperator produce a report, each with its matching StreamError
	/// kind; any recognized operator passes silently.
	/// </summary>
	protected void CheckError(ContentOperator op, string opStr) { if (_validator == null) return; switch (op) { case ContentOperator.Error: _validator.ReportStreamError(this, PdfValidator.StreamError.OperatorError, opStr); break; case ContentOperator.Unknown: _validator.ReportStreamError(this, PdfValidator.StreamError.UnknownOperator, opStr); break; case ContentOperator.NotAnOperator: _validator.ReportStreamError(this, PdfValidator.StreamError.NotAnOperator, opStr); break; } }

	/// <summary>
	/// NUL and form feed count as whitespace along with space, tab, CR and LF.
	/// </summary>
	protected static bool IsWhiteSpace(char ch) { return ch == ' ' || ch == '\r' || ch == '\n' || ch == '\t' || ch == '\0' || ch == '\f'; }
	protected static bool IsDelimiter(char ch) { return ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == '{' || ch == '}' || ch == '[' || ch == ']' || ch == '%' || ch == '/'; }
	/// <summary>
	/// Anything that is neither whitespace nor one of the ten delimiters is regular, including '#'
	/// and characters above 127.
	/// </summary>
	protected static bool IsRegular(char ch) { return !IsWhiteSpace(ch) && !IsDelimiter(ch); }

	protected static string DecodeName(string s) { return DecodeName(s, 0, s.Length); }
	/// <summary>
	/// Scans the range for a '#' or a non-ASCII character; without one the range is returned as is,
	/// otherwise the range is rebuilt as bytes and decoded as UTF-8.
	/// </summary>
	protected static string DecodeName(string s, int start, int length) {
		int v = start, end = start + length;
		for (; v < end; v++) {
			char ch = s[v];
			if (ch == '#' || ch >= 128) {
				// Each escape takes up to three characters and yields one byte, so the decoded
				// bytes never outnumber the input characters.
				byte[] bytes = new byte[length];
				int m = 0;
				// Everything before the first trigger character is plain ASCII and copies one byte
				// per character.
				for (; m < v - start; m++) bytes[m] = (byte)s[start + m];
				for (; v < end; v++) {
					ch = s[v];
					if (ch != '#') {
						bytes[m] = (byte)ch;
						m++;
					} else {
						int ret = 0;
						// A '#' at the end of the range yields a zero byte, and "#4" at the end
						// yields 0x40.
						if (++v < end) {
							ch = s[v];
							// Only digits, A-F and a-f count as hex; any other char counts as 0,
							// so "#4g" yields 0x40.
							ret = ch >= '0' && ch <= '9' ? (ch - '0') << 4 : ch >= 'A' && ch <= 'F' ? (ch - 65 + 10) << 4 : ch >= 'a' && ch <= 'f' ? (ch - 97 + 10) << 4 : 0;
							if (++v < end) {
								ch = s[v];
								ret += ch >= '0' && ch <= '9' ? ch - '0' : ch >= 'A' && ch <= 'F' ? ch - 65 + 10 : ch >= 'a' && ch <= 'f' ? ch - 97 + 10 : 0;
							}
						}
						bytes[m] = (byte)ret;
						m++;
					}
				}
				// Example: "A#20B" gives bytes 41 20 42 and decodes to "A B", while "#C3#A9" gives
				// two bytes that combine into one character.
				return System.Text.Encoding.UTF8.GetString(bytes, 0, m);
			}
		}
		return s.Substring(start, length);
	}
	/// <summary>
	/// Reads a name from start until the first non-regular character and reports that stop index
	/// through outEnd. Escapes decode into the caller's buffer, which is reused when large enough
	/// and replaced otherwise, so a caller can keep one buffer across calls.
	/// </summary>
	public static string DecodeRegularNameUtf8(string s, int start, int length, ref char[] buffer, out int outEnd) {
		int v = start, end = start + length;
		for (; v < end; v++) {
			char ch = s[v];
			if (ch == '#') {
				// The new size counts the characters before the escape plus one for the escape
				// itself, then one per character or escape after it up to the first non-regular
				// character.
				if (buffer == null || buffer.Length < length) {
					length = v - start + 1;
					// Starts past the two hex digits; on a further '#', adding 2 and the loop step
					// together skip three characters but count only one.
					for (int v2 = v + 3; v2 < end; v2++) {
						ch = s[v2];
						if (ch == '#') v2 += 2; else if (!IsRegular(ch)) break;
						length++;
					}
					buffer = new char[length];
				}
				int m = 0;
				for (; m < v - start; m++) buffer[m] = s[start + m];
				for (; v < end; v++) {
					ch = s[v];
					if (ch != '#') {
						// A delimiter or whitespace ends the name even when it falls within the
						// requested length.
						if (!IsRegular(ch)) break;
						buffer[m] = ch;
						m++;
					} else {
						int ret = 0;
						if (++v < end) {
							ch = s[v];
							ret = ch >= '0' && ch <= '9' ? (ch - '0') << 4 : ch >= 'A' && ch <= 'F' ? (ch - 65 + 10) << 4 : ch >= 'a' && ch <= 'f' ? (ch - 97 + 10) << 4 : 0;
							if (++v < end) {
								ch = s[v];
								ret += ch >= '0' && ch <= '9' ? ch - '0' : ch >= 'A' && ch <= 'F' ? ch - 65 + 10 : ch >= 'a' && ch <= 'f' ? ch - 97 + 10 : 0;
							}
						}
						// Each escape becomes one char with its byte value, 0 to 255; consecutive
						// escapes are not combined the way DecodeName combines them.
						buffer[m] = (char)ret;
						m++;
					}
				}
				// Example: "Ab#20c d" from 0 gives "Ab c" with outEnd 6, the index of the space.
				outEnd = v;
				return new string(buffer, 0, m);
			} else if (!IsRegular(ch)) break;
		}
		// With no escape the result is the regular run as is, and outEnd again marks the first
		// unread character.
		outEnd = v;
		return s.Substring(start, v - start);
	}

	/// <summary>
	/// Picks a token kind from a token's first character; true marks tokens that can carry an
	/// operand or operator, while whitespace, comments, braces and a stray ')' or '&gt;' return
	/// false.
	/// </summary>
	protected static bool GetTokenTypeForOperator(char ch, out TokenType outV) {
		switch (ch) {
			case ' ':
			case '\0':
			case '\t':
			case '\n':
			case '\f':
			case '\r':
				outV = TokenType.WhiteSpace;
				return false;
			case '(':
				outV = TokenType.LiteralString;
				return true;
			case ')':
			case '>':
				outV = TokenType.Error;
				return false;
			case '<':
				outV = TokenType.HexString;
				return true;
			case '/':
				outV = TokenType.Name;
				return true;
			case '[':
				outV = TokenType.Array;
				return true;
			case ']':
				outV = TokenType.ArrayEnd;
				return true;
			case '{':
				outV = TokenType.Group;
				return false;
			case '}':
				outV = TokenType.GroupEnd;
				return false;
			case '+':
			case '-':
			case '.':
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				// A sign or '.' counts as a number start, so "+", "-" and "." begin Number tokens
				// even before a digit follows.
				outV = TokenType.Number;
				return true;
			case '%':
				outV = TokenType.Comment;
				return false;
		}
		// Any other character, letters and quote characters included, starts a keyword, which is
		// where operators such as "'" and "\"" come from.
		outV = TokenType.Keyword;
		return true;
	}
	/// <summary>
	/// Matching is exact and case-sensitive, so "Q" and "q" map to different operators.
	/// </summary>
	protected static ContentOperator ToContentOperator(string opStr) {
		switch (opStr) {
			case "q": return ContentOperator.SaveState;
			case "Q": return ContentOperator.RestoreState;
			case "cm": return ContentOperator.Transform;
			case "W": return ContentOperator.ClipNonZero;
			case "W*": return ContentOperator.ClipOdd;
			case "CS": return ContentOperator.SetStrokeColorSpace;
			case "cs": return ContentOperator.SetFillColorSpace;
			case "SC": return ContentOperator.SetStrokeColor;
			case "SCN": return ContentOperator.SetStrokeColorName;
			case "sc": return ContentOperator.SetFillColor;
			case "scn": return ContentOperator.SetFillColorName;
			case "G": return ContentOperator.SetStrokeGray;
			case "g": return ContentOperator.SetFillGray;
			case "RG": return ContentOperator.SetStrokeRgb;
			case "rg": return ContentOperator.SetFillRgb;
			case "K": return ContentOperator.SetStrokeCmyk;
			case "k": return ContentOperator.SetFillCmyk;
			case "Tf": return ContentOperator.SetFont;
			case "Tr": return ContentOperator.SetTextRender;
			case "Tc": return ContentOperator.SetCharSpacing;
			case "Tw": return ContentOperator.SetWordSpacing;
			case "Tz": return ContentOperator.SetHorzTextScale;
			case "TL": return ContentOperator.SetTextLeading;
			case "Ts": return ContentOperator.SetTextRise;
			case "w": return ContentOperator.SetLineWidth;
			case "J": return ContentOperator.SetLineCap;
			case "j": return ContentOperator.SetLineJoin;
			case "M": return ContentOperator.SetMiterLimit;
			case "d": return ContentOperator.SetDash;
			case "ri": return ContentOperator.SetRenderingIntent;
			case "i": return ContentOperator.SetFlatness;
			case "gs": return ContentOperator.SetGState;
			case "m": return ContentOperator.MoveTo;
			case "l": return ContentOperator.AddLine;
			case "c": return ContentOperator.AddCurve;
			case "v": return ContentOperator.AddCurveEndControl;
			case "y": return ContentOperator.AddCurveStartControl;
			case "h": return ContentOperator.ClosePath;
			case "re": return ContentOperator.AddRectangle;
			case "S": return ContentOperator.Stroke;
			case "s": return ContentOperator.StrokeClosed;
			// Both "f" and "F" map to the same non-zero fill.
			case "f": case "F": return ContentOperator.FillNonZero;
			case "f*": return ContentOperator.FillOdd;
			case "B": return ContentOperator.FillNonZeroStroke;
			case "B*": return ContentOperator.FillOddStroke;
			case "b": return ContentOperator.FillNonZeroStrokeClosed;
			case "b*": return ContentOperator.FillOddStrokeClosed;
			case "n": return ContentOperator.EndPath;
			case "sh": return ContentOperator.PaintShading;
			case "Do": return ContentOperator.DoXObject;
			case "BI": return ContentOperator.BeginImage;
			case "ID": return ContentOperator.BeginImageData;
			case "EI": return ContentOperator.EndImage;
			case "BT": return ContentOperator.BeginText;
			case "ET": return ContentOperator.EndText;
			case "Td": return ContentOperator.MoveText;
			case "TD": return ContentOperator.MoveTextLeading;
			case "Tm": return ContentOperator.SetTextTransform;
			case "T*": return ContentOperator.MoveTextLeft;
			case "Tj": return ContentOperator.ShowText;
			case "'": return ContentOperator.ShowTextLeft;
			case "\"": return ContentOperator.ShowTextLeftSpacing;
			case "TJ": return ContentOperator.ShowTextPositioned;
			case "d0": return ContentOperator.SetGlyphWidth;
			case "d1": return ContentOperator.SetGlyphWidthBounds;
			case "BX": return ContentOperator.BeginCompatibility;
			case "EX": return ContentOperator.EndCompatibility;
			case "MP": return ContentOperator.DefineMark;
			case "DP": return ContentOperator.DefineMarkWithProperties;
			case "BMC": return ContentOperator.BeginMark;
			case "BDC": return ContentOperator.BeginMarkWithProperties;
			case "EMC": return ContentOperator.EndMark;
		}
		// Text outside the table, empty text included, returns Unknown, which CheckError reports
		// as an unknown operator.
		return ContentOperator.Unknown;
	}
}

}
