using System;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// Encapsulates text layout information (such as alignment, orientation and tab stops) and display manipulations (such as trimming and font fallback) for strings passed to the DrawString method of the Graphics class.
	/// This class also can hold hotkey prefix information for text, which determines how an ampersand character within a string is treated.
	/// <para>Also see <c>System.Drawing.StringFormat</c> in the <a href="http://go.microsoft.com/fwlink/?LinkID=104096">Microsoft .NET Framework SDK</a>.</para>
	/// </summary>
	public sealed class StringFormat : IDisposable {
		/// <summary>
		/// Holds all layout state. Every property and helper below reads or writes this field, and
		/// Dispose releases nothing.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] internal RenderState _format;

		/// <summary>
		/// Initializes a new instance of the StringFormat class.
		/// </summary>
		public StringFormat() { _format.ResetDefaults(); }

		/// <summary>
		/// The options are passed on as TextLayoutFlags by a direct cast, so the two enums must
		/// keep matching values. This overload uses language 0.
		/// </summary>
		internal StringFormat( FormatFlags options ) { _format.Initialize( (TextLayoutFlags)options, 0 ); }
		internal StringFormat( FormatFlags options, int language ) { _format.Initialize( (TextLayoutFlags)options, language ); }

		/// <summary>
		/// Initializes a new instance of the StringFormat class with the specified Format Flags enumeration.
		/// </summary>
		/// <param name="format">The StringFormat for the new StringFormat.</param>
		public StringFormat( StringFormat format ) { _format = format._format; _format.ReleaseBuffers(); }

		/// <summary>
		/// Gets a generic default StringFormat object.
		/// </summary>
		public static StringFormat GenericDefault => new StringFormat();

		/// <summary>
		/// Gets a generic typographic StringFormat object.
		/// </summary>
		public static StringFormat GenericTypographic {
			get {
				// A new instance is built on every access, as with GenericDefault, so changes one
				// caller makes never reach other callers.
				var f = new StringFormat( FormatFlags.FitBlackBox | FormatFlags.LineLimit | FormatFlags.NoClip );
				// Mode is set after construction, on top of the flags given above.
				f._format.Mode = PageMode.None;
				return f;
			}
		}

		/// <summary>
		/// Releases all resources used by this StringFormat.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// Gets or sets the distance between two consecutive lines of text.
		/// </summary>
		public double CharacterSpacing {
			get { return _format.Dpi; }
			set { _format.Dpi = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal distance between the beginning of a string and the first tab stop.
		/// </summary>
		public double WordSpacing {
			get { return _format.Quality; }
			set { _format.Quality = value; }
		}

		internal double HorizontalScaling {
			get { return _format.ZoomPercent; }
			set { _format.ZoomPercent = value; }
		}

		/// <summary>
		/// Gets or sets horizontal alignment of the string.
		/// </summary>
		public double Alignment {
			get { return _format.Width; }
			set { _format.Width = value; }
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the string.
		/// </summary>
		public double LineAlignment {
			get { return _format.Height; }
			set { _format.Height = value; }
		}

		/// <summary>
		/// Creates an exact copy of this StringFormat.
		/// </summary>
		/// <returns>The StringFormat this method creates.</returns>
		public StringFormat Clone() { return new StringFormat( this ); }

		/// <summary>
		/// Converts this StringFormat to a human-readable string.
		/// </summary>
		/// <returns>String containing a human readable string representation of this StringFormat.</returns>
		public override string ToString() { return _format.ToString(); }

		/// <summary>
		/// Both helpers pass their arguments straight to the render state, and no checking is done
		/// here.
		/// </summary>
		internal void SetDigitSubstitution( int language, DigitSubstitute substitute ) { _format.SetPage( language, (PageRegion)substitute ); }
		internal void SetTabStops( double firstTabOffset, double[] tabStops ) { _format.SetTransform( firstTabOffset, tabStops ); }
		/// <summary>
		/// Sets the character ranges to be measured with the MeasureCharacterRanges method.
		/// </summary>
		/// <param name="ranges">Array of CharacterRange structures that specifies the ranges of characters for which areas are reported.</param>
		public void SetMeasurableCharacterRanges( CharacterRange[] ranges ) { _format.SetItems<CharacterRange>( GeometryAccessors.WrapCharRanges( ranges ) ); }

	}
}
