using System;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf7.Objects
{
	using System.ComponentModel;

	/// <summary>
	/// A specific font as used in the document.
	/// </summary>
	[Category("Component"), Description("A specific font as used in the document.")]
	internal class FontObject : IndirectObject
	{
		internal FontObject(NIndirectObject inIndirectObject, ObjectSoup inObjects) : base(inIndirectObject, inObjects) { }

		internal static FontObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<FontObject>(inIDs, inObjects); }

		/// <summary>
		/// The support for encoding text.
		/// </summary>
		[Category("Settings"), Description("The support for encoding text.")]
		public enum EncodingSupport
		{
			/// <summary>
			/// Encode all text.
			/// </summary>
			[Category("Settings"), Description("Encode all text.")]
			All,
			/// <summary>
			/// Encode nothing if any character is not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode nothing if any character is not included in the font.")]
			NoneIfAnyNotSupported,
			/// <summary>
			/// Encode up to and excluding the first character not included in the font.
			/// </summary>
			[Category("Settings"), Description("Encode up to and excluding the first character not included in the font.")]
			SupportedPrefix
		}

		/// <summary>
		/// The font writing mode type.
		/// </summary>
		[Category("Settings"), Description("The font writing mode type.")]
		public enum WritingModeType
		{
			/// <summary>
			/// Horizontal writing mode.
			/// </summary>
			[Category("Settings"), Description("Horizontal writing mode.")]
			Horizontal,
			/// <summary>
			/// Vertical writing mode.
			/// </summary>
			[Category("Settings"), Description("Vertical writing mode.")]
			Vertical
		}

		/// <summary>
		/// The font writing mode.
		/// </summary>
		[Category("Settings"), Description("The font writing mode.")]
		public WritingModeType WritingMode { get { int vertical; mIndirectObject.get_Vertical(out vertical); System.GC.KeepAlive(this); return (vertical == 1 ? WritingModeType.Vertical : WritingModeType.Horizontal); } }

		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support) { int dummy; return EncodeText(text, support, out dummy); }
		
		/// <summary>
		/// Encode text for use with PDF text operators.
		/// </summary>
		[Category("Operation"), Description("Encode text for use with PDF text operators.")]
		public string EncodeText(string text, EncodingSupport support, out int outCount)
		{
			// Null text returns null with a count of 0 and never reaches the font.
			if (text == null) { outCount = 0; return null; }

			// The native result is a count, a space, then the encoded string in parentheses or
			// angle brackets; "3 (abc)" gives outCount 3 and returns "(abc)".
			string s=mIndirectObject.InvokeMethod(ObjectMethod.EncodeText, 0, (int)support, text); System.GC.KeepAlive(this);
			// A null result is treated as an allocation failure.
			if (s == null) throw new OutOfMemoryException("Failed to allocate memory.");

			int firstSpace = s.IndexOf(' ');
			if (firstSpace < 0) throw PDFException.Create("Unexpected error occurred while encoding text.");

			// Invariant culture keeps the parse independent of the current culture; a non-numeric
			// prefix throws FormatException.
			outCount = int.Parse(s.Substring(0, firstSpace), System.Globalization.NumberFormatInfo.InvariantInfo);

			int firstBracket = s.IndexOfAny(new char[] { '(', '<' });
			if (firstBracket < 0) throw PDFException.Create("Unexpected error occurred while encoding text.");

			// The closing delimiter must match the opening one, and LastIndexOf keeps any ')' or
			// '>' inside the encoded bytes.
			int lastBracket = s.LastIndexOf(s[firstBracket] != '<' ? ')' : '>');
			if (lastBracket < 0) throw PDFException.Create("Unexpected error occurred while encoding text.");

			// Both delimiters are kept, so the result can be used directly as a text operand.
			return s.Substring(firstBracket, lastBracket + 1 - firstBracket);
		}
	}
}
