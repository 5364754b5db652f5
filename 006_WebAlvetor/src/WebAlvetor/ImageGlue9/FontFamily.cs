using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9
{
	/// <summary>
	/// Defines a group of type faces having a similar basic design and certain variations in styles.
	/// </summary>
	public sealed class FontFamily : System.IDisposable {

		/// <summary>
		/// FontFace is a value type held inline; loading, naming and metrics all go through this
		/// field, so it must be loaded before any member other than Dispose is used.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal FontFace _family;

		internal FontFamily() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontFamily"/> class with the specified name.
		/// </summary>
		/// <param name="name">The name of the new <see cref="FontFamily"/> instance.</param>
		public FontFamily( string name ) {
			// The constructor reports failure only through the return value of TryLoad; an unknown
			// name ends construction with an ArgumentException instead of leaving an unloaded
			// family.
			if ( !_family.TrySetFamily( name ) ) {
				throw new ArgumentException( StringDecoder.Decode(-42336334) + name + StringDecoder.Decode(-42182077), StringDecoder.Decode(-42349716) );
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FontFamily"/> class in the specified <see cref="GenericFontFamilies"/>.
		/// </summary>
		/// <param name="family">A <see cref="GenericFontFamilies"/> that indicates the generic font family of the new <see cref="FontFamily"/>.</param>
		public FontFamily( GenericFontFamilies family ) {
			// The generic kind is cast straight to FormatKind2, so the two enums must keep
			// matching numeric values; a value TryLoad rejects raises
			// InvalidEnumArgumentException.
			if ( !_family.TrySetFamily( (FormatKind2) family ) ) {
				throw new InvalidEnumArgumentException();
			}
		}
		/// <summary>
		/// Gets a generic serif <see cref="FontFamily"/> object.
		/// </summary>
		public static FontFamily GenericSerif {
			get {
				return FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetPrimary();
			}
		}
		/// <summary>
		/// Gets a generic sans serif <see cref="FontFamily"/> object.
		/// </summary>
		public static FontFamily GenericSansSerif {
			get {
				return FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetSecondary();
			}
		}
		/// <summary>
		/// Gets a generic monospace <see cref="FontFamily"/> object.
		/// </summary>
		public static FontFamily GenericMonospace {
			get {
				return FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetTertiary();
			}
		}
		/// <summary>
		/// Gets a built-in serif <see cref="FontFamily"/> object.
		/// </summary>
		public static FontFamily BuiltInSerif {
			get {
				return FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetDefaultPrimary();
			}
		}
		/// <summary>
		/// Gets a built-in sans serif <see cref="FontFamily"/> object.
		/// </summary>
		public static FontFamily BuiltInSansSerif {
			get {
				return FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetDefaultSecondary();
			}
		}
		/// <summary>
		/// Gets a built-in monospace <see cref="FontFamily"/> object.
		/// </summary>
		public static FontFamily BuiltInMonospace {
			get {
				return FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetDefaultTertiary();
			}
		}
		/// <summary>
		/// Gets the built-in <see cref="FontFamily"/> object that corresponds to a generic font family for a specified language.
		/// </summary>
		/// <param name="family">A <see cref="GenericFontFamilies"/> that indicates the generic font family to return.</param>
		/// <returns>A <see cref="FontFamily"/> that represents the requested built-in generic font family.</returns>
		public static FontFamily BuiltInFromGeneric( GenericFontFamilies family ) {
			// A null result from the cache means the generic kind has no built-in family, which is
			// reported as an invalid enum value rather than returned.
			FontFamily ret = FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetByIndex( (FormatKind2) family );
			if ( ret == null ) {
				throw new InvalidEnumArgumentException();
			}
			return ret;
		}
		public static FontFamily BuiltInFromName( string name ) {
			// A null result means no built-in family has this name; the caller gets an
			// ArgumentException rather than a null reference.
			FontFamily ret = FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.GetByName( name );
			if ( ret == null ) {
				throw new ArgumentException( StringDecoder.Decode(-42336274) + name + StringDecoder.Decode(-42182077), StringDecoder.Decode(-42349701) );
			}
			return ret;
		}
		public void Dispose() {
		}
		public string Name {
			get {
				return _family.GetName();
			}
		}
		public override string ToString() {
			return _family.ToString();
		}
		public override bool Equals( object obj ) {
			FontFamily ff = obj as FontFamily;
			// Equality is decided by the wrapped FontFace, so two separate FontFamily instances
			// can compare equal; a null or non-FontFamily argument is never equal.
			return ff != null && _family.Validate( ref ff._family );
		}
		public override int GetHashCode() {
			// The hash comes from the same FontFace that decides equality, keeping equal families
			// in the same hash bucket.
			return _family.GetHashCode();
		}

		public string GetName( int language ) {
			return _family.GetNameAt( language );
		}

		public bool IsStyleAvailable( FontStyle style ) {
			// FontStyle is cast to TextStyle by number, so both enums must keep the same flag
			// values for this and the metric methods below.
			return _family.IsSupported( (TextStyle) style );
		}

		public int GetCellAscent( FontStyle style ) {
			return _family.GetCellAscent( (TextStyle) style );
		}

		public int GetCellDescent( FontStyle style ) {
			return _family.GetCellDescent( (TextStyle) style );
		}

		public int GetEmHeight( FontStyle style ) {
			return _family.GetEmHeight( (TextStyle) style );
		}

		public int GetLineSpacing( FontStyle style ) {
			return _family.GetLineSpacing( (TextStyle) style );
		}

	}
}
