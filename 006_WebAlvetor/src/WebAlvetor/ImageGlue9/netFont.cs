using System;
using System.Drawing;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// A replacement for <c>System.Drawing.Font</c>. Methods and properties are provided to create, obtain, and set font properties.
	/// </summary>
	public sealed class Font {

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal FontDescriptor2 _font;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private FontFamily _family;

		private Font() {
		}

		/// <summary>
		/// Create a new <c>Font</c> from a font family name.
		/// </summary>
		/// <param name="familyName">Font family name.</param>
		/// <param name="emSize">Size of font, in design units.</param>
		public Font(string familyName,double emSize) {
			_font.Apply(familyName,emSize);
		}

		/// <summary>
		/// Create a new <c>Font</c> from a font family name with a <c>FontStyle</c>.
		/// </summary>
		/// <param name="familyName">Font family name.</param>
		/// <param name="emSize">Size of font, in design units.</param>
		/// <param name="style">Font style flags.</param>
		public Font(string familyName,double emSize,FontStyle style) {
			_font.Apply(familyName,emSize,(TextStyle)style);
		}

		/// <summary>
		/// Create a new <c>Font</c> from a font family name with a unit type.
		/// </summary>
		/// <param name="familyName">Font family name.</param>
		/// <param name="emSize">Size of font, see <c>unit</c> for valid values.</param>
		/// <param name="unit">Specify the unit value of the emSize parameter.</param>
		public Font(string familyName,double emSize,GraphicsUnit unit) {
			_font.Apply(familyName,emSize,(NativeGraphicsUnit)unit);
		}

		/// <summary>
		/// Create a new <c>Font</c> from a font family name with a style and a unit type.
		/// </summary>
		/// <param name="familyName">Font family name.</param>
		/// <param name="emSize">Size of font, in units of type <c>unit</c>.</param>
		/// <param name="style">Font style flags.</param>
		/// <param name="unit">Specify the unit value of the emSize parameter.</param>
		public Font(string familyName,double emSize,FontStyle style,GraphicsUnit unit) {
			_font.Apply(familyName,emSize,(TextStyle)style,(NativeGraphicsUnit)unit);
		}

		/// <summary>
		/// Create a new <c>Font</c>.
		/// </summary>
		/// <param name="family">FontFamily.</param>
		/// <param name="emSize">Size of font, in design units.</param>
		public Font(FontFamily family,double emSize) {
			// The family's descriptor is passed by reference and the same FontFamily object is
			// kept, so the font and the caller share that family.
			_font.Move(ref family._family,emSize);
			_family=family;
		}

		/// <summary>
		/// Create a new <c>Font</c> with a <c>FontStyle</c>.
		/// </summary>
		/// <param name="family">FontFamily.</param>
		/// <param name="emSize">Size of font, in design units.</param>
		/// <param name="style">Font style flags.</param>
		public Font(FontFamily family,double emSize,FontStyle style) {
			_font.Move(ref family._family,emSize,(TextStyle)style);
			_family=family;
		}

		/// <summary>
		/// Create a new <c>Font</c> with a unit type. <c>GraphicsUnit.World</c> is ignored.
		/// </summary>
		/// <param name="family">FontFamily.</param>
		/// <param name="emSize">Size of font, see <c>unit</c> for valid values.</param>
		/// <param name="unit">Specify the unit value of the emSize parameter. The <c>Pixel</c> value represents a 96 DPI pixel; it is the default <c>GraphicsUnit</c>.</param>
		public Font(FontFamily family,double emSize,GraphicsUnit unit) {
			_font.Move(ref family._family,emSize,(NativeGraphicsUnit)unit);
			_family=family;
		}

		/// <summary>
		/// Create a new <c>Font</c> with a style and a unit type. <c>GraphicsUnit.World</c> is ignored.
		/// </summary>
		/// <param name="family">FontFamily.</param>
		/// <param name="emSize">Size of font, in units of type <c>unit</c>.</param>
		/// <param name="style">Font style flags.</param>
		/// <param name="unit">Specify the unit value of the emSize parameter. The <c>Pixel</c> value represents a 96 DPI pixel; it is the default <c>GraphicsUnit</c>. The <c>World</c> value is ignored.</param>
		public Font(FontFamily family,double emSize,FontStyle style,GraphicsUnit unit) {
			_font.Move(ref family._family,emSize,(TextStyle)style,(NativeGraphicsUnit)unit);
			_family=family;
		}

		/// <summary>
		/// Create a new <c>Font</c> using the <c>FontStyle</c> and unit type of another font with a new <c>FontStyle</c>.
		/// </summary>
		/// <param name="prototype">Source font.</param>
		/// <param name="newStyle">New font style flags.</param>
		public Font(Font prototype,FontStyle newStyle) {
			// The new font takes the prototype's descriptor with only the style replaced, and
			// shares the prototype's family object.
			_font.Apply(ref prototype._font,(TextStyle)newStyle);
			_family=prototype._family;
		}

		/// <summary>
		/// Create a new <c>Font</c> from a built in font like Helvetica or Symbol. ImageGlue.NET 9 supports the 'Base14' fonts only: Courier, Courier-Bold, Courier-Oblique, Courier-BoldOblique, Helvetica, Helvetica-Bold, Helvetica-Oblique, Helvetica-BoldOblique, Times-Roman, Times-Bold, Times-Italic, Times-BoldItalic, Symbol, and ZapfDingbats. Only WinAnsiEncoding is supported.
		/// </summary>
		/// <param name="familyName">Built in font name to process.</param>
		/// <param name="emSize">Size of font.</param>
		/// <returns>Returns a new <c>Font</c>.</returns>
		public static Font BuiltInFromName(string familyName,double emSize) {
			return BuiltInFromName(familyName,emSize,FontStyle.Regular);
		}

		/// <summary>
		/// Create a new <c>Font</c> from a built in font like Helvetica or Symbol. ImageGlue.NET 9 supports the 'Base14' fonts only: Courier, Courier-Bold, Courier-Oblique, Courier-BoldOblique, Helvetica, Helvetica-Bold, Helvetica-Oblique, Helvetica-BoldOblique, Times-Roman, Times-Bold, Times-Italic, Times-BoldItalic, Symbol, and ZapfDingbats. Only WinAnsiEncoding is supported.
		/// </summary>
		/// <param name="familyName">Built in font name to process.</param>
		/// <param name="emSize">Size of font.</param>
		/// <param name="style">Font style flags.</param>
		/// <returns>Returns a new <c>Font</c>. Throws an <c>ArgumentException</c> if the font isn't supported.</returns>
		public static Font BuiltInFromName(string familyName,double emSize,FontStyle style) {
			// Built-in fonts start from an empty font; Matches fills it and returns false for
			// names outside the supported set, which then raises ArgumentException.
			var _this=new Font();
			if (!_this._font.Matches(familyName,emSize,(TextStyle)style)) {
				throw new ArgumentException("Unsupported font: "+familyName+".","familyName");
			}
			return _this;
		}

		/// <summary>
		/// Font face name description.
		/// </summary>
		public string Name {
			get { return _font.GetFamily(); }
		}

		/// <summary>
		/// Font face name as exported in fonts.conf mapping.
		/// </summary>
		public string OriginalFontName {
			get { return _font.GetOriginalFontName(); }
		}

		/// <summary>
		/// Font size in points.
		/// </summary>
		public double SizeInPoints {
			get { return _font.GetSpacing(); }
		}

		/// <summary>
		/// Font size, in <c>GraphicsUnit</c> units.
		/// </summary>
		public double Size {
			get { return _font.GetSpacing(); }
		}

		/// <summary>
		/// The style information for this <c>Font</c>.
		/// </summary>
		public FontStyle Style {
			get { return (FontStyle)_font.GetStyle(); }
		}

		/// <summary>
		/// <c>true</c> if this font is bold, <c>false</c> otherwise.
		/// </summary>
		public bool Bold {
			get { return _font.IsEnabled(); }
		}

		/// <summary>
		/// <c>true</c> if this font is italic, <c>false</c> otherwise.
		/// </summary>
		public bool Italic {
			get { return _font.IsItalic(); }
		}

		/// <summary>
		/// <c>true</c> if this font has a line underneath the text, <c>false</c> otherwise.
		/// </summary>
		public bool Underline {
			get { return _font.IsSelected(); }
		}

		/// <summary>
		/// <c>true</c> if this font has a line through the text, <c>false</c> otherwise.
		/// </summary>
		public bool Strikeout {
			get { return _font.IsLocked(); }
		}

		/// <summary>
		/// Gets the <c>FontFamily</c> object with which this font is associated.
		/// </summary>
		public FontFamily FontFamily {
			get {
				// The family is created lazily with double-checked locking; the shared lock
				// serialises creation across fonts.
				if (_family==null) {
					lock (FontFamilyCache<FontFamily,GeometryAccessors.FontAccessor>.SyncRoot) {
						if (_family==null) {
							var _this=new FontFamily();
							_font.Normalize(ref _this._family);
							// The barrier keeps the fully built family from being published before
							// its descriptor is filled, so another thread that skips the lock
							// never sees a half-made object.
							System.Threading.Thread.MemoryBarrier();
							_family=_this;
						}
					}
				}
				return _family;
			}
		}

		/// <summary>
		/// Creates an exact copy of this <c>Font</c>.
		/// </summary>
		/// <returns>Returns a new <c>Font</c>.</returns>
		public Font Clone() {
			// MemberwiseClone copies the descriptor and shares the family; RefInc raises the
			// descriptor's reference count for the second owner.
			var _this=(Font)this.MemberwiseClone();
			_this._font.RefInc();
			return _this;
		}

		public override string ToString() {
			return _font.ToString();
		}

		public override bool Equals(object obj) {
			// Equality only holds against another Font, and null or other types give false; the
			// local shadows the field, so this._font is needed for the own descriptor.
			var _font=obj as Font;
			return _font!=null && this._font.Contains(ref _font._font);
		}

		public override int GetHashCode() {
			return _font.GetHashCode();
		}

		/// <summary>
		/// Returns the height of this <c>Font</c>, in design units.
		/// </summary>
		/// <returns>Returns the height of this <c>Font</c>.</returns>
		public double GetHeight() {
			return _font.Width();
		}

		/// <summary>
		/// Returns the height of this <c>Font</c>, in the specified units.
		/// </summary>
		/// <param name="dpi">Vertical resolution of the device for which you're using the drawing surface.</param>
		/// <returns>Returns the height of the <c>Font</c>.</returns>
		public double GetHeight(double dpi) {
			return _font.Width(dpi);
		}

		/// <summary>
		/// Returns the height of this <c>Font</c>, in the specified graphics context.
		/// </summary>
		/// <param name="graphics">Drawing surface that will be used to draw the <c>Font</c>.</param>
		/// <returns>Returns the height of this <c>Font</c>, in pixels.</returns>
		public double GetHeight(Graphics graphics) {
			return _font.Width(graphics._canvas);
		}
	}

	/// <summary>
	/// Lets you input all the available typefaces and retrieve an enumeration of the ones you choose. This class is used as the return type in <c>FontFamily.GetFamilies</c>.
	/// </summary>
	public class FontCollection {

		private protected FontCollection() {}

		public FontFamily[] Families { get; protected set; }
	}
}
