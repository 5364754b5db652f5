using System;
using System.Diagnostics;
using System.Threading;

namespace WebAlvetor.ImageGlue8 {
	/// <summary>
	/// Defines a particular format for text, including font face, size, and style attributes.
    /// 
    /// This class cannot be inherited.
	/// </summary>
	public sealed class Font {
		#region Constructors
        private Font() { }
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal FontSpec _font;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        FontFamily _family;

        /// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified family name and size.</summary>
        /// <remarks>In points, the size of the font. The Size property value of this new instance.</remarks>
        public Font(string familyName, double emSize) {
            // FontSpec is used through a field and assigned in place, so the constructors
            // initialize the field directly without creating a separate object.
            _font.Assign(familyName, emSize); }
		/// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified family name, size, and <see cref="T:ImageGlue.FontStyle" />.</summary>
        /// <remarks>In points, the size of the font. The Size property value of this new instance. The style of the new <see cref="T:ImageGlue.Font" />. The font style is either a member of the <see cref="T:ImageGlue.FontStyle" /> enumeration, or a bitwise combination of F:ImageGlue.FontStyle.Regular, F:ImageGlue.FontStyle.Bold, F:ImageGlue.FontStyle.Italic, F:ImageGlue.FontStyle.Underline, or F:ImageGlue.FontStyle.Strikeout. For members of the FontStyle enumeration, you can combine two or more of the members by using a bitwise OR. For example, you can indicate that the text is bold and italic by specifying: FontStyle.Bold | FontStyle.Italic.</remarks>
        public Font(string familyName, double emSize, FontStyle style) {
            _font.Assign(familyName, emSize, (FontStyle2)style); }
		/// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified family name, size, and unit.</summary>
        /// <remarks>The size of the font, measured in the specified unit.</remarks>
        public Font(string familyName, double emSize, GraphicsUnit unit) {
            _font.Assign(familyName, emSize, (NativeGraphicsUnit)unit); }
		/// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified family name, size, <see cref="T:ImageGlue.FontStyle" />, and unit.</summary>
        /// <remarks>The size of the font, measured in the specified unit. The font style is either a member of the <see cref="T:ImageGlue.FontStyle" /> enumeration, or a bitwise combination of F:ImageGlue.FontStyle.Regular, F:ImageGlue.FontStyle.Bold, F:ImageGlue.FontStyle.Italic, F:ImageGlue.FontStyle.Underline, or F:ImageGlue.FontStyle.Strikeout. For members of the FontStyle enumeration, you can combine two or more of the members by using a bitwise OR. For example, you can indicate that the text is bold and italic by specifying: FontStyle.Bold | FontStyle.Italic.</remarks>
        public Font(string familyName, double emSize, FontStyle style, GraphicsUnit unit) {
            _font.Assign(familyName, emSize, (FontStyle2)style, (NativeGraphicsUnit)unit); }

        /// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified <see cref="T:ImageGlue.FontFamily" /> and size.</summary>
        /// <param name="family">The <see cref="T:ImageGlue.FontFamily" /> of the new <see cref="T:ImageGlue.Font" />.</param>
        /// <param name="emSize">In points, the size of the new <see cref="T:ImageGlue.Font" />.</param>
        public Font(FontFamily family, double emSize) {
            // The family passed in is kept, so FontFamily returns that same instance without
            // building a new one.
            _font.Assign(ref family._family, emSize); _family = family; }
		/// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified <see cref="T:ImageGlue.FontFamily" />, size, and <see cref="T:ImageGlue.FontStyle" />.</summary>
        /// <param name="family">The <see cref="T:ImageGlue.FontFamily" /> of the new <see cref="T:ImageGlue.Font" />.</param>
        /// <param name="emSize">In points, the size of the new <see cref="T:ImageGlue.Font" />.</param>
        /// <param name="style">The style of the new <see cref="T:ImageGlue.Font" />. The font style is either a member of the <see cref="T:ImageGlue.FontStyle" /> enumeration, or a bitwise combination of F:ImageGlue.FontStyle.Regular, F:ImageGlue.FontStyle.Bold, F:ImageGlue.FontStyle.Italic, F:ImageGlue.FontStyle.Underline, or F:ImageGlue.FontStyle.Strikeout. For members of the FontStyle enumeration, you can combine two or more of the members by using a bitwise OR. For example, you can indicate that the text is bold and italic by specifying: FontStyle.Bold | FontStyle.Italic.</param>
        public Font(FontFamily family, double emSize, FontStyle style) {
            _font.Assign(ref family._family, emSize, (FontStyle2)style); _family = family; }
		/// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified <see cref="T:ImageGlue.FontFamily" />, size, and unit.</summary>
        /// <param name="family">The <see cref="T:ImageGlue.FontFamily" /> of the new <see cref="T:ImageGlue.Font" />.</param>
        /// <param name="emSize">The size of the new <see cref="T:ImageGlue.Font" />, measured in the specified unit.</param>
        public Font(FontFamily family, double emSize, GraphicsUnit unit) {
            _font.Assign(ref family._family, emSize, (NativeGraphicsUnit)unit); _family = family; }
		/// <summary>Initializes a new instance of the <see cref="T:ImageGlue.Font" /> class with the specified <see cref="T:ImageGlue.FontFamily" />, size, <see cref="T:ImageGlue.FontStyle" />, and unit.</summary>
        /// <param name="family">The <see cref="T:ImageGlue.FontFamily" /> of the new <see cref="T:ImageGlue.Font" />.</param>
        /// <param name="style">The style of the new <see cref="T:ImageGlue.Font" />. The font style is either a member of the <see cref="T:ImageGlue.FontStyle" /> enumeration, or a bitwise combination of F:ImageGlue.FontStyle.Regular, F:ImageGlue.FontStyle.Bold, F:ImageGlue.FontStyle.Italic, F:ImageGlue.FontStyle.Underline, or F:ImageGlue.FontStyle.Strikeout. For members of the FontStyle enumeration, you can combine two or more of the members by using a bitwise OR. For example, you can indicate that the text is bold and italic by specifying: FontStyle.Bold | FontStyle.Italic.</param>
        /// <param name="emSize">The size of the new <see cref="T:ImageGlue.Font" />, measured in the specified unit.</param>
        public Font(FontFamily family, double emSize, FontStyle style, GraphicsUnit unit) {
            _font.Assign(ref family._family, emSize, (FontStyle2)style, (NativeGraphicsUnit)unit); _family = family; }

        /// <summary>Initializes a new instance of the Font class from the specified existing <see cref="T:ImageGlue.Font" />. </summary>
		/// <param name="prototype">The <see cref="T:ImageGlue.Font" /> from which to initialize the new <see cref="T:ImageGlue.Font" />.</param>
        /// <param name="newStyle">The newStyle parameter specifies the <see cref="T:ImageGlue.FontStyle" /> enumeration of the new <see cref="T:ImageGlue.Font" />. You can use this method to create a new font with a style different from that of an existing font.</param>
        public Font(Font prototype, FontStyle newStyle) {
            // The prototype's family reference is shared rather than copied.
            _font.Assign(ref prototype._font, (FontStyle2)newStyle); _family = prototype._family; }

        /// <summary>Creates a <see cref="T:ImageGlue.Font" /> from a built-in font with the specified name.</summary>
        /// <returns>ImageGlue.Font.</returns>
		/// <exception cref="ArgumentException"></exception>
        public static Font BuiltInFromName(string familyName, double emSize) {
            return BuiltInFromName(familyName, emSize, FontStyle.Regular);
		}
        /// <summary>Creates a <see cref="T:ImageGlue.Font" /> from a built-in font with the specified name and style.</summary>
		/// <returns>ImageGlue.Font.</returns>
		/// <exception cref="ArgumentException"></exception>
        public static Font BuiltInFromName(string familyName, double emSize, FontStyle style) {
            Font font = new Font();
            // The private constructor leaves the font spec uninitialized until TryInitialize
            // succeeds; on failure this method throws instead of returning a partly built font.
            if(font._font.TryInitialize(familyName, emSize, (FontStyle2)style))
				return font;
            throw new ArgumentException(Messages.kCustomErrorFontNotAvailable + familyName + Messages.kCustomErrorCheckSpelling, Messages.kCustomErrorInvalidFontFamily);
        }
		#endregion Constructors

		#region Properties

        /// <summary>Gets the name of this <see cref="T:ImageGlue.Font" />.</summary>
        /// <value>The face name of this <see cref="T:ImageGlue.Font" />.</value>
		public string Name {
			get { return _font.FamilyName(); } }
        /// <summary>Gets the original, unsubstituted name of this <see cref="T:ImageGlue.Font" />.</summary>
        /// <value>The original face name of this <see cref="T:ImageGlue.Font" />.</value>
		public string OriginalFontName {
			get { return _font.RequestedName(); } }

        /// <summary>Gets the size, in points, of this <see cref="T:ImageGlue.Font" />.</summary>
        /// <value>The size of this <see cref="T:ImageGlue.Font" />.</value>
        public double SizeInPoints {
            get { return _font.Size(); } }
        /// <summary>Gets the font size (in points) of this <see cref="T:ImageGlue.Font" /> object.</summary>
		/// <value>The size, in points, of this <see cref="T:ImageGlue.Font" />.</value>
        public double Size {
            get { return _font.Size(); } }

        /// <summary>Gets style information for this <see cref="T:ImageGlue.Font" />.</summary>
        /// <value>This property returns a member of the <see cref="T:ImageGlue.FontStyle" /> enumeration.</value>
		/// <remarks>This method returns a bitwise combination of <see cref="T:ImageGlue.FontStyle" /> enumeration values, such as Bold | Italic.</remarks>
        public FontStyle Style {
            get { return (FontStyle)_font.Style(); } }

		
        /// <summary>Indicates whether this <see cref="T:ImageGlue.Font" /> is bold.</summary>
        public bool Bold {
            get { return _font.IsBold(); } }
        /// <summary>Indicates whether this <see cref="T:ImageGlue.Font" /> is italic.</summary>
        public bool Italic {
            get { return _font.IsItalic(); } }
        /// <summary>Indicates whether this <see cref="T:ImageGlue.Font" /> is underlined.</summary>
        public bool Underline {
            get { return _font.IsUnderline(); } }
        /// <summary>Indicates whether this <see cref="T:ImageGlue.Font" /> is strikeout (has a line through it).</summary>
        public bool Strikeout {
            get { return _font.IsStrikeout(); } }

        /// <summary>Gets the <see cref="T:ImageGlue.FontFamily" /> object associated with this <see cref="T:ImageGlue.Font" />.</summary>
		/// <value>The <see cref="T:ImageGlue.FontFamily" /> object associated with this <see cref="T:ImageGlue.Font" />.</value>
		public FontFamily FontFamily {
			get {
				// The family is created lazily with double-checked locking on the shared cache
				// lock.
				if(this._family == null)
					lock(LazyCache<FontFamily, FontLookup.FontAccessor>.SyncRoot) {
                        if(this._family == null) {
                            FontFamily bar = new FontFamily();
                            _font.Normalize(ref bar._family);
                            // The memory barrier makes the family fully written before another
                            // thread can see the non-null reference without taking the lock.
                            Thread.MemoryBarrier();
                            this._family = bar; } }
				return this._family; } }
		
		#endregion Properties

		#region Methods

		/// <summary>Creates an exact copy of this <see cref="T:ImageGlue.Font" />.</summary>
		/// <returns>The <see cref="T:ImageGlue.Font" /> that this method creates.</returns>
		public Font Clone() {
			// MemberwiseClone copies the font spec field and shares the family reference; Refresh
			// then updates the clone's copy of the spec.
			Font clone = (Font)this.MemberwiseClone();
			clone._font.Refresh();
			return clone; }
		/// <summary>Returns a human-readable string representation of this <see cref="T:ImageGlue.Font" />.</summary>
		/// <returns>A string that represents this <see cref="T:ImageGlue.Font" />.</returns>
		public override string ToString() {
			return _font.ToString(); }
		/// <summary>Indicates whether the specified <see cref="T:ImageGlue.Font" /> is identical to this one.</summary>
		/// <param name="obj">An object to test.</param>
		public override bool Equals(object obj) {
			Font font = obj as Font;
			// Equality compares only the font specs, so two fonts with different family objects
			// can still be equal.
			return font != null && _font.EqualsFont(ref font._font); }
		/// <summary>Returns the hash code for this <see cref="T:ImageGlue.Font" />.</summary>
        public override int GetHashCode() {
            return _font.GetHashCode(); }
        /// <summary>Returns the height, for this <see cref="T:ImageGlue.Font" />.</summary>
		public double GetHeight() {
            return _font.GetHeight(); }
        /// <summary>Returns the height, in pixels, of this <see cref="T:ImageGlue.Font" /> at the specified resolution.</summary>
		public double GetHeight(double dpi) {
            return _font.GetHeight(dpi); }
        /// <summary>Returns the height, in world units, of this <see cref="T:ImageGlue.Font" />.</summary>
        public double GetHeight(Graphics graphics) {
            return _font.GetHeight(graphics._g); }
		#endregion Methods
	}
}
