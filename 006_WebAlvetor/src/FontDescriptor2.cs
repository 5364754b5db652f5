/*
 * Resolves a requested font name, size and style to a FontHandle and stores the result in a
 * value-type descriptor that records the family name, the original name, the unit, the size and
 * the style. Handles for the built-in families A, B and C come in four styles each, alongside
 * symbol and dingbat handles. Croot creates each of these on first use and caches it as a raw
 * pointer in a static field that every instance shares. Matches accepts only exact known names.
 * The string Apply overloads first look the name up with FontHandle.Find and fall back to keyword
 * matching. Move and the copying Apply derive a handle from an existing one. Contains and
 * GetHashCode compare the handle, the style mask and the size in points.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

[StructLayout( LayoutKind.Auto )]
internal partial struct FontDescriptor2 : IPositionable<FontDescriptor2, FontFace, HandleHolder>, IStyledRun<FontDescriptor2, HandleHolder>
{
	/// <summary>
	/// Cached native pointers for the lazily built handles, one per family and style. A zero value
	/// means the handle has not been created yet. Because these fields are static, every descriptor
	/// in the process reuses the same handles.
	/// </summary>
	static IntPtr regularRoot;
	static IntPtr boldRoot;
	static IntPtr italicRoot;
	static IntPtr boldItalicRoot;

	static IntPtr regularRootB;
	static IntPtr boldRootB;
	static IntPtr italicRootB;
	static IntPtr boldItalicRootB;

	static IntPtr regularRootC;
	static IntPtr boldRootC;
	static IntPtr italicRootC;
	static IntPtr boldItalicRootC;

	static IntPtr symbolRoot;
	static IntPtr dingbatRoot;

	/// <summary>
	/// core is the resolved handle. Matches, Apply and Move fill core and the other fields together
	/// from one resolution.
	/// </summary>
	FontHandle core;
	string family;
	string original;
	NativeGraphicsUnit units;
	double size;
	TextStyle ff;

	/// <summary>
	/// Returns the cached handle when the pointer is set. Otherwise it builds the handle for the
	/// slot and stores its pointer through the ref, so the static field itself is updated for later
	/// calls.
	/// </summary>
	static FontHandle Croot( ref IntPtr root, FontHandle.FontSlot slot ) {
		if ( root != IntPtr.Zero ) return new FontHandle( root );
		FontHandle c = FontHandle.FromSlot( slot );
		// Orders the writes made while building the handle before the store of its pointer. A
		// thread that then reads a nonzero root wraps a fully built handle.
		Thread.MemoryBarrier();
		root = c.ToIntPtr();
		return c;
	}

	/// <summary>
	/// Only the Bold and Italic bits choose the slot. For example, Bold|Underline masks to Bold and
	/// yields boldRoot with FontSlot.Bold, so Underline and Strikeout never create extra handles.
	/// </summary>
	static ref IntPtr RootA( TextStyle ff, out FontHandle.FontSlot slot ) {
		switch ( ff & ( TextStyle.Bold | TextStyle.Italic ) ) {
			default:
			case TextStyle.Regular:
				slot = FontHandle.FontSlot.Regular; return ref regularRoot;
			case TextStyle.Bold:
				slot = FontHandle.FontSlot.Bold; return ref boldRoot;
			case TextStyle.Italic:
				slot = FontHandle.FontSlot.Italic; return ref italicRoot;
			case TextStyle.Bold | TextStyle.Italic:
				slot = FontHandle.FontSlot.BoldItalic; return ref boldItalicRoot;
		}
	}

	/// <summary>
	/// Same mapping as RootA, but onto the B fields and slots.
	/// </summary>
	static ref IntPtr RootB( TextStyle ff, out FontHandle.FontSlot slot ) {
		switch ( ff & ( TextStyle.Bold | TextStyle.Italic ) ) {
			default:
			case TextStyle.Regular:
				slot = FontHandle.FontSlot.RegularB; return ref regularRootB;
			case TextStyle.Bold:
				slot = FontHandle.FontSlot.BoldB; return ref boldRootB;
			case TextStyle.Italic:
				slot = FontHandle.FontSlot.ItalicB; return ref italicRootB;
			case TextStyle.Bold | TextStyle.Italic:
				slot = FontHandle.FontSlot.BoldItalicB; return ref boldItalicRootB;
		}
	}

	/// <summary>
	/// Same mapping as RootA, but onto the C fields and slots.
	/// </summary>
	static ref IntPtr RootC( TextStyle ff, out FontHandle.FontSlot slot ) {
		switch ( ff & ( TextStyle.Bold | TextStyle.Italic ) ) {
			default:
			case TextStyle.Regular:
				slot = FontHandle.FontSlot.RegularC; return ref regularRootC;
			case TextStyle.Bold:
				slot = FontHandle.FontSlot.BoldC; return ref boldRootC;
			case TextStyle.Italic:
				slot = FontHandle.FontSlot.ItalicC; return ref italicRootC;
			case TextStyle.Bold | TextStyle.Italic:
				slot = FontHandle.FontSlot.BoldItalicC; return ref boldItalicRootC;
		}
	}

	public static FontHandle GetRegularHandle() {
		return Croot( ref regularRoot, FontHandle.FontSlot.Regular );
	}

	public static FontHandle GetRegularHandleB() {
		return Croot( ref regularRootB, FontHandle.FontSlot.RegularB );
	}

	public static FontHandle GetRegularHandleC() {
		return Croot( ref regularRootC, FontHandle.FontSlot.RegularC );
	}

	public static FontHandle GetSymbolHandle() {
		return Croot( ref symbolRoot, FontHandle.FontSlot.Symbol );
	}

	public static FontHandle GetDingbatHandle() {
		return Croot( ref dingbatRoot, FontHandle.FontSlot.Dingbat );
	}

	/// <summary>
	/// Pairs RootA's field and slot with Croot, so each style of family A is built once and then
	/// reused.
	/// </summary>
	static FontHandle StyledA( TextStyle ff ) {
		FontHandle.FontSlot slot;
		return Croot( ref RootA( ff, out slot ), slot );
	}

	static FontHandle StyledB( TextStyle ff ) {
		FontHandle.FontSlot slot;
		return Croot( ref RootB( ff, out slot ), slot );
	}

	static FontHandle StyledC( TextStyle ff ) {
		FontHandle.FontSlot slot;
		return Croot( ref RootC( ff, out slot ), slot );
	}

	/// <summary>
	/// Maps exact names, ignoring case, to a handle: three names map to family A, one to B, one to
	/// C, one to symbol and two to dingbat. The A, B and C branches keep the requested style, while
	/// symbol and dingbat ignore it.
	/// </summary>
	static FontHandle FromName( string fontName, TextStyle style ) {
		if ( IsNamed( fontName, ManifestStrings.ResolveString( -42187932 ) ) || IsNamed( fontName, ManifestStrings.ResolveString( -42065891 ) ) || IsNamed( fontName, ManifestStrings.ResolveString( -42187920 ) ) )
			return StyledA( style );
		if ( IsNamed( fontName, ManifestStrings.ResolveString( -42065746 ) ) )
			return StyledB( style );
		if ( IsNamed( fontName, ManifestStrings.ResolveString( -42065730 ) ) )
			return StyledC( style );
		if ( IsNamed( fontName, ManifestStrings.ResolveString( -42175117 ) ) )
			return GetSymbolHandle();
		if ( IsNamed( fontName, ManifestStrings.ResolveString( -42028069 ) ) || IsNamed( fontName, ManifestStrings.ResolveString( -42187962 ) ) )
			return GetDingbatHandle();
		// No known name matched, so the caller gets the default handle and must test it with
		// IsSatisfied.
		return default( FontHandle );
	}

	static bool IsNamed( string fontName, string known ) {
		return string.Compare( fontName, known, StringComparison.InvariantCultureIgnoreCase ) == 0;
	}

	static FontHandle FromKeywords( string fontName, TextStyle style ) {
		// Unlike the later tests, this uses string.Contains, which is ordinal and case-sensitive.
		// A name that contains this text in a different case falls through to the checks below.
		if ( fontName.Contains( ManifestStrings.ResolveString( -42187932 ) ) ) {
			return StyledA( style );
		}
		// Family B is chosen when the name lacks the text that FromName maps to family C. It is
		// also chosen when the name mentions a second keyword and none of a list of exclusions, or
		// mentions the family-B name and none of another exclusion list.
		if ( !Mentions( fontName, ManifestStrings.ResolveString( -42065730 ) )
			|| ( Mentions( fontName, ManifestStrings.ResolveString( -42188069 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42033535 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187862 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187865 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187855 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42023002 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42033433 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42033421 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187898 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42023361 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187886 ) ) )
			|| ( Mentions( fontName, ManifestStrings.ResolveString( -42065746 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187797 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42033433 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187808 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42033421 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187777 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42033535 ) )
				&& !Mentions( fontName, ManifestStrings.ResolveString( -42187829 ) ) ) ) {
			return StyledB( style );
		}
		// Reached only when the name mentions the family-C text and neither exception applies.
		return StyledC( style );
	}

	static bool Mentions( string fontName, string part ) {
		return fontName.IndexOf( part, StringComparison.InvariantCultureIgnoreCase ) >= 0;
	}

	/// <summary>
	/// Accepts exact known names only, always with points as the unit.
	/// </summary>
	public bool Matches( string fontName, double fontSize, TextStyle style ) {
		core = FromName( fontName, style );
		// When the resolved handle reports IsSatisfied, the method returns false. At that point
		// core has already been replaced, but family, original, units, size and style keep their
		// earlier values.
		if ( core.IsSatisfied() ) {
			return false;
		}
		family = core.FullName();
		original = fontName;
		units = NativeGraphicsUnit.Point;
		size = fontSize;
		ff = style;
		return true;
	}

	/// <summary>
	/// Restyles another descriptor. It keeps that descriptor's original name, unit and size, and
	/// derives a new handle with exact set to false.
	/// </summary>
	public void Apply( in FontDescriptor2 other, TextStyle style ) {
		core = DeriveOrFallback( other.core, style, false );
		family = core.FullName();
		original = other.original;
		units = other.units;
		size = other.size;
		ff = style;
	}

	public void Apply( string fontName, double fontSize ) {
		Apply( fontName, fontSize, TextStyle.Regular, NativeGraphicsUnit.Point );
	}

	public void Apply( string fontName, double fontSize, TextStyle style ) {
		Apply( fontName, fontSize, style, NativeGraphicsUnit.Point );
	}

	public void Apply( string fontName, double fontSize, NativeGraphicsUnit unit ) {
		Apply( fontName, fontSize, TextStyle.Regular, unit );
	}

	public void Apply( string fontName, double fontSize, TextStyle style, NativeGraphicsUnit unit ) {
		FontHandle found = FontHandle.Find( fontName );
		// A handle that Find reports as IsSatisfied is replaced by keyword matching on the raw
		// name. Otherwise the found handle is derived with exact set to true, and
		// DeriveOrFallback's family fallback still applies.
		core = found.IsSatisfied() ? FromKeywords( fontName, style ) : DeriveOrFallback( found, style, true );
		family = core.FullName();
		original = fontName;
		units = unit;
		size = fontSize;
		ff = style;
	}

	public void Move( in FontFace face, double fontSize ) {
		Move( in face, fontSize, TextStyle.Regular, NativeGraphicsUnit.Point );
	}

	public void Move( in FontFace face, double fontSize, TextStyle style ) {
		Move( in face, fontSize, style, NativeGraphicsUnit.Point );
	}

	public void Move( in FontFace face, double fontSize, NativeGraphicsUnit unit ) {
		Move( in face, fontSize, TextStyle.Regular, unit );
	}

	/// <summary>
	/// Takes the face's exact flag from Synthesize. It does not touch original, so GetOriginalName
	/// keeps whatever an earlier Matches or Apply stored.
	/// </summary>
	public void Move( in FontFace face, double fontSize, TextStyle style, NativeGraphicsUnit unit ) {
		core = DeriveOrFallback( face.BaseFace, style, face.Synthesize );
		family = core.FullName();
		units = unit;
		size = fontSize;
		ff = style;
	}

	/// <summary>
	/// When derivation reports IsSatisfied, it falls back to a built-in family chosen from the
	/// source handle. Fixed pitch goes to C, serif to A, and everything else to B.
	/// </summary>
	static FontHandle DeriveOrFallback( FontHandle handle, TextStyle style, bool exact ) {
		FontHandle derived = FontFace.DeriveFace( handle, style, exact );
		if ( !derived.IsSatisfied() ) {
			return derived;
		}
		if ( !handle.IsFixedPitch() ) {
			if ( !handle.IsSerif() ) {
				return StyledB( style );
			}
			return StyledA( style );
		}
		return StyledC( style );
	}

	/// <summary>
	/// Wraps core in a new HandleHolder on every read.
	/// </summary>
	HandleHolder IStyledRun<FontDescriptor2, HandleHolder>.Core {
		get {
			return new HandleHolder( core );
		}
	}

	public string GetFamily() {
		return family;
	}

	public string GetOriginalName() {
		return original;
	}

	/// <summary>
	/// Returns the unit that size is expressed in.
	/// </summary>
	public NativeGraphicsUnit GetAlignment() {
		return units;
	}

	/// <summary>
	/// Returns the size exactly as given, in the unit from GetAlignment.
	/// </summary>
	public double GetLineWidth() {
		return size;
	}

	/// <summary>
	/// Returns the size converted from its own unit to points. ToString, Contains and GetHashCode
	/// use this value.
	/// </summary>
	public double GetSpacing() {
		return UnitConversion.ConvertLength( units, NativeGraphicsUnit.Point, size );
	}

	public TextStyle GetStyle() {
		return ff;
	}

	/// <summary>
	/// Reports the requested Bold bit, not the face's weight. GetStyleMask is the method that
	/// accounts for the face.
	/// </summary>
	public bool IsEnabled() {
		return ( ff & TextStyle.Bold ) != 0;
	}

	public bool IsItalic() {
		return ( ff & TextStyle.Italic ) != 0;
	}

	public bool IsSelected() {
		return ( ff & TextStyle.Underline ) != 0;
	}

	public bool IsLocked() {
		return ( ff & TextStyle.Strikeout ) != 0;
	}

	/// <summary>
	/// Drops the Bold and Italic bits that the face already provides, so the result lists only the
	/// styles that still have to be simulated. Faces with a Weight value of 700 or more count as
	/// bold.
	/// </summary>
	public TextStyle GetStyleMask() {
		// For example, if ff is Bold|Underline and the face weight is 700, the result is Underline
		// alone.
		TextStyle style = ff;
		if ( core.Weight() >= 700 )
			style &= ~TextStyle.Bold;
		if ( core.IsItalic() )
			style &= ~TextStyle.Italic;
		return style;
	}

	/// <remarks>This method has no effect.</remarks>
	public void Relax() {
	}

	public override string ToString() {
		// Formats with invariant number rules, so the size text is the same under every culture.
		return string.Format( NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString( -42187835 ), family, GetSpacing(), GetStyleMask() );
	}

	public bool Contains( in FontDescriptor2 other ) {
		// Descriptors match when they have the same handle and the same remaining styles. A bold
		// request on an already bold face therefore equals a regular request on that face.
		if ( core == other.core && GetStyleMask() == other.GetStyleMask() ) {
			// Outside World units, sizes are compared after conversion to points, so one size
			// given in two different units can match.
			if ( units != NativeGraphicsUnit.World ) {
				return GetSpacing() == other.GetSpacing();
			}
			// A World size is compared only with another World size, using the raw value.
			return other.units == NativeGraphicsUnit.World && size == other.size;
		}
		return false;
	}

	public override int GetHashCode() {
		int h = 0;
		HashCodeHelper.CombineHash( ref h, core.GetHashCode() );
		HashCodeHelper.CombineHash( ref h, GetStyleMask().GetHashCode() );
		// Splits on World the same way Contains does. Descriptors that Contains treats as equal
		// feed the same unit and size into the hash.
		if ( units == NativeGraphicsUnit.World ) {
			HashCodeHelper.CombineHash( ref h, units.GetHashCode() );
			HashCodeHelper.CombineHash( ref h, size.GetHashCode() );
		}
		else {
			HashCodeHelper.CombineHash( ref h, NativeGraphicsUnit.Point.GetHashCode() );
			HashCodeHelper.CombineHash( ref h, GetSpacing().GetHashCode() );
		}
		return h;
	}

	/// <summary>
	/// Hands core to the face with the flag set to true.
	/// </summary>
	public void Normalize( ref FontFace face ) {
		face.SetFace( core, true );
	}

	/// <summary>
	/// Scales the size by LineSpacing/EmHeight before converting to pixels. A zero EmHeight makes
	/// this division yield infinity or NaN.
	/// </summary>
	public double Width() {
		// For example, a size of 12 with LineSpacing 2355 and EmHeight 2048 gives 12 × 2355 / 2048
		// ≈ 13.8 in the descriptor's unit, before conversion to pixels.
		return UnitConversion.ConvertLength( units, NativeGraphicsUnit.Pixel, size * core.LineSpacing() / core.EmHeight() );
	}

	public double Width( double resolution ) {
		// Same scaling as Width(), but the caller's resolution is used for the unit conversion.
		return UnitConversion.ConvertWithResolution( units, NativeGraphicsUnit.Pixel, resolution, size * core.LineSpacing() / core.EmHeight() );
	}

	public double Width( IGraphicsContext<HandleHolder> context ) {
		// Same scaling, with the context's GetBrush value as the target unit and its MiterLimit
		// value as the resolution.
		return UnitConversion.ConvertWithResolution( units, context.GetBrush(), context.MiterLimit(), size * core.LineSpacing() / core.EmHeight() );
	}
}
