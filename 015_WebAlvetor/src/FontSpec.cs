/*
 * Resolves a font request (name, size, unit and style) to a FontFace and keeps the request beside
 * it for size conversion, equality and hashing. TryInitialize matches the name against
 * string-table names through FaceForGenericName. Assign looks the name up with FontFace.alxt,
 * restyles a found face through StyledFace, and uses GuessFace when the lookup comes back empty.
 * StyledFace falls back to the plain, fallback or symbol family when restyling yields nothing.
 * Those families live in static IntPtr slots shared by all instances; a slot is chosen by the Bold
 * and Italic bits and passed by ref, with its FaceIndex, to eqf. Equality, hashing and ToString
 * all go through EffectiveStyle, which clears Bold or Italic according to face.alyc() and
 * face.alyd().
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal partial struct FontSpec : IDrawable<FontSpec, FontVariant, FontCore>, ICoreProvider<FontSpec, FontCore>
{
	/// <summary>
	/// Static handle slots: one per family (plain, fallback, symbol) and Bold/Italic combination,
	/// plus one each for underline and strikeout. Every FontSpec shares them, and they are only
	/// ever handed by reference to eqf.
	/// </summary>
	private static IntPtr plainRegular;

	private static IntPtr plainBold;

	private static IntPtr plainItalic;

	private static IntPtr plainBoldItalic;

	private static IntPtr fallbackRegular;

	private static IntPtr fallbackBold;

	private static IntPtr fallbackItalic;

	private static IntPtr fallbackBoldItalic;

	private static IntPtr symbolRegular;

	private static IntPtr symbolBold;

	private static IntPtr symbolItalic;

	private static IntPtr symbolBoldItalic;

	private static IntPtr underlineFace;

	private static IntPtr strikeoutFace;

	/// <summary>
	/// Resolved face; family name, effective style, scaled height, equality and hashing are all
	/// read from it.
	/// </summary>
	private FontFace face;

	private string familyName;

	/// <summary>
	/// Name exactly as the caller passed it, kept apart from familyName, which is read from the
	/// resolved face.
	/// </summary>
	private string requestedName;

	private NativeGraphicsUnit unit;

	/// <summary>
	/// Size in unit, unconverted; Size() converts it to points and ScaledHeight converts it to
	/// pixels.
	/// </summary>
	private double rawSize;

	/// <summary>
	/// Style as requested, including the Underline and Strikeout bits that the slot lookup ignores.
	/// </summary>
	private FontStyle2 style;

	/// <summary>
	/// Masks the style down to its Bold and Italic bits, so Underline and Strikeout never affect
	/// the choice: Bold|Underline masks to Bold and yields plainBold with FaceIndex.PlainBold.
	/// Returning by ref lets the caller pass the static field itself to eqf.
	/// </summary>
	private static ref IntPtr PlainSlot(FontStyle2 style, out FontFace.FaceIndex index)
	{
		switch (style & (FontStyle2.Bold | FontStyle2.Italic))
		{
			default:
			index = FontFace.FaceIndex.PlainRegular;
			return ref plainRegular;
			case FontStyle2.Bold:
			index = FontFace.FaceIndex.PlainBold;
			return ref plainBold;
			case FontStyle2.Italic:
			index = FontFace.FaceIndex.PlainItalic;
			return ref plainItalic;
			case FontStyle2.Bold | FontStyle2.Italic:
			index = FontFace.FaceIndex.PlainBoldItalic;
			return ref plainBoldItalic;
		}
	}

	/// <summary>
	/// Same masking and return-by-ref scheme as PlainSlot, over the fallback slots.
	/// </summary>
	private static ref IntPtr FallbackSlot(FontStyle2 style, out FontFace.FaceIndex index)
	{
		switch (style & (FontStyle2.Bold | FontStyle2.Italic))
		{
			default:
			index = FontFace.FaceIndex.FallbackRegular;
			return ref fallbackRegular;
			case FontStyle2.Bold:
			index = FontFace.FaceIndex.FallbackBold;
			return ref fallbackBold;
			case FontStyle2.Italic:
			index = FontFace.FaceIndex.FallbackItalic;
			return ref fallbackItalic;
			case FontStyle2.Bold | FontStyle2.Italic:
			index = FontFace.FaceIndex.FallbackBoldItalic;
			return ref fallbackBoldItalic;
		}
	}

	private static ref IntPtr SymbolSlot(FontStyle2 style, out FontFace.FaceIndex index)
	{
		switch (style & (FontStyle2.Bold | FontStyle2.Italic))
		{
			default:
			index = FontFace.FaceIndex.SymbolRegular;
			return ref symbolRegular;
			case FontStyle2.Bold:
			index = FontFace.FaceIndex.SymbolBold;
			return ref symbolBold;
			case FontStyle2.Italic:
			index = FontFace.FaceIndex.SymbolItalic;
			return ref symbolItalic;
			case FontStyle2.Bold | FontStyle2.Italic:
			index = FontFace.FaceIndex.SymbolBoldItalic;
			return ref symbolBoldItalic;
		}
	}

	/// <summary>
	/// These getters take no style and always use the regular slot of their family.
	/// </summary>
	public static FontFace GetPlainFont()
	{
		return eqf(ref plainRegular, FontFace.FaceIndex.PlainRegular);
	}

	public static FontFace GetFallbackFont()
	{
		return eqf(ref fallbackRegular, FontFace.FaceIndex.FallbackRegular);
	}

	public static FontFace GetSymbolFont()
	{
		return eqf(ref symbolRegular, FontFace.FaceIndex.SymbolRegular);
	}

	public static FontFace GetUnderlineFont()
	{
		return eqf(ref underlineFace, FontFace.FaceIndex.Underline);
	}

	public static FontFace GetStrikeoutFont()
	{
		return eqf(ref strikeoutFace, FontFace.FaceIndex.Strikeout);
	}

	/// <summary>
	/// Chooses the slot and its index in one call, then hands both to eqf.
	/// </summary>
	private static FontFace PlainFace(FontStyle2 style)
	{
		FontFace.FaceIndex index;
		return eqf(ref PlainSlot(style, out index), index);
	}

	private static FontFace FallbackFace(FontStyle2 style)
	{
		FontFace.FaceIndex index;
		return eqf(ref FallbackSlot(style, out index), index);
	}

	private static FontFace SymbolFace(FontStyle2 style)
	{
		FontFace.FaceIndex index;
		return eqf(ref SymbolSlot(style, out index), index);
	}

	/// <summary>
	/// First tries exact, case-sensitive matches, then the same names again with invariant
	/// case-insensitive comparison, so differently cased input still resolves. A null name skips
	/// the first block and compares unequal to every non-null name, so it ends at
	/// default(FontFace), as any unrecognised name does.
	/// </summary>
	private static FontFace FaceForGenericName(string name, FontStyle2 style)
	{
		if (name != null)
		{
			if (name == StringTable.adwg(1990644298) || name == StringTable.adwg(1990504755) || name == StringTable.adwg(1990644318))
			{
				return PlainFace(style);
			}
			if (name == StringTable.adwg(1990504832))
			{
				return FallbackFace(style);
			}
			if (name == StringTable.adwg(1990504848))
			{
				return SymbolFace(style);
			}
			if (name == StringTable.adwg(1990648925))
			{
				return GetUnderlineFont();
			}
			if (name == StringTable.adwg(1990468341) || name == StringTable.adwg(1990644328))
			{
				return GetStrikeoutFont();
			}
		}
		if (string.Compare(name, StringTable.adwg(1990644298), StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(name, StringTable.adwg(1990504755), StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(name, StringTable.adwg(1990644318), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return PlainFace(style);
		}
		if (string.Compare(name, StringTable.adwg(1990504832), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return FallbackFace(style);
		}
		if (string.Compare(name, StringTable.adwg(1990504848), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return SymbolFace(style);
		}
		if (string.Compare(name, StringTable.adwg(1990648925), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return GetUnderlineFont();
		}
		if (string.Compare(name, StringTable.adwg(1990468341), StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(name, StringTable.adwg(1990644328), StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			return GetStrikeoutFont();
		}
		return default(FontFace);
	}

	/// <summary>
	/// Used when FontFace.alxt finds nothing. A case-sensitive substring test selects the plain
	/// family, a chain of case-insensitive ContainsText tests selects the fallback family, and
	/// everything else goes to the symbol family. name must be non-null, because Contains is called
	/// on it directly.
	/// </summary>
	private static FontFace GuessFace(string name, FontStyle2 style)
	{
		if (name.Contains(StringTable.adwg(1990644298)))
		{
			return PlainFace(style);
		}
		if (!ContainsText(name, StringTable.adwg(1990504848))
			|| (ContainsText(name, StringTable.adwg(1990644725)) && !ContainsText(name, StringTable.adwg(1990463407)) && !ContainsText(name, StringTable.adwg(1990644356)) && !ContainsText(name, StringTable.adwg(1990644361)) && !ContainsText(name, StringTable.adwg(1990644383)) && !ContainsText(name, StringTable.adwg(1990481544)) && !ContainsText(name, StringTable.adwg(1990463433)) && !ContainsText(name, StringTable.adwg(1990463453)) && !ContainsText(name, StringTable.adwg(1990644392)) && !ContainsText(name, StringTable.adwg(1990481681)) && !ContainsText(name, StringTable.adwg(1990644412)))
			|| (ContainsText(name, StringTable.adwg(1990504832)) && !ContainsText(name, StringTable.adwg(1990644421)) && !ContainsText(name, StringTable.adwg(1990463433)) && !ContainsText(name, StringTable.adwg(1990644430)) && !ContainsText(name, StringTable.adwg(1990463453)) && !ContainsText(name, StringTable.adwg(1990644433)) && !ContainsText(name, StringTable.adwg(1990463407)) && !ContainsText(name, StringTable.adwg(1990644453))))
		{
			return FallbackFace(style);
		}
		return SymbolFace(style);
	}

	private static bool ContainsText(string text, string part)
	{
		return text.IndexOf(part, StringComparison.InvariantCultureIgnoreCase) >= 0;
	}

	/// <summary>
	/// face is overwritten before the check, so a false return still leaves face changed while the
	/// other fields keep their old values.
	/// </summary>
	public bool TryInitialize(string name, double size, FontStyle2 fontStyle)
	{
		face = FaceForGenericName(name, fontStyle);
		if (face.__na25910a241a999fe74b2ba2b())
		{
			return false;
		}
		familyName = face.alyi();
		requestedName = name;
		unit = NativeGraphicsUnit.Point;
		rawSize = size;
		style = fontStyle;
		return true;
	}

	/// <summary>
	/// Restyles the other spec's face with synthetic set to false and copies its requested name,
	/// unit and raw size. Only style and the values derived from the face differ from the source.
	/// </summary>
	public void Assign([In] ref FontSpec other, FontStyle2 fontStyle)
	{
		face = StyledFace(other.face, fontStyle, false);
		familyName = face.alyi();
		requestedName = other.requestedName;
		unit = other.unit;
		rawSize = other.rawSize;
		style = fontStyle;
	}

	/// <summary>
	/// The shorter overloads default the style to Regular and the unit to Point.
	/// </summary>
	public void Assign(string name, double size)
	{
		Assign(name, size, FontStyle2.Regular, NativeGraphicsUnit.Point);
	}

	public void Assign(string name, double size, FontStyle2 fontStyle)
	{
		Assign(name, size, fontStyle, NativeGraphicsUnit.Point);
	}

	public void Assign(string name, double size, NativeGraphicsUnit sizeUnit)
	{
		Assign(name, size, FontStyle2.Regular, sizeUnit);
	}

	public void Assign(string name, double size, FontStyle2 fontStyle, NativeGraphicsUnit sizeUnit)
	{
		var found = FontFace.alxt(name);
		// A face found by name is restyled with synthetic set to true; a name that alxt cannot
		// find is guessed from its text.
		face = found.__na25910a241a999fe74b2ba2b() ? GuessFace(name, fontStyle) : StyledFace(found, fontStyle, true);
		familyName = face.alyi();
		requestedName = name;
		unit = sizeUnit;
		rawSize = size;
		style = fontStyle;
	}

	public void Assign([In] ref FontVariant variant, double size)
	{
		Assign(ref variant, size, FontStyle2.Regular, NativeGraphicsUnit.Point);
	}

	public void Assign([In] ref FontVariant variant, double size, FontStyle2 fontStyle)
	{
		Assign(ref variant, size, fontStyle, NativeGraphicsUnit.Point);
	}

	public void Assign([In] ref FontVariant variant, double size, NativeGraphicsUnit sizeUnit)
	{
		Assign(ref variant, size, FontStyle2.Regular, sizeUnit);
	}

	public void Assign([In] ref FontVariant variant, double size, FontStyle2 fontStyle, NativeGraphicsUnit sizeUnit)
	{
		// variant.isSynthetic is passed straight through as the synthetic flag for restyling.
		face = StyledFace(variant.baseFont, fontStyle, variant.isSynthetic);
		familyName = face.alyi();
		unit = sizeUnit;
		rawSize = size;
		style = fontStyle;
	}

	/// <summary>
	/// When ApplyStyle gives no usable face, the base face picks the family: alye() selects symbol,
	/// otherwise alyg() selects plain, otherwise fallback, each in the requested style.
	/// </summary>
	private static FontFace StyledFace(FontFace baseFace, FontStyle2 fontStyle, bool synthetic)
	{
		FontFace styled = FontVariant.ApplyStyle(baseFace, fontStyle, synthetic);
		if (!styled.__na25910a241a999fe74b2ba2b())
		{
			return styled;
		}
		if (!baseFace.alye())
		{
			if (!baseFace.alyg())
			{
				return FallbackFace(fontStyle);
			}
			return PlainFace(fontStyle);
		}
		return SymbolFace(fontStyle);
	}

	FontCore ICoreProvider<FontSpec, FontCore>.Core
	{
		get
		{
			// Builds a new FontCore from the current face on every read.
			return new FontCore(face);
		}
	}

	public string FamilyName()
	{
		return familyName;
	}

	public string RequestedName()
	{
		return requestedName;
	}

	public NativeGraphicsUnit Unit()
	{
		return unit;
	}

	public double RawSize()
	{
		return rawSize;
	}

	public double Size()
	{
		// Size in points, whatever unit the spec was assigned with.
		return UnitConversion.ConvertValue(unit, NativeGraphicsUnit.Point, rawSize);
	}

	public FontStyle2 Style()
	{
		return style;
	}

	public bool IsBold()
	{
		return (style & FontStyle2.Bold) != 0;
	}

	public bool IsItalic()
	{
		return (style & FontStyle2.Italic) != 0;
	}

	public bool IsUnderline()
	{
		return (style & FontStyle2.Underline) != 0;
	}

	public bool IsStrikeout()
	{
		return (style & FontStyle2.Strikeout) != 0;
	}

	/// <summary>
	/// Clears Bold when face.alyc() is 700 or more, and clears Italic when face.alyd() is true. For
	/// example, Bold|Underline with alyc() at 700 gives Underline. Equality and hashing compare
	/// this value, not the raw style.
	/// </summary>
	public FontStyle2 EffectiveStyle()
	{
		FontStyle2 result = style;
		if (face.alyc() >= 700)
		{
			result &= ~FontStyle2.Bold;
		}
		if (face.alyd())
		{
			result &= ~FontStyle2.Italic;
		}
		return result;
	}

	public void Refresh()
	{
	}

	public override string ToString()
	{
		// Invariant number formatting keeps the printed size independent of the current culture.
		return string.Format(NumberFormatInfo.InvariantInfo, StringTable.adwg(1990644459), (object)familyName, (object)Size(), (object)EffectiveStyle());
	}

	/// <summary>
	/// Compares face and effective style first. Non-World units are compared after conversion to
	/// points, so 12 Point and the same size given in another convertible unit count as equal. A
	/// World size is matched only against another World size with the same raw value.
	/// </summary>
	public bool EqualsFont([In] ref FontSpec other)
	{
		if (face == other.face && EffectiveStyle() == other.EffectiveStyle())
		{
			if (unit != NativeGraphicsUnit.World)
			{
				return Size() == other.Size();
			}
			return other.unit == NativeGraphicsUnit.World && rawSize == other.rawSize;
		}
		return false;
	}

	/// <summary>
	/// Mirrors EqualsFont so that equal specs hash alike: World specs hash their unit and raw size,
	/// and all others hash Point together with their converted Size().
	/// </summary>
	public override int GetHashCode()
	{
		int hash = 0;
		HashCombiner.aisa(ref hash, face.GetHashCode());
		HashCombiner.aisa(ref hash, EffectiveStyle().GetHashCode());
		if (unit == NativeGraphicsUnit.World)
		{
			HashCombiner.aisa(ref hash, unit.GetHashCode());
			HashCombiner.aisa(ref hash, rawSize.GetHashCode());
		}
		else
		{
			HashCombiner.aisa(ref hash, NativeGraphicsUnit.Point.GetHashCode());
			HashCombiner.aisa(ref hash, Size().GetHashCode());
		}
		return hash;
	}

	public void Normalize(ref FontVariant variant)
	{
		// Writes this spec's face into the variant, always with the flag set to true.
		variant.StoreFont(face, true);
	}

	public double ScaledHeight()
	{
		// Scales rawSize by face.alyp() / face.alym() before converting from unit to pixels. For
		// example, rawSize 10 with alyp() 1200 and alym() 1000 gives 12 in unit before conversion.
		return UnitConversion.ConvertValue(unit, NativeGraphicsUnit.Pixel, rawSize * face.alyp() / face.alym());
	}

	public double ScaledHeight(double reference)
	{
		return UnitConversion.ConvertWithReference(unit, NativeGraphicsUnit.Pixel, reference, rawSize * face.alyp() / face.alym());
	}

	/// <summary>
	/// The range supplies both the target unit and the reference value for the conversion.
	/// </summary>
	public double ScaledHeight(SizeRange<FontCore> range)
	{
		return UnitConversion.ConvertWithReference(unit, range.__n2e2021eaa32d3588b64f75e4(), range.__n9b5364f7872dd453596c48ee(), rawSize * face.alyp() / face.alym());
	}
}
