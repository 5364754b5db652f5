/*
 * Wraps a font dictionary so callers can read its metrics, names and flags, lazily load its glyph,
 * width and kerning tables, and rework its embedded program by storing a smaller re-encoded
 * stream, merging it with another registered font, or registering a subset. Most values are read
 * and written as strings through amuk, using keys looked up in StringTable. Static helpers narrow
 * text to a character set by keeping the characters the set covers and replacing the rest through
 * a fallback mapper. The file also holds a two-child element that renders its children between
 * named markers, an element with start and end points written to XML, a native call that takes
 * credentials and an application with arguments, a finalizable handle holder, and a cloner that
 * copies state by runtime type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Xml;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue.Internal;

[Category("Component")]
internal sealed partial class FontObject : ParseContext, IEquatable<FontObject>
{
	[Category("Settings")]
	[Description("The font writing mode.")]
	public WritingModeEnum WritingMode { get; }

	/// <summary>
	/// Convenience overload that drops the count produced by the three-argument form.
	/// </summary>
	[Category("Operation")]
	public string ParseEntry(string text, SearchMode mode)
	{
		int count;
		return ParseEntry(text, mode, out count);
	}

	/// <summary>
	/// Sends the mode as an int together with the text to nwj.alvb. The reply must begin with a
	/// decimal count followed by a space, and must contain a bracketed part. For example, the reply
	/// "3 x (a b c)" gives count 3 and returns "(a b c)". Null text returns null with a count of 0
	/// and makes no call.
	/// </summary>
	[Category("Operation")]
	public string ParseEntry(string text, SearchMode mode, out int count)
	{
		if (text == null)
		{
			count = 0;
			return null;
		}

		string entry = nwj.alvb(but.yiw, 0, (int)mode, text);
		// Keeps this object reachable until the external call has returned, so it cannot be
		// finalized while that call is running.
		GC.KeepAlive(this);
		if (entry == null) throw new OutOfMemoryException(StringTable.adwg(1990458041));
		var index = entry.IndexOf(' ');
		if (index < 0) throw IGException.Create(StringTable.adwg(1990458074));
		// The count is parsed with invariant formatting, so the result does not depend on the
		// current culture.
		count = int.Parse(entry.Substring(0, index), NumberFormatInfo.InvariantInfo);
		index = entry.IndexOfAny(new[] { '(', '<' });
		if (index < 0) throw IGException.Create(StringTable.adwg(1990458074));
		// The closing character follows the first opener found: '<' pairs with '>' and '(' pairs
		// with ')'. LastIndexOf takes the final closer, so nested brackets stay inside the
		// returned substring.
		int end = entry.LastIndexOf((entry[index] == '<') ? '>' : ')');
		if (end < 0) throw IGException.Create(StringTable.adwg(1990458074));
		return entry.Substring(index, end + 1 - index);
	}

	/// <summary>
	/// Re-encodes the text through the glyph-to-unicode tables into a new ContentStream. It
	/// replaces the stored stream with a reference to the new one only when the new stream's amwz
	/// is strictly smaller. It returns false when no ContentStream is stored under the key, or when
	/// the new stream is not smaller.
	/// </summary>
	internal bool TryStoreSubset(string text)
	{
		if (nxf(Atom.albi(amuj, StringTable.adwg(1990473288))) is ContentStream font)
		{
			// When no text is supplied, a value stored in the font dictionary is used instead.
			if (text == null) text = amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457623));


			// Reading GlyphToUnicodeMap and GlyphToUnicodeStrings triggers LoadTables, so the
			// tables are filled before encoding begins.
			StringBuilder code = cvj.aftn(text, GlyphToUnicodeMap, GlyphToUnicodeStrings, !IsComposite);
			ContentStream subset = new ContentStream(amul);
			subset.qkh(code.ToString());
			subset.qkj();

			// no transcode when bigger.
			if (subset.amwz >= font.amwz) return false;
			Atom.albk(amuj, StringTable.adwg(1990473288), new ReferenceAtom(subset));
			return true;
		}

		return false;
	}

	[Category("Settings")]
	[Description("Whether the font contains an embedded subset.")]
	public bool IsSubset => LayerRenderer.haa(nyg(StringTable.adwg(1990457635)));

	[Category("Settings")]
	[Description("The PostScript name of the font.")]
	public string PostScriptName
	{
		get
		{
			// The first computed value is cached. When nyg returns null and haa is false, nothing
			// is cached and the value is computed again on each read.
			if (postScriptName != null) return postScriptName;
			var fontFamily = nyg(StringTable.adwg(1990457635));
			// Uses the same haa test as IsSubset. When that test passes, the first seven
			// characters are dropped, so a 10-character stored name yields its last three
			// characters.
			return postScriptName = LayerRenderer.haa(fontFamily)
				? fontFamily.Substring(7)
				: fontFamily;
		}
	}

	[Category("Settings")]
	[Description(
		"Whether to exlude invalid glyphs from our lookup tables. When fonts are subsetted the glyphs in the tables may be rendered invalid because they are not used. By default we attempt to detect such glyphs and exclude them from any operations or font properties. "
	)]
	public bool ExcludeInvalidGlyphs
	{
		// Both accessors forward to the shared tables object, so the setting affects every table
		// property below.
		get => tables.efc();
		set => tables.efd(value);
	}

	/// <summary>
	/// Loads the glyph and width tables at most once, because efe reports that they are already
	/// loaded. Every table property except KerningPairs calls this first, so the first read of any
	/// of them pays the load cost.
	/// </summary>
	void LoadTables()
	{
		if (tables.efe()) return;
		tables.efj((cym.cyn)3,
			nwk.wcm().ajpk, nwk.wbq, nwj);
		GC.KeepAlive(nwk);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Kerning is loaded separately from the other tables, so its cost is paid only when
	/// KerningPairs is read.
	/// </summary>
	void LoadKerning()
	{
		if (tables.eff()) return;
		tables.efi((cym.cyn)3,
			nwk.wcm().ajpk, nwk.wbq, nwj);
		GC.KeepAlive(nwk);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Returned directly from the tables object after loading; the property does not build a new
	/// dictionary.
	/// </summary>
	[Category("Settings")]
	[Description("The unicode to glyph mapping table for all the characters in the font.")]
	public IDictionary<char, char> UnicodeToGlyphMap
	{
		get
		{
			LoadTables();
			return tables.eew;
		}
	}

	[Category("Settings")]
	[Description("The glyph to unicode mapping table for all the characters in the font.")]
	public IDictionary<char, char> GlyphToUnicodeMap
	{
		get
		{
			LoadTables();
			return tables.eex;
		}
	}


	[Category("Settings")]
	[Description(
		"The glyph to unicode string mapping table for all the characters in the font that contain one. This should be viewed as a supplement and an override for the GlyphToUnicode and UnicodeToGlyph mappings."
	)]
	public IDictionary<char, string> GlyphToUnicodeStrings
	{
		get
		{
			LoadTables();
			return tables.eey;
		}
	}

	[Category("Settings")]
	[Description("The character widths in thousandths of a unit for all the characters in the font.")]
	public IDictionary<char, int> CharWidthsByChar
	{
		get
		{
			LoadTables();
			return tables.efg();
		}
	}

	[Category("Settings")]
	[Description(
		"The character widths in thousandths of a unit for characters in the font. These values are indexed by native character code. If there is no entry for a particular character you should use the DefaultWidth."
	)]
	public IDictionary<int, int> CharWidthsByCode
	{
		get
		{
			LoadTables();
			return tables.eev;
		}
	}

	[Category("Settings")]
	[Description(
		"The default character width in thousandths of a unit for any character which does not have a defined width."
	)]
	public int DefaultWidth
	{
		get
		{
			LoadTables();
			return tables.eez;
		}
	}

	[Category("Settings")]
	[Description("The character widths in thousandths of a unit for all the characters in the font.")]
	public IDictionary<CodePoint, int> CharWidths
	{
		get
		{
			LoadTables();
			return tables.eeu;
		}
	}

	[Category("Settings")]
	[Description("The kerning values in thousandths of a unit for all kerning character pairs in the font.")]
	public IDictionary<CodePair<CodePoint, CodePoint>, int> KerningPairs
	{
		get
		{
			LoadKerning();
			return tables.efb;
		}
	}

	/// <summary>
	/// The FontEntryCache is created on the first call and bound to this font. Later calls reuse
	/// the same instance.
	/// </summary>
	[Category("Settings")]
	public VectorPair GetCachedEntry(int index)
	{
		if (entryCache == null) entryCache = new FontEntryCache(this);
		return entryCache.fyu(index);
	}

	internal struct VectorPair
	{
		public System.Windows.Vector Origin;

		public System.Windows.Vector Extent;
	}


	/// <summary>
	/// Supplies CodePoint keys and CodePoint pairs to the generic base type. The tables field is an
	/// instance of this class, so all lookup tables are held inside it. Validity checks and char
	/// conversion both go through ScalarSource, using the code point's scalar value.
	/// </summary>
	internal sealed class CodeKeyFactory : br<CodePoint, CodePair<CodePoint, CodePoint>>
	{
		public override CodePoint CreateKey(char a)
		{
			return new CodePoint(a);
		}

		public override CodePoint CreateKey(int a)
		{
			return new CodePoint(a);
		}

		public override CodePoint CreateKey(char a, char b)
		{
			return new CodePoint(a, b);
		}

		public override int GetCodeValue(CodePoint code)
		{
			return code.GetScalarValue();
		}

		public override bool IsValidCode(CodePoint code)
		{
			return ScalarSource.qfk(code.GetScalarValue());
		}

		public override bool TryGetChar(CodePoint code, out char value)
		{
			return ScalarSource.qfl(code.GetScalarValue(), out value);
		}

		public override CodePair<CodePoint, CodePoint> CreatePair(CodePoint first,
			CodePoint second)
		{
			return new CodePair<CodePoint, CodePoint>(in first, in second);
		}

		public override CodePair<CodePoint, CodePoint> CreatePair(char a, char b)
		{
			CodePoint first = new CodePoint(a);
			CodePoint second = new CodePoint(b);
			return new CodePair<CodePoint, CodePoint>(in first, in second);
		}

		public override CodePair<CodePoint, CodePoint> CreatePair(int a, int b)
		{
			CodePoint first = new CodePoint(a);
			CodePoint second = new CodePoint(b);
			return new CodePair<CodePoint, CodePoint>(in first, in second);
		}
	}

	/// <summary>
	/// Holds the fallback mapper delegate that ConvertToNarrow creates, so later calls reuse it
	/// rather than allocating a new delegate each time.
	/// </summary>
	private static class DelegateCache
	{
		public static Func<char, char> Mapper;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FontEntryCache entryCache;


	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string postScriptName;


	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CodeKeyFactory tables = new CodeKeyFactory();

	internal FontObject(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver)
	{
	}

	/// <summary>
	/// Builds a header from the font point, the two rectangles, the typeface handle and the factor,
	/// which is formatted with the invariant culture. It then sends that header, followed by the
	/// text, to nwj.alvb together with the header's length. When the reply starts with the
	/// StringTable marker, the remainder is placed in size and null is returned. Otherwise the
	/// reply is returned and size is null. A null reply makes both results null.
	/// </summary>
	internal string BuildFontKey(string text, PagePoint font, Rectangle2 item, TextStyle typeface, double factor, Rectangle2 bounds, out string size)
	{
		var provideForString = NumberFormatInfo.InvariantInfo;

		string arg = string.Format(StringTable.adwg(1990458006), font.nativePoint.agbf(),
			item.vlr.qla(), typeface.Handle.utp(),
			factor.ToString(provideForString), bounds.vlr.qla());

		string str = nwj.alvb(but.yix, arg.Length, 0, arg + text);
		GC.KeepAlive(this);
		GC.KeepAlive(font);
		GC.KeepAlive(item);
		GC.KeepAlive(typeface);
		GC.KeepAlive(bounds);
		if (str != null && str.StartsWith(StringTable.adwg(1990458026), StringComparison.Ordinal))
		{
			// Removes the first eight characters of the reply and keeps the rest as the size.
			size = str.Substring(8);
			return null;
		}

		size = null;
		return str;
	}

	/// <overload>
	///    Compares this object with another, and returns whether they are interchangeable.
	/// </overload>
	[Category("Settings")]
	[Description("Test whether the two FontObjects are the same.")]
	public bool Equals(FontObject other)
	{
		return base.Equals(other);
	}

	/// <summary>
	///    Gets the bounding box for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The bounding box for the glyphs in this font.")]
	public Rectangle2 GlyphBoundingBox => new Rectangle2(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990480324)));

	/// <summary>
	/// These metric properties all share one pattern. The stored string is parsed with
	/// int.TryParse, which uses the current culture, and a missing or non-numeric value yields 0.
	/// </summary>
	[Category("Settings")]
	[Description("The line spacing for the glyphs in this font.")]
	public int LineSpacing
	{
		get
		{
			int result = 0;
			int.TryParse(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457657)), out result);
			return result;
		}
	}

	[Category("Settings")]
	[Description("The line gap for the glyphs in this font.")]
	public int LineGap
	{
		get
		{
			int result = 0;
			int.TryParse(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457675)), out result);
			return result;
		}
	}

	/// <summary>
	///    Gets the ascent for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The ascent for the glyphs in this font.")]
	public int Ascent
	{
		get
		{
			int result = 0;
			int.TryParse(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990504695)), out result);
			return result;
		}
	}

	/// <summary>
	///    Gets the descent for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The descent for the glyphs in this font.")]
	public int Descent
	{
		get
		{
			int result = 0;
			int.TryParse(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990480357)), out result);
			return result;
		}
	}

	/// <summary>
	///    Gets the ascender for the glyphs in this font.
	/// </summary>
	[Category("Settings")]
	[Description("The ascender for the glyphs in this font.")]
	public int Ascender
	{
		get
		{
			int result = 0;
			int.TryParse(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457689)), out result);
			return result;
		}
	}

	[Category("Settings")]
	[Description("The descender for the glyphs in this font.")]
	public int Descender
	{
		get
		{
			int result = 0;
			int.TryParse(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457704)), out result);
			return result;
		}
	}

	internal int ReadStoredInt()
	{
		int result = 0;
		int.TryParse(amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457720)), out result);
		return result;
	}

	[Category("Settings")]
	[Description("Whether the font is a complex composite font.")]
	public bool IsComposite { get; }

	/// <summary>
	/// Reads the Subtype-like value from an atom looked up in amuj and reports true when it matches
	/// either of two StringTable names.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the font is a descendent of a complex composite font.")]
	public bool IsDescendantOfComposite
	{
		get
		{
			var subType = Atom.albc(nxd(Atom.albi(amuj,
				StringTable.adwg(1990499613))));
			return subType == StringTable.adwg(1990496885) || subType == StringTable.adwg(1990496896);
		}
	}

	/// <summary>
	/// Clears one stored entry to an empty string before writing the value under a second key. The
	/// two keys are different entries.
	/// </summary>
	internal void WriteStoredIdentity(int value)
	{
		nyk(StringTable.adwg(1990457746), string.Empty);
		nyl(StringTable.adwg(1990457781), value);
	}

	/// <summary>
	/// ReadNativeInt and WriteNativeInt use the same key on nkx(), so a value written by one is
	/// read back by the other.
	/// </summary>
	internal int ReadNativeInt() => amuk.__n476064b9206420a88e5e5667(nkx(), StringTable.adwg(1990643432));

	internal void WriteNativeInt(int value) => amuk.__n039cc3082ed3eba64d31e107(nkx(), StringTable.adwg(1990643432),
		value.ToString());

	[Category("Settings")]
	[Description("Whether the font is a complex composite glyph encoded identity font.")]
	public bool IsIdentityEncoded
	{
		get
		{
			string encoding = nyg(StringTable.adwg(1990643008));
			return encoding == StringTable.adwg(1990643038) || encoding == StringTable.adwg(1990643055);
		}
	}

	/// <summary>
	/// Stored as an integer and cast to the enum in both directions. The setter writes the value as
	/// a decimal string.
	/// </summary>
	[Category("Settings")]
	[Description("The Font Descriptor Flags entry.")]
	public DescriptorFlagsEnum DescriptorFlags
	{
		get => (DescriptorFlagsEnum)amuk.__n476064b9206420a88e5e5667(nkx(),
			StringTable.adwg(1990328200));
		set => amuk.__n039cc3082ed3eba64d31e107(nkx(), StringTable.adwg(1990328200),
			((int)value).ToString());
	}

	/// <summary>
	///    Gets whether the font is for vertical writing.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the font is for vertical writing.")]
	public bool IsVertical { get; }

	/// <summary>
	/// Strips at most one suffix from the PostScript name, taking the first match in list order,
	/// and looks up a registered font by that name and charset. If none is found, it tries an
	/// alternative name, but only when one of two dictionary entries qualifies. It returns false
	/// when no font is found, or when the encodings differ. Otherwise it shares or copies the
	/// property record with the found font.
	/// </summary>
	[Category("Operation")]
	public bool TryMergeGlyphs()
	{
		string fontFamily = PostScriptName;
		string fontName = fontFamily;

		foreach (string modifier in new[]
		         {
			         StringTable.adwg(1990457802), StringTable.adwg(1990457822), StringTable.adwg(1990457836),
			         StringTable.adwg(1990457854), StringTable.adwg(1990457347), StringTable.adwg(1990457362)
		         })
		{
			if (!fontName.EndsWith(modifier, StringComparison.Ordinal)) continue;

			fontName = fontName.Substring(0, fontName.Length - modifier.Length);
			break;
		}

		// Composite fonts are looked up with charset kind 1; all other fonts use kind 0.
		int fontInfoIndex = amuk.__n187f7c1e8e10bbfe3433d0df(fontName, (CharsetKind)(IsComposite ? 1 : 0));

		if (fontInfoIndex == 0)
		{
			// The alternative name is derived from the full PostScript name, not from the name
			// with its suffix removed.
			string cidFontName = hn.gap(hn.gaq(fontFamily));
			if (!string.IsNullOrEmpty(cidFontName))
			{
				bool embedded = amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990328233)) ==
					StringTable.adwg(1990483184);
				bool found = amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457389)) !=
					string.Empty;
				if (embedded || found)
				{
					fontInfoIndex = cidFontName != null
						? amuk.__n187f7c1e8e10bbfe3433d0df(cidFontName, CharsetKind.Latin)
						: 0;
					if (fontInfoIndex != 0)
					{
						amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990643236),
							amuk.__n76126fbaae91aded22f5007c(fontInfoIndex,
								StringTable.adwg(1990457395)));
						amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990643699),
							amuk.__n76126fbaae91aded22f5007c(fontInfoIndex,
								StringTable.adwg(1990332339)));
						// The three extra entries are copied only when the second lookup value was
						// empty, so an existing value there is kept.
						if (!found)
						{
							amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990457417),
								amuk.__n76126fbaae91aded22f5007c(fontInfoIndex,
									StringTable.adwg(1990457417)));
							amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990457434),
								amuk.__n76126fbaae91aded22f5007c(fontInfoIndex,
									StringTable.adwg(1990457434)));
							amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990457389),
								amuk.__n76126fbaae91aded22f5007c(fontInfoIndex,
									StringTable.adwg(1990457389)));
						}
					}
				}
			}
		}

		if (fontInfoIndex == 0) return false;

		// This call on the registry runs before the registry is indexed.
		amuk.ansl.amzx.dsa();

		// The entry at fontInfoIndex must be a FontObject; the cast throws otherwise. A font whose
		// amud matches this one counts as already merged.
		if (((FontObject)amuk.ansl[fontInfoIndex]).amud == amud) return true;
		string encoding = amuk.__n76126fbaae91aded22f5007c(nkx(),
			StringTable.adwg(1990643411));
		{
			string otherEncoding = amuk.__n76126fbaae91aded22f5007c(
				((FontObject)amuk.ansl[fontInfoIndex]).nkx(), StringTable.adwg(1990643411));
			if (encoding != otherEncoding) return false;

			int fontProperties = amuk.__n476064b9206420a88e5e5667(nkx(),
				StringTable.adwg(1990643432));
			int otherfontProperties = amuk.__n476064b9206420a88e5e5667(
				((FontObject)amuk.ansl[fontInfoIndex]).nkx(), StringTable.adwg(1990643432));
			// When both fonts have a property record, three values are copied from the other
			// font's record into this one. The PostScript name is then written under two keys.
			if (fontProperties != 0 && otherfontProperties != 0)
			{
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990457450),
					amuk.__n76126fbaae91aded22f5007c(otherfontProperties,
						StringTable.adwg(1990457450)));
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990457466),
					amuk.__n76126fbaae91aded22f5007c(otherfontProperties,
						StringTable.adwg(1990457466)));
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990457483),
					amuk.__n76126fbaae91aded22f5007c(otherfontProperties,
						StringTable.adwg(1990457483)));
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990457508), fontFamily);
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990643236), fontFamily);
				return true;
			}

			// When only the other font has a record, this font is pointed at that same record.
			if (fontProperties == 0 && otherfontProperties != 0)
			{
				amuk.__n039cc3082ed3eba64d31e107(nkx(), StringTable.adwg(1990643432),
					otherfontProperties);
				return true;
			}

			return false;
		}
	}

	[Category("Settings")]
	[Description("The embedded font file.")]
	public ContentStream EmbeddedFontFile
	{
		get
		{
			// A returned index of 0 means there is no embedded file. An entry that is not a
			// ContentStream also yields null.
			int fontFileIndex = LayerRenderer.hat(amuk.ajpk, nwj);
			GC.KeepAlive(this);
			GC.KeepAlive(amuk);

			return fontFileIndex != 0 ? amuk.ansl[fontFileIndex] as ContentStream : null;
		}
	}

	[Category("Operation")]
	public int ResolveSubsetIndex()
	{
		return IsComposite ? ResolveCompositeIndex() : ResolveStandardIndex();
	}

	/// <summary>
	/// Registers a subset only when bit 4 of DescriptorFlags is clear and the program type matches
	/// one of three names. If the first key is empty, the program type is read from a second key.
	/// The PostScript name must also not end with the first or third suffix tested in
	/// TryMergeGlyphs.
	/// </summary>
	internal int ResolveStandardIndex()
	{
		int result = 0;
		if ((DescriptorFlags & (DescriptorFlagsEnum)4) == 0)
		{
			string programType = amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457521));
			if (programType == string.Empty)
				programType = amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990328233));
			if (programType == StringTable.adwg(1990483184) || programType == StringTable.adwg(1990483137) ||
			    programType == StringTable.adwg(1990483160))
			{
				var fontFamily = PostScriptName;
				if (!fontFamily.EndsWith(StringTable.adwg(1990457802),
					    StringComparison.Ordinal) && !fontFamily.EndsWith(
					    StringTable.adwg(1990457836), StringComparison.Ordinal))
					result = RegisterSubset();
			}
		}

		return result;
	}

	/// <summary>
	/// Acts only when a property record exists, and only when either a dictionary entry matches a
	/// StringTable value or an embedded file exists. It replaces the record with a new one built
	/// from a value held in the old record. It writes the PostScript name under two keys and clears
	/// three entries in the new record. It returns the file's amwz, or 0 when there is no file or
	/// nothing is done.
	/// </summary>
	internal int RegisterSubset()
	{
		int result = 0;
		int fontProperties = amuk.__n476064b9206420a88e5e5667(amud,
			StringTable.adwg(1990643432));
		if (fontProperties != 0)
		{
			string fontFamily = PostScriptName;
			var file = EmbeddedFontFile;
			if (amuk.__n76126fbaae91aded22f5007c(amud, StringTable.adwg(1990457564)) ==
			    StringTable.adwg(1990500549) || file != null)
			{
				if (file != null) result = file.amwz;


				fontProperties = amuk.__n371444ea244a82b1ad2c9efe(
					amuk.__n76126fbaae91aded22f5007c(fontProperties,
						StringTable.adwg(1990646546)));
				amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990643432),
					fontProperties);

				amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990643236),
					fontFamily);
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990457508), fontFamily);
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990457570), string.Empty);
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990457598), string.Empty);
				amuk.__n039cc3082ed3eba64d31e107(fontProperties,
					StringTable.adwg(1990459147), string.Empty);
			}
		}

		return result;
	}

	/// <summary>
	/// Skipped when there is no descendant or when the font is identity encoded. Otherwise the
	/// PostScript name is written to this dictionary first, and the descendant's RegisterSubset
	/// produces the result.
	/// </summary>
	internal int ResolveCompositeIndex()
	{
		int descendant = nkx();
		if (descendant != 0 && !IsIdentityEncoded)
		{
			var font = amuk.ansl[descendant] as FontObject;
			if (font != null && amuk.__n476064b9206420a88e5e5667(descendant,
				    StringTable.adwg(1990643432)) != 0)
			{
				amuk.__n039cc3082ed3eba64d31e107(amud, StringTable.adwg(1990643236),
					PostScriptName);
				return font.RegisterSubset();
			}
		}

		return 0;
	}

	/// <summary>
	/// Unicode is rejected. A null table from hab is passed through as null. Any other table is
	/// copied into a SortedList, so the caller gets its own copy ordered by key.
	/// </summary>
	public static IDictionary<char, char> GetGlyphToUnicodeMap(CharsetKind charset, bool variant)
	{
		if (charset == CharsetKind.Unicode)
			throw IGException.Create(StringTable.adwg(1990459168));
		IDictionary<char, char> result = LayerRenderer.hab(charset.ToString(), variant, false);
		if (result == null) return null;
		return new SortedList<char, char>(result);
	}

	public static string ConvertToNarrow(CharsetKind charset, bool variant, string text)
	{
		Func<char, char> mapper = DelegateCache.Mapper;
		if (mapper == null)
		{
			mapper = GetFallbackChar;
			DelegateCache.Mapper = mapper;
		}

		return ConvertWithMapper(charset, variant, text, mapper);
	}

	/// <summary>
	/// Keeps each character that lies in the table's [hbm, hbn] range or is a key of the map. Any
	/// other character is replaced by mapper's result, and that result must itself be a map key or
	/// an exception is thrown. The text must not be null.
	/// </summary>
	public static string ConvertWithMapper(CharsetKind charset, bool variant, string text, Func<char, char> mapper)
	{
		if (mapper == null)
			throw new NullReferenceException(StringTable.adwg(1990459247));
		LayerRenderer.lb table = LayerRenderer.lb.hbj(charset);
		StringBuilder builder;
		int index;
		char ch;
		LayerRenderer.lb.lc range = table.hbl(variant, false);
		IDictionary<char, char> map = table.hbk(variant, false);
		builder = null;
		for (index = 0; index < text.Length; index++)
		{
			ch = text[index];
			// The && binds tighter than ||, so the condition reads as (in range) or (is a map
			// key).
			if (ch >= range.hbm && ch <= range.hbn || map.ContainsKey(ch))
			{
				// Until the first replacement, builder stays null and nothing is copied. When no
				// replacement happens, the original string instance is returned.
				if (builder != null) builder.Append(ch);
			}
			else
			{
				char replacement = mapper(ch);
				if (!map.ContainsKey(replacement))
					throw new Exception(StringTable.adwg(1990459256));

				if (builder == null)
				{
					builder = new StringBuilder(text.Length);
					// On the first replacement, all characters before it are copied at once. For
					// example, with "a–b", "a" is copied first, then '-' is appended, provided '-'
					// is a map key.
					builder.Append(text, 0, index);
				}

				builder.Append(replacement);
			}
		}

		if (builder != null) return builder.ToString();

		return text;
	}

	private static char GetFallbackChar(char value)
	{
		switch (CharUnicodeInfo.GetUnicodeCategory(value))
		{
			case UnicodeCategory.SpaceSeparator: return ' ';
			case UnicodeCategory.SpacingCombiningMark: return ' ';
			case UnicodeCategory.Control: return ' ';
			case UnicodeCategory.Format: return ' ';
			case UnicodeCategory.DashPunctuation: return '-';
			case UnicodeCategory.ConnectorPunctuation: return '-';
			case UnicodeCategory.InitialQuotePunctuation: return '"';
			case UnicodeCategory.FinalQuotePunctuation: return '"';
			default: return '?';
		}
	}
}

internal sealed class ResourceRecord : IDescriptor
{
	public deg Target;

	/// <summary>
	/// Always reports ObjectKind 6.
	/// </summary>
	[SpecialName]
	public ObjectKind Kind() => (ObjectKind)6;
}

internal sealed partial class ElementWrapper : Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element firstChild;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element secondChild;

	public ElementWrapper()
	{
	}

	/// <summary>
	/// Rejects an atom and dictionary pair that CanAttach refuses.
	/// </summary>
	public ElementWrapper(Atom atom, ParseContext dictionary) : this()
	{
		if (!CanAttach(atom, dictionary))
			throw new ArgumentException(StringTable.adwg(1990498551));
	}

	public ElementWrapper(ParseContext dictionary) : this()
	{
		if (!__nd9102399f31803ef01d79549(dictionary))
			throw new ArgumentException(StringTable.adwg(1990500139));
	}

	/// <summary>
	/// InitMode 1 calls algc(true) and InitMode 2 calls algc(false); any other value leaves that
	/// setting untouched. The element must not be null, because algm is called on it.
	/// </summary>
	public ElementWrapper(Element element, InitMode removeAffectsContent = default) : this()
	{
		if (removeAffectsContent == (InitMode)1) algc(true);
		if (removeAffectsContent == (InitMode)2) algc(false);
		__ne206b58d82add01ce440cdd3(element.algm());
	}

	/// <summary>
	/// Adds one requirement on top of the base checks: algo() must be an AtomDictionary.
	/// </summary>
	public override bool CanAttach(Atom atom, ParseContext dictionary)
	{
		return base.CanAttach(atom, dictionary) && algo() is AtomDictionary;
	}

	/// <summary>
	/// A non-zero base state takes priority. Only when the base returns 0 do the two child-marker
	/// ids map to flag 1.
	/// </summary>
	public override ElementFlags GetStateFor(string id)
	{
		ElementFlags result = base.GetStateFor(id);
		if (result != 0) return result;
		if (id == StringTable.adwg(1990524654))
			return (ElementFlags)1;

		if (id == StringTable.adwg(1990499804))
			return (ElementFlags)1;

		return result;
	}

	/// <summary>
	/// Writes the base content, then each child after its marker, in fixed order: the first marker
	/// and child, then the second marker and child. A null child is skipped, but its marker is
	/// still written. Exceptions are reported to the stream rather than rethrown.
	/// </summary>
	public override void Render(ElementWriter stream)
	{
		try
		{
			if (!stream.__n44b977c5a62e178b77d1971d(this)) return;
			base.Render(stream);
			algk(stream);
			stream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524654));
			var element = nlu();
			if (element != null) element.Render(stream);
			stream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499804));
			var element2 = nlw();
			if (element2 != null) element2.Render(stream);
		}
		catch (Exception e)
		{
			stream.__n5af374e949600c2c55db5594(this, e);
		}
		finally
		{
			// The finally block also runs after the early return on the first check, so algk(null)
			// and the closing stream call happen on every path.
			algk(null);
			stream.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Clears both child references after the base reset.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		firstChild = null;
		secondChild = null;
	}
}

internal static class NativeInvoker
{
	/// <summary>
	/// Fills a startup structure, setting its size field with Marshal.SizeOf before the call. It
	/// rebuilds the argument string from the application and the arguments, and passes the
	/// credentials, with the profile flag as 1 or 0, to NativeLoader.amdu. On failure it throws an
	/// exception that wraps a Win32Exception, which carries the last native error. On success it
	/// returns one field of the output structure.
	/// </summary>
	public static int CreateFontHandle(string userName, string domain, SecureString password, bool loadProfile,
		string desktop, string application, string arguments, string directory)
	{
		NativeLoader.dje_zSGAXPTFG_ejd startupInfo;
		startupInfo = default(NativeLoader.dje_zSGAXPTFG_ejd);
		startupInfo.dje_zWMRP86N4_ejd = Marshal.SizeOf<NativeLoader.dje_zSGAXPTFG_ejd>(startupInfo);
		startupInfo.dje_zRUJ8TSSR_ejd = desktop;
		arguments = string.Format(CultureInfo.InvariantCulture, StringTable.adwg(1990407002),
			application, arguments);
		NativeLoader.dje_zUG69QF4S_ejd processInfo;
		if (!NativeLoader.amdu(userName,
			    domain, password, (NativeLoader.dje_zDEMJY6RP_ejd)(loadProfile ? 1u : 0u), application,
			    arguments,
			    (NativeLoader.dje_z92DJYHJ5_ejd)0u,
			    0u,
			    directory, ref startupInfo,
			    out processInfo))
			throw new Exception(
				string.Format(CultureInfo.InvariantCulture,
					StringTable.adwg(1990407018), userName),
				new
					Win32Exception());

		return processInfo.dje_zKCZMLYBG_ejd;
	}
}

internal sealed class PointPairElement : amy
{
	private System.Windows.Point startPoint;

	private System.Windows.Point endPoint;

	public PointPairElement(System.Windows.Point start, System.Windows.Point end, FillElement.awb fill, List<bmv> items)
	{
		this.startPoint = start;
		this.endPoint = end;
		phl(fill);
		foreach (bmv current in items)
		{
			this.phq().Add(current);
		}
	}

	/// <summary>
	/// Same as the Point constructor, but both points are parsed from strings by
	/// NumberFormatter.aegh. Items are appended in list order.
	/// </summary>
	public PointPairElement(string start, string end, FillElement.awb fill, List<bmv> items)
	{
		this.startPoint = NumberFormatter.aegh(start);
		this.endPoint = NumberFormatter.aegh(end);
		phl(fill);
		foreach (bmv current in items)
		{
			this.phq().Add(current);
		}
	}

	/// <summary>
	/// Both point attributes are written right after WriteStartElement and before base.WriteXml,
	/// because XmlWriter accepts attributes only before any content. The items go inside a nested
	/// element, and both elements are closed before egb runs.
	/// </summary>
	public override void WriteXml(ValueSource stg, XmlWriter xw)
	{
		xw.WriteStartElement(StringTable.adwg(1990332601));
		xw.WriteAttributeString(StringTable.adwg(1990332627), NumberFormatter.aegf(this.StartPoint()));
		xw.WriteAttributeString(StringTable.adwg(1990332652), NumberFormatter.aegf(this.EndPoint()));
		base.WriteXml(stg, xw);
		xw.WriteStartElement(StringTable.adwg(1990332659));
		foreach (bmv current in this.phq())
		{
			current.WriteXml(stg, xw);
		}

		xw.WriteEndElement();
		xw.WriteEndElement();
		ElementBase.egb(xw);
	}

	public System.Windows.Point StartPoint()
	{
		return this.startPoint;
	}

	public System.Windows.Point EndPoint()
	{
		return this.endPoint;
	}
}

internal sealed partial class DisposableHandle : IDisposable
{
	private readonly object syncRoot;

	private readonly Func<CallbackDelegates> delegateFactory;

	private nint handle;

	public readonly Dictionary<long, long> forwardMap;

	public readonly Dictionary<long, long> reverseMap;

	public readonly HashSet<long> seenIds;

	public nint GetHandle()
	{
		return this.handle;
	}

	private void SetHandle(nint value)
	{
		this.handle = value;
	}

	~DisposableHandle()
	{
		this.nml(false);
	}

	public void Dispose()
	{
		this.nml(true);
		GC.SuppressFinalize(this);
	}

	private DisposableHandle()
	{
	}
}

internal class ObjectCloner
{
	/// <summary>
	/// Returns true by default; derived types may override it.
	/// </summary>
	public virtual bool __n4adfb191fcaf0c70a89e09a2(INumericGuard surveyor)
	{
		return true;
	}

	/// <summary>
	/// Chooses the copy route by runtime type, testing five types in a fixed order. It creates a
	/// fresh instance of the matching type and copies this object's state into it. If one listed
	/// type derives from another, the earlier check wins. Any other type throws
	/// NotImplementedException.
	/// </summary>
	public ObjectCloner Clone()
	{
		ValueFilter filter = this as ValueFilter;
		if (filter != null)
		{
			ValueFilter value = new ValueFilter();
			filter.CopyStateTo(value);
			return value;
		}

		GlyphStyleState glyphState = this as GlyphStyleState;
		if (glyphState != null)
		{
			GlyphStyleState value2 = new GlyphStyleState();
			glyphState.CopyTo(value2);
			return value2;
		}

		FactoryHolder factories = this as FactoryHolder;
		if (factories != null)
		{
			FactoryHolder value3 = new FactoryHolder();
			factories.CopyFactoriesTo(value3);
			return value3;
		}

		coq mark = this as coq;
		if (mark != null)
		{
			coq value4 = new coq();
			mark.adzm(value4);
			return value4;
		}

		LayerState layer = this as LayerState;
		if (layer != null)
		{
			LayerState value5 = new LayerState();
			layer.Duplicate(value5);
			return value5;
		}

		throw new NotImplementedException();
	}
}
