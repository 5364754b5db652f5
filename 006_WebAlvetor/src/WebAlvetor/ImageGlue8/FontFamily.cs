using System;

namespace WebAlvetor.ImageGlue8 {

	/// <summary>
	/// ImageGlue.FontFamily wraps font family functionality.
	/// </summary>
	/// <preliminary/>
	public sealed class FontFamily : IDisposable {
		/// <summary>
		/// The field is hidden from the debugger display. Callers inspect the family through Name
		/// and ToString instead.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal FontFace _family;
		#region Constructors & Destructor
		/// <summary>
		/// This constructor leaves _family in its default state. Any code creating an instance this
		/// way must set _family before Name, the metrics or Equals are used.
		/// </summary>
		internal FontFamily() {
		}
		/// <summary>
		/// Constructs a new custom FontFamily
		/// </summary>
		/// <param name="name">Name of font family</param>
		/// <exception cref="System.ArgumentException">Thrown if font family could not be created</exception>
		public FontFamily(string name) {
			// If TryCreate fails, the constructor throws, so no FontFamily built from a name
			// escapes with an unusable family. A null name still produces a message, with empty
			// quotes, because string concatenation treats null as empty.
			if (!_family.TrySetFamily(name)) { throw new ArgumentException("The font family '" + name + "' was not found.", "name"); }
		}
		/// <summary>
		/// Constructs a new generic FontFamily
		/// </summary>
		/// <param name="family">Generic font family</param>
		/// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Thrown if font family could not be created</exception>
		public FontFamily(GenericFontFamilies family) {
			// The enum value is cast straight through by number, so an undefined
			// GenericFontFamilies value reaches TryCreate unchanged. A false result is reported as
			// InvalidEnumArgumentException, not ArgumentException.
			if (!_family.TrySetFamily((FormatKind2)family)) { throw new System.ComponentModel.InvalidEnumArgumentException(); }
		}
		#endregion
		#region Static
		/// <summary>
		/// Gets a built-in serif font
		/// </summary>
		public static FontFamily GenericSerif { get { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetPrimary(); } }
		/// <summary>
		/// Gets a built-in sans-serif font
		/// </summary>
		public static FontFamily GenericSansSerif { get { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetSecondary(); } }
		/// <summary>
		/// Gets a built-in monospace font
		/// </summary>
		public static FontFamily GenericMonospace { get { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetTertiary(); } }

		/// <summary>
		/// Gets the default built-in serif font
		/// </summary>
		public static FontFamily BuiltInSerif { get { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetDefaultPrimary(); } }
		/// <summary>
		/// Gets the default built-in sans-serif font
		/// </summary>
		public static FontFamily BuiltInSansSerif { get { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetDefaultSecondary(); } }
		/// <summary>
		/// Gets the default built-in monospace font
		/// </summary>
		public static FontFamily BuiltInMonospace { get { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetDefaultTertiary(); } }

		/// <summary>
		/// Gets a built-in font
		/// </summary>
		/// <param name="family">Generic font family</param>
		/// <exception cref="System.ComponentModel.InvalidEnumArgumentException">Thrown if font family could not be found</exception>
		public static FontFamily BuiltInFromGeneric(GenericFontFamilies family) { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetByIndex((FormatKind2)family) ?? throw new System.ComponentModel.InvalidEnumArgumentException(); }

		/// <summary>
		/// Gets a built-in font
		/// </summary>
		/// <param name="name">Name of font family</param>
		/// <exception cref="System.ArgumentException">Thrown if font family could not be created</exception>
		public static FontFamily BuiltInFromName(string name) { return FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.GetByName(name) ?? throw new ArgumentException("The font family '" + name + "' was not found.", "name"); }
		#endregion
		#region IDisposable Members
		/// <summary>
		/// Dispose does nothing, so calling it is optional and calling it more than once has no
		/// effect. This also means disposing an instance returned by the static Generic or BuiltIn
		/// properties leaves it usable.
		/// </summary>
		public void Dispose() { }
		#endregion
		#region Properties
		/// <summary>
		/// Gets the name of the font family
		/// </summary>
		public string Name { get { return _family.GetName(); } }
		#endregion
		#region Methods

		/// <summary>
		/// Gets a string representation of this FontFamily
		/// </summary>
		/// <returns>A string describing this FontFamily</returns>
		public override string ToString() { return _family.ToString(); }

		/// <summary>
		/// Tests whether the specified object is a FontFamily and is identical to this FontFamily
		/// </summary>
		/// <param name="obj">The object to test</param>
		/// <returns>True if obj is a FontFamily and obj equals this FontFamily</returns>
		public override bool Equals(object obj) {
			FontFamily f = obj as FontFamily;
			// Equality is delegated to Validate, so GetHashCode must stay consistent with whatever
			// Validate treats as equal. A null or non-FontFamily argument returns false before
			// Validate is reached. The other instance's field is passed by ref, so anything
			// Validate changes there shows up in that instance.
			return (f != null) && (_family.Validate(ref f._family));
		}

		/// <summary>
		/// Calculates a hashcode for this FontFamily
		/// </summary>
		/// <returns>The hashcode for this FontFamily</returns>
		public override int GetHashCode() { return _family.GetHashCode(); }

		/// <summary>
		/// Returns name of family using specified language
		/// </summary>
		/// <param name="language">Language to use</param>
		/// <returns>Name of family</returns>
		public string GetName(int language) { return _family.GetNameAt(language); }

		/// <summary>
		/// Tests whether a specified font style is available for this FontFamily
		/// </summary>
		/// <param name="style">FontStyle to test</param>
		/// <returns>True if style is available for this FontFamily</returns>
		public bool IsStyleAvailable(FontStyle style) { return _family.IsSupported((TextStyle)style); }

		/// <summary>
		/// Gets units of distance between the baseline and the ascent line
		/// </summary>
		/// <param name="style">FontStyle to test</param>
		/// <returns>Number of Font.Unit between baseline and Ascent.</returns>
		public int GetCellAscent(FontStyle style) { return _family.GetCellAscent((TextStyle)style); }

		/// <summary>
		/// Gets units of distance between the baseline and the descent line
		/// </summary>
		/// <param name="style">FontStyle to test</param>
		/// <returns>Number of Font.Unit between baseline and Descent.</returns>
		public int GetCellDescent(FontStyle style) { return _family.GetCellDescent((TextStyle)style); }

		/// <summary>
		/// Gets the Em height of a specified font style in the specified font family.
		/// </summary>
		/// <param name="style">FontStyle to use</param>
		/// <returns>Number of Font.Unit within em height.</returns>
		public int GetEmHeight(FontStyle style) { return _family.GetEmHeight((TextStyle)style); }

		/// <summary>
		/// Gets the recommended distance between lines of text using the specified font style
		/// </summary>
		/// <param name="style">FontStyle to use</param>
		/// <returns>Number of Font.Unit between line spacing.</returns>
		public int GetLineSpacing(FontStyle style) { return _family.GetLineSpacing((TextStyle)style); }
		#endregion
	}
}
