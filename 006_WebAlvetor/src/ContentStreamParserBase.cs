/*
 * Abstract base for content-stream parsers: derived classes supply the character cursor and the
 * typed operand readers, while this class holds the shared lexical helpers. ClassifyToken picks
 * the token kind from a token's first character. DecodeName and DecodeNameToken turn '#xx' escapes
 * in names into characters, and LookupOperator maps operator text to a ContentOperator, falling
 * back to Unknown. ReportParseMessage forwards Error, NotAnOperator and Unknown outcomes to the
 * listener set through SetListener, and does nothing while no listener is set. ReadMatrix builds
 * on the six-number TryReadNumber overload.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The base class for content stream parsers
/// </summary>
internal abstract class ContentStreamParserBase
{
	/// <summary>
	/// GetPosition, GetLength, PeekChar and Advance form the cursor that derived parsers move
	/// through the content; the static helpers below work only on the strings and characters passed
	/// to them.
	/// </summary>
	public abstract long GetPosition();

	public abstract long GetLength();

	public abstract int PeekChar();

	public abstract void Advance();

	public abstract IndirectObject ReadStreamData(out long p0, out long p1);

	public abstract string ReadObjectValue(PageRef p0, bool p1, out PixMap p2);

	public abstract string ReadDictionary(PageRef p0, out DictAtom p1);

	/// <summary>
	/// The TryReadNumber overloads take one, two, three, four or six out arguments; ReadMatrix
	/// depends on the six-number form.
	/// </summary>
	public abstract bool TryReadNumber(out double p0);

	public abstract bool TryReadNumber(out double p0, out double p1);

	public abstract bool TryReadNumber(out double p0, out double p1, out double p2);

	public abstract bool TryReadNumber(out double p0, out double p1, out double p2, out double p3);

	public abstract bool TryReadNumber(out double p0, out double p1, out double p2, out double p3, out double p4, out double p5);

	public abstract bool TryReadNumbers(ref double[] p0);

	public abstract bool TryReadNumberArray(out double[] p0, out double p1);

	public abstract bool TryReadName(out string p0);

	public abstract bool TryReadNameAndNumber(out string p0, out double p1);

	public abstract bool TryReadNumbersName(ref double[] p0, out string p1);

	public abstract bool TryReadNamesAndDictionary(out string p0, out string p1, out DictAtom p2);

	public abstract bool TryReadString(out string p0);

	public abstract bool TryReadNumberPairAndString(out double p0, out double p1, out string p2);

	public abstract bool TryReadNumberAndNameLists(out List<double> p0, out List<string> p1);

	public abstract ContentOperator ReadOperator(PageRef p0, out string p1);

	/// <summary>
	/// Gets the listener
	/// </summary>
	public virtual PdfLexerBase GetListener()
	{
		return Listener;
	}

	/// <summary>
	/// Sets the listener
	/// </summary>
	public virtual void SetListener(PdfLexerBase value)
	{
		Listener = value;
	}

	/// <summary>
	/// Reads six numbers into the matrix
	/// </summary>
	public bool ReadMatrix(AffineMatrix3 colorants)
	{
		// The six values go in the order M11, M12, M21, M22, OffsetX, OffsetY, the a b c d e f
		// order of a PDF matrix, and the result is whatever the derived six-number TryReadNumber
		// returns.
		return TryReadNumber(out colorants.M11, out colorants.M12, out colorants.M21, out colorants.M22, out colorants.OffsetX, out colorants.OffsetY);
	}

	/// <summary>
	/// Signals a message
	/// </summary>
	protected void ReportParseMessage(ContentOperator a, string message)
	{
		// Messages are dropped while no listener is set, and any ContentOperator other than the
		// three below is ignored, so callers can pass any operator without checking it first.
		if (Listener != null)
		{
			// Each handled operator maps to one message kind: Error to Error, NotAnOperator to
			// Unused and Unknown to IgnoredUnknown.
			switch (a)
			{
				case ContentOperator.Error:
					Listener.OnValueSet(this, PdfLexerBase.ParseMessageKind.Error, message); break;
				case ContentOperator.NotAnOperator:
					Listener.OnValueSet(this, PdfLexerBase.ParseMessageKind.Unused, message); break;
				case ContentOperator.Unknown:
					Listener.OnValueSet(this, PdfLexerBase.ParseMessageKind.IgnoredUnknown, message); break;
			}
		}
	}

	/// <summary>
	/// Returns true if the character is whitespace
	/// </summary>
	protected static bool IsWhitespace(char c)
	{
		return Utilities.IsSimpleWhitespace(c);
	}

	/// <summary>
	/// Returns true if the character is a delimiter
	/// </summary>
	protected static bool IsDelimiter(char c)
	{
		return Utilities.IsDelimiterChar(c);
	}

	/// <summary>
	/// Returns the value of a hex digit (0-9, A-F, a-f); any other character gives 0
	/// </summary>
	private static int HexDigitValue(char c)
	{
		return (c >= '0' && c <= '9') ? (c - '0') : ((c >= 'A' && c <= 'F') ? (c - 'A' + 10) : ((c >= 'a' && c <= 'f') ? (c - 'a' + 10) : 0));
	}

	/// <summary>
	/// Returns true if the character is a regular character
	/// </summary>
	protected static bool IsRegularCharacter(char c)
	{
		return Utilities.IsOrdinaryChar(c);
	}

	/// <summary>
	/// Convert escaped hexadecimal representations in a string.
	/// </summary>
	protected static string DecodeName(string s)
	{
		return DecodeName(s, 0, s.Length);
	}

    /// <summary>
    /// Convert escaped hexadecimal representations in a string.
    /// </summary>
    protected static string DecodeName(string s, int start, int length)
    {
        // Find out if there are any escapes
        char c;
        // c3 is the exclusive end, so only s[start] up to s[start + length - 1] is read.
        int i = start, c3 = i + length;
        while (i < c3)
        {
            c = s[i];
            // The first pass looks only for a '#' or a character above 127; a pure-ASCII range
            // with no '#' skips the allocation and reaches the Substring at the end.
            if (c != '#' && c < 128)
            {
                ++i;
                continue;
            }

            // Found an escape, or composed character, so allocate a byte store and copy
            byte[] n3t = new byte[length];
            int num = 0;
            // Copy the prefix scanned so far; all of it passed the first test, so every character
            // fits in a byte.
            while (num < i - start)
            {
                n3t[num] = (byte)s[start + num];
                ++num;
            }
            while (i < c3)
            {
                c = s[i];
                ++i;
                if (c != '#')
                {
                    n3t[num] = (byte)c;
                    ++num;
                    continue;
                }
                int n8s = 0;
                // A '#' at the very end of the range yields byte 0, and a '#' followed by only one
                // character yields that digit times 16, so a trailing "#4" gives 0x40.
                if (i < c3)
                {
                    c = s[i];
                    // Digits, A-F and a-f are hex digits; any other character counts as 0, so
                    // "#4g" decodes to 0x40.
                    n8s = HexDigitValue(c) << 4;
                    ++i;
                    if (i < c3)
                    {
                        c = s[i];
                        ++i;
                        n8s += HexDigitValue(c);
                    }
                }
                // Worked example: "A#20B" fills the buffer with 0x41, 0x20, 0x42 and decodes to "A
                // B".
                n3t[num] = (byte)n8s;
                ++num;
            }
            // The bytes are read as UTF-8, so a multi-byte sequence written as escapes, such as
            // "#C3#A9", becomes the single character é.
            return Encoding.UTF8.GetString(n3t, 0, num);
        }

        // If there are no escapes, return the original string unaltered
        return s.Substring(start, length);
    }

    /// <summary>
    /// Decodes a name token of regular characters and hexadecimal escapes.
    /// </summary>
    public static string DecodeNameToken(string s, int i, int length, ref char[] getThisBabyIn, out int end)
	{
		char c;
		// Unlike DecodeName, the scan stops at the first character that is neither '#' nor
		// regular, and end reports that index so the caller can continue from there.
		int start = i;
		int c3 = i + length;
		while (i < c3)
		{
			c = s[i];
			if (c != '#')
			{
				if (IsRegularCharacter(c))
				{
					++i;
					continue;
				}
				else break;
			}

			// Found an escape, so extend the buffer or allocate a new one
			if (getThisBabyIn == null || getThisBabyIn.Length < length)
			{
				// length is reused as a size estimate: the prefix plus one slot for this escape,
				// then one per later regular character or escape, where k += 2 and the loop's ++k
				// skip an escape's three characters. Example: "ab#41cd" from 0 gives 2 + 1 = 3,
				// then 'c' and 'd' make 5, matching the output "abAcd".
				length = i - start + 1;
				// Estimate the total length
				for (int k = i + 3; k < c3; ++k)
				{
					c = s[k];
					if (c == '#') k += 2;
					else if (!IsRegularCharacter(c)) break;
					++length;
				}
				getThisBabyIn = new char[length];
			}
			int num = 0;
			// Copy the regular prefix unchanged; only the part from the first '#' onward needs
			// decoding.
			while (num < i - start)
			{
				getThisBabyIn[num] = s[start + num];
				++num;
			}
			while (i < c3)
			{
				c = s[i];
				if (c != '#')
				{
					// A non-regular character ends the token here as well, leaving i on it for
					// end.
					if (!IsRegularCharacter(c)) break;
					getThisBabyIn[num] = c;
					++num;
					++i;
					continue;
				}
				// Each escape becomes one char of value 0 to 255 taken straight from the hex
				// digits, with no UTF-8 step, so "#C3#A9" gives two chars here but one in
				// DecodeName.
				int si = 0;
				if (++i < c3)
				{
					c = s[i];
					si = HexDigitValue(c) << 4;
					if (++i < c3)
					{
						c = s[i];
						si += HexDigitValue(c);
					}
				}
				getThisBabyIn[num] = (char)si;
				++num;
				// This steps past the second hex digit; the two ++i in the conditions above
				// already moved past '#' and the first digit.
				++i;
			}
			end = i;
			return new string(getThisBabyIn, 0, num);
		}
		// If there are no escapes, return the original part of the string unaltered
		end = i;
		// With no escapes, the result is the regular run from start up to the stopping index.
		return s.Substring(start, i - start);
	}

	/// <summary>
	/// Evaluates the character and returns the operand type it represents
	/// </summary>
	protected static bool ClassifyToken(char c, out TokenKind t)
	{
		// The return value says whether the character starts a token read as an operand or
		// operator; comments, whitespace (NUL included), braces and stray ')' or '>' give false,
		// with t still set so the caller can skip or report them.
		switch (c)
		{
			// Signs and '.' start a number as well as digits, so ".5" and "-3" are classified from
			// their first character.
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
				{
					// number
					t = TokenKind.ExpectNumber;
					return true;
				}
			case '(':
				{
					// start literal
					t = TokenKind.ExpectStringStart;
					return true;
				}
			// One kind covers both a hex string and a dictionary, so the caller must look at the
			// next character to tell them apart.
			case '<':
				{
					// start hex or dictionary
					t = TokenKind.ExpectAngle;
					return true;
				}
			case '/':
				{
					// name or null name
					t = TokenKind.ExpectName;
					return true;
				}
			case '[':
				{
					// start array or index
					t = TokenKind.ExpectArrayStart;
					return true;
				}
			case ']':
				{
					// end array or index
					t = TokenKind.ExpectArrayEnd;
					return true;
				}
			case '{':
				{
					// start (bad) pdf function type 4
					t = TokenKind.ExpectBadFourStart;
					return false;
				}
			case '}':
				{
					// end (bad) pdf function type 4
					t = TokenKind.ExpectBadFourEnd;
					return false;
				}
			case '%':
				{
					// comment
					t = TokenKind.ExpectComment;
					return false;
				}
			case '\0':
			case '\t':
			case '\n':
			case '\f':
			case '\r':
			case ' ':
				{
					// whitespace
					t = TokenKind.ExpectWhiteSpace;
					return false;
				}
			case ')':
			case '>':
				{
					// bad end literal or hex or dict
					t = TokenKind.ExpectBad;
					return false;
				}
			// Every other character, including letters and the quote marks ' and ", starts an
			// operator whose text LookupOperator can resolve.
			default:
				{
					// operator
					t = TokenKind.ExpectOperator;
					return true;
				}
		}
	}

	/// <summary>
	/// Translates a string into its equivalent ContentOperator value, if any
	/// </summary>
	protected static ContentOperator LookupOperator(string a)
	{
		// Dispatch goes first on length, then on one character, and is confirmed by a full string
		// comparison, so each text costs only a few compares; null gives Unknown.
		if (a != null)
		{
			int length = a.Length;
			switch (length)
			{
				// Single characters map directly, with 'F' and 'f' both giving FillNonZero.
				case 1:
					switch (a[0])
					{
						case '"':
							return ContentOperator.ShowTextLeftSpacing;
						case '\'':
							return ContentOperator.ShowTextLeft;
						case 'B':
							return ContentOperator.FillNonZeroStroke;
						case 'F':
						case 'f':
							return ContentOperator.FillNonZero;
						case 'G':
							return ContentOperator.SetStrokeGray;
						case 'J':
							return ContentOperator.SetLineCap;
						case 'K':
							return ContentOperator.SetStrokeCmyk;
						case 'M':
							return ContentOperator.SetMiterLimit;
						case 'Q':
							return ContentOperator.RestoreState;
						case 'S':
							return ContentOperator.Stroke;
						case 'W':
							return ContentOperator.ClipNonZero;
						case 'b':
							return ContentOperator.FillNonZeroStrokeClosed;
						case 'c':
							return ContentOperator.AddCurve;
						case 'd':
							return ContentOperator.SetDash;
						case 'g':
							return ContentOperator.SetFillGray;
						case 'h':
							return ContentOperator.ClosePath;
						case 'i':
							return ContentOperator.SetFlatness;
						case 'j':
							return ContentOperator.SetLineJoin;
						case 'k':
							return ContentOperator.SetFillCmyk;
						case 'l':
							return ContentOperator.AddLine;
						case 'm':
							return ContentOperator.MoveTo;
						case 'n':
							return ContentOperator.EndPath;
						case 'q':
							return ContentOperator.SaveState;
						case 's':
							return ContentOperator.StrokeClosed;
						case 'v':
							return ContentOperator.AddCurveEndControl;
						case 'w':
							return ContentOperator.SetLineWidth;
						case 'y':
							return ContentOperator.AddCurveStartControl;
					}
					break;
				// Two-character operators are grouped by their second character because many share
				// the first letter 'T'; e.g. "Tj" reaches case 'j' and gives ShowText, while "TJ"
				// reaches case 'J' and gives ShowTextPositioned.
				case 2:
					switch (a[1])
					{
						// Four of the five '*' forms are the odd counterparts of a one-letter
						// operator, e.g. "f*" gives FillOdd where "f" gives FillNonZero; "T*" is
						// the exception.
						case '*':
							switch (a[0])
							{
								case 'B':
									if (a == "B*")
									{
										return ContentOperator.FillOddStroke;
									}
									break;
								case 'T':
									if (a == "T*")
									{
										return ContentOperator.MoveTextLeft;
									}
									break;
								case 'W':
									if (a == "W*")
									{
										return ContentOperator.ClipOdd;
									}
									break;
								case 'b':
									if (a == "b*")
									{
										return ContentOperator.FillOddStrokeClosed;
									}
									break;
								case 'f':
									if (a == "f*")
									{
										return ContentOperator.FillOdd;
									}
									break;
							}
							break;
						case '0':
							if (a == "d0")
							{
								return ContentOperator.SetGlyphWidth;
							}
							break;
						case '1':
							if (a == "d1")
							{
								return ContentOperator.SetGlyphWidthBounds;
							}
							break;
						case 'C':
							if (a == "SC")
							{
								return ContentOperator.SetStrokeColor;
							}
							break;
						case 'D':
							if (a == "ID")
							{
								return ContentOperator.BeginImageData;
							}
							if (a == "TD")
							{
								return ContentOperator.MoveTextLeading;
							}
							break;
						case 'G':
							if (a == "RG")
							{
								return ContentOperator.SetStrokeRgb;
							}
							break;
						case 'I':
							if (a == "BI")
							{
								return ContentOperator.BeginImage;
							}
							if (a == "EI")
							{
								return ContentOperator.EndImage;
							}
							break;
						case 'J':
							if (a == "TJ")
							{
								return ContentOperator.ShowTextPositioned;
							}
							break;
						case 'L':
							if (a == "TL")
							{
								return ContentOperator.SetTextLeading;
							}
							break;
						case 'P':
							if (a == "MP")
							{
								return ContentOperator.DefineMark;
							}
							if (a == "DP")
							{
								return ContentOperator.DefineMarkWithProperties;
							}
							break;
						case 'S':
							if (a == "CS")
							{
								return ContentOperator.SetStrokeColorSpace;
							}
							break;
						case 'T':
							if (a == "BT")
							{
								return ContentOperator.BeginText;
							}
							if (a == "ET")
							{
								return ContentOperator.EndText;
							}
							break;
						case 'X':
							if (a == "BX")
							{
								return ContentOperator.BeginCompatibility;
							}
							if (a == "EX")
							{
								return ContentOperator.EndCompatibility;
							}
							break;
						case 'c':
							if (a == "sc")
							{
								return ContentOperator.SetFillColor;
							}
							if (a == "Tc")
							{
								return ContentOperator.SetCharSpacing;
							}
							break;
						case 'd':
							if (a == "Td")
							{
								return ContentOperator.MoveText;
							}
							break;
						case 'e':
							if (a == "re")
							{
								return ContentOperator.AddRectangle;
							}
							break;
						case 'f':
							if (a == "Tf")
							{
								return ContentOperator.SetFont;
							}
							break;
						case 'g':
							if (a == "rg")
							{
								return ContentOperator.SetFillRgb;
							}
							break;
						case 'h':
							if (a == "sh")
							{
								return ContentOperator.PaintShading;
							}
							break;
						case 'i':
							if (a == "ri")
							{
								return ContentOperator.SetRenderingIntent;
							}
							break;
						case 'j':
							if (a == "Tj")
							{
								return ContentOperator.ShowText;
							}
							break;
						case 'm':
							if (a == "cm")
							{
								return ContentOperator.Transform;
							}
							if (a == "Tm")
							{
								return ContentOperator.SetTextTransform;
							}
							break;
						case 'o':
							if (a == "Do")
							{
								return ContentOperator.DoXObject;
							}
							break;
						case 'r':
							if (a == "Tr")
							{
								return ContentOperator.SetTextRender;
							}
							break;
						case 's':
							if (a == "cs")
							{
								return ContentOperator.SetFillColorSpace;
							}
							if (a == "Ts")
							{
								return ContentOperator.SetTextRise;
							}
							if (a == "gs")
							{
								return ContentOperator.SetGState;
							}
							break;
						case 'w':
							if (a == "Tw")
							{
								return ContentOperator.SetWordSpacing;
							}
							break;
						case 'z':
							if (a == "Tz")
							{
								return ContentOperator.SetHorzTextScale;
							}
							break;
					}
					break;
				// Three-character operators are grouped by their first character; "SCN" and "scn"
				// differ only in case and map to the stroke and fill forms.
				case 3:
					switch (a[0])
					{
						case 'B':
							if (a == "BMC")
							{
								return ContentOperator.BeginMark;
							}
							if (a == "BDC")
							{
								return ContentOperator.BeginMarkWithProperties;
							}
							break;
						case 'E':
							if (a == "EMC")
							{
								return ContentOperator.EndMark;
							}
							break;
						case 'S':
							if (a == "SCN")
							{
								return ContentOperator.SetStrokeColorName;
							}
							break;
						case 's':
							if (a == "scn")
							{
								return ContentOperator.SetFillColorName;
							}
							break;
					}
					break;
			}
		}
		// Unknown also covers an empty string and any length above three.
		return ContentOperator.Unknown;
	}

	/// <summary>
	/// The listener notified of parse messages
	/// </summary>
	protected PdfLexerBase Listener;
}
