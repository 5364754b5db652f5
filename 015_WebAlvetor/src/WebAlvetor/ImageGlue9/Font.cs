using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// Defines a particular format for text, including font face, size, and style attributes.
    /// </summary>
    public sealed class Font
    {
        /// <summary>
        /// The underlying font data contained in this object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FontSpec _font;

        /// <summary>
        /// The family of the font.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FontFamily? _family;

        private Font()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Font class with the specified size.
        /// </summary>
        /// <param name="familyName">The name of the font family as a string.</param>
        /// <param name="emSize">The em-size of the font in design units.</param>
        /// <exception cref="ArgumentException">If familyName is an empty string ("").</exception>
        public Font(string familyName, double emSize)
        {
            // _font is assigned in place, so the field is a value whose Assign methods fill it.
            _font.Assign(familyName, emSize);
        }

        /// <summary>
        /// Initializes a new instance of the Font class with the specified size and style.
        /// </summary>
        /// <param name="familyName">The name of the font family as a string.</param>
        /// <param name="emSize">The em-size of the font in points.</param>
        /// <param name="style">The FontStyle enumeration constant.</param>
        /// <exception cref="ArgumentException">If familyName is an empty string ("").</exception>
        public Font(string familyName, double emSize, FontStyle style)
        {
            _font.Assign(familyName, emSize, (FontStyle2)style);
        }

        /// <summary>
        /// Initializes a new instance of the Font class with the specified size and units.
        /// </summary>
        /// <param name="familyName">The name of the font family as a string.</param>
        /// <param name="emSize">The em-size of the font expressed in the given unit.</param>
        /// <param name="unit">The GraphicsUnit enumeration constant.</param>
        /// <exception cref="ArgumentException">If familyName is an empty string ("").</exception>
        public Font(string familyName, double emSize, GraphicsUnit unit)
        {
            _font.Assign(familyName, emSize, (NativeGraphicsUnit)unit);
        }

        /// <summary>
        /// Initializes a new instance of the Font class with the specified size, style and units.
        /// </summary>
        /// <param name="familyName">The name of the font family as a string.</param>
        /// <param name="emSize">The em-size of the font expressed in the given unit.</param>
        /// <param name="style">The FontStyle enumeration constant.</param>
        /// <param name="unit">The Graphics enumeration constant.</param>
        /// <exception cref="ArgumentException">If familyName is an empty string ("").</exception>
        public Font(string familyName, double emSize, FontStyle style, GraphicsUnit unit)
        {
            _font.Assign(familyName, emSize, (FontStyle2)style, (NativeGraphicsUnit)unit);
        }

        /// <summary>
        /// Initializes a new instance of the Font class in the specified size.
        /// </summary>
        /// <param name="family">The FontFamily of the resulting Font.</param>
        /// <param name="emSize">The em-size of the font expressed in design units.</param>
        public Font(FontFamily family, double emSize)
        {
            // family._family is passed by ref, so Assign can read or update the family's own data.
            _font.Assign(ref family._family, emSize);
            // Cached here so the FontFamily property returns this exact instance without building
            // a new one.
            _family = family;
        }
        
        /// <summary>
        /// Initializes a new instance of the Font class with the specified size and style.
        /// </summary>
        /// <param name="family">The FontFamily of the resulting Font.</param>
        /// <param name="emSize">The em-size of the font expressed in design units.</param>
        /// <param name="style">The FontStyle enumeration constant.</param>
        public Font(FontFamily family, double emSize, FontStyle style)
        {
            _font.Assign(ref family._family, emSize, (FontStyle2)style);
            _family = family;
        }

        /// <summary>
        /// Initializes a new Font with the specified size and units.
        /// </summary>
        /// <param name="family">The FontFamily of the resulting Font.</param>
        /// <param name="emSize">The em-size of the font expressed in the given unit.</param>
        /// <param name="unit">The GraphicsUnit enumeration constant.</param>
        public Font(FontFamily family, double emSize, GraphicsUnit unit)
        {
            _font.Assign(ref family._family, emSize, (NativeGraphicsUnit)unit);
            _family = family;
        }

        /// <summary>
        /// Initializes a new Font with the specified size, style and units.
        /// </summary>
        /// <param name="family">The FontFamily of the resulting Font.</param>
        /// <param name="emSize">The em-size of the font expressed in the given unit.</param>
        /// <param name="style">The FontStyle enumeration constant.</param>
        /// <param name="unit">The Graphics enumeration constant.</param>
        public Font(FontFamily family, double emSize, FontStyle style, GraphicsUnit unit)
        {
            _font.Assign(ref family._family, emSize, (FontStyle2)style, (NativeGraphicsUnit)unit);
            _family = family;
        }

        /// <summary>
        /// Initializes a new font that is a copy of the specified font, but with the specified style.
        /// </summary>
        /// <param name="prototype">The existing font to copy.</param>
        /// <param name="newStyle">The FontStyle value for the new font.</param>
        public Font(Font prototype, FontStyle newStyle)
        {
            _font.Assign(ref prototype._font, (FontStyle2)newStyle);
            // The prototype's family is shared, because a style change does not alter the family.
            _family = prototype._family;
        }

        /// <summary>
        /// Creates a new font from the built-in font list.
        /// </summary>
        /// <param name="familyName">The name of the font family as a string.</param>
        /// <param name="emSize">The size of the font.</param>
        /// <returns>The new font.</returns>
        public static Font BuiltInFromName(string familyName, double emSize)
        {
            return BuiltInFromName(familyName, emSize, FontStyle.Regular);
        }

        /// <summary>
        /// Creates a new font from the built-in font list.
        /// </summary>
        /// <param name="familyName">The name of the font family as a string.</param>
        /// <param name="emSize">The size of the font.</param>
        /// <param name="style">The style of the font.</param>
        /// <returns>The new font.</returns>
        /// <exception cref="ArgumentException">If the font is not in the built-in font list.</exception>
        public static Font BuiltInFromName(string familyName, double emSize, FontStyle style)
        {
            var font = new Font();
            // Succeeds only for fonts on the built-in list; otherwise an ArgumentException is
            // thrown and no font is returned.
            if(!(font._font.TryInitialize(familyName, emSize, (FontStyle2)style)))
            {
                throw new ArgumentException(Strings.EDC_IO + familyName + Strings.EDC_IO_E, "familyName");
            }
            return font;
        }

        /// <summary>
        /// Gets a string representation of the actual font.
        /// </summary>
        public string Name
        {
            get { return _font.FamilyName(); }
        }

        /// <summary>
        /// Gets the original string passed into the constructor.
        /// </summary>
        public string OriginalFontName
        {
            get { return _font.RequestedName(); }
        }

        /// <summary>
        /// Gets the size of this Font object in points.
        /// </summary>
        public double SizeInPoints
        {
            // SizeInPoints and Size both return _font.Size().
            get { return _font.Size(); }
        }

        /// <summary>
        /// Gets the size of this <c>Font</c>.
        /// </summary>
        public double Size
        {
            get { return _font.Size(); }
        }

        /// <summary>
        /// Gets the style of the <c>Font</c>.
        /// </summary>
        public FontStyle Style
        {
            get { return (FontStyle)_font.Style(); }
        }

        /// <summary>
        /// Returns a value indicating whether this Font object is bold.
        /// </summary>
        public bool Bold
        {
            get { return _font.IsBold(); }
        }

        /// <summary>
        /// Returns a value indicating whether this Font object is italic.
        /// </summary>
        public bool Italic
        {
            get { return _font.IsItalic(); }
        }

        /// <summary>
        /// Returns a value indicating whether this Font object is underline.
        /// </summary>
        public bool Underline
        {
            get { return _font.IsUnderline(); }
        }

        /// <summary>
        /// Returns a value indicating whether this Font object is strikeout (has a line through it).
        /// </summary>
        public bool Strikeout
        {
            get { return _font.IsStrikeout(); }
        }

        /// <summary>
        /// <code>FontFamily</code> of the font.
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                if(_family == null)
                {
                    // Double-checked lock around a shared lock object, so concurrent callers build
                    // the family only once.
                    lock(LazyCache<FontFamily, ListAdapterFactory.FontAccessor>.Instance)
                    {
                        if(_family == null)
                        {
                            var lfont = new FontFamily();
                            _font.Normalize(ref lfont._family);
                            // The barrier makes lfont fully built before _family is published, so
                            // the unlocked first check cannot see a partly built family.
                            Thread.MemoryBarrier();
                            _family = lfont;
                        }
                    }
                }
                return _family;
            }
        }

        /// <summary>
        /// Creates an exact copy of this Font object.
        /// </summary>
        public Font Clone()
        {
            // MemberwiseClone copies the _font value and shares _family; Refresh is then called on
            // the copy's font data.
            var clone = (Font)MemberwiseClone();
            clone._font.Refresh();
            return clone;
        }

        /// <summary>
        /// Provides some information about the current font.
        /// </summary>
        public override string ToString()
        {
            return _font.ToString();
        }

        /// <summary>
        /// Tests whether the specified object is a <c>Font</c> and is equivalent
        /// to this <c>Font</c>.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>TRUE if it's equivalent, otherwise false.</returns>
        public override bool Equals(object? obj)
        {
            var t = obj as Font;
            // Null or non-Font objects are never equal; equality is decided by the font data, not
            // by _family.
            return null != t && _font.EqualsFont(ref t._font);
        }

        /// <summary>
        /// Returns a hash code for this font.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            return _font.GetHashCode();
        }

        /// <summary>
        /// Returns the height of this Font.
        /// </summary>
        /// <returns>The height of the font.</returns>
        public double GetHeight()
        {
            return _font.GetHeight();
        }

        /// <summary>
        /// Returns the height of this Font when drawn to a device with the specified vertical resolution.
        /// </summary>
        /// <param name="dpi">The vertical resolution, in dots per inch, used to calculate the height of the font.</param>
        /// <returns>The height of the font.</returns>
        public double GetHeight(double dpi)
        {
            return _font.GetHeight(dpi);
        }

        /// <summary>
        /// Returns the height of this Font when drawn to the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics used to calculate the height of the font.</param>
        /// <returns>The height of the font.</returns>
        public double GetHeight(Graphics graphics)
        {
            return _font.GetHeight(graphics._g);
        }
    }
}
