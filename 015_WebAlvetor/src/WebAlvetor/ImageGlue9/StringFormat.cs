using System.Diagnostics;
using System;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// Text layout information.
	/// </summary>
	public sealed class StringFormat : IDisposable {

		/// <summary>
		/// Internal use only.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RenderState _format;

		/// <summary>
		/// Initializes a new instance of the <see cref="StringFormat"/> class.
		/// </summary>
		public StringFormat() {
			// RenderState is a value type, since Reset is called on the field without assigning it
			// first.
			_format.Reset();
		}

		internal StringFormat(StringFormatOptions options) {
			// The options are passed as a DocumentRef cast, with language 0.
			_format.Reset((DocumentRef)options, 0);
		}

		internal StringFormat(StringFormatOptions options, int language) {
			_format.Reset((DocumentRef)options, language);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StringFormat"/> class.
		/// </summary>
		/// <param name="format">Format information.</param>
		public StringFormat(StringFormat format) {
			// The assignment copies the struct, and ReleaseArrays then runs on this copy.
			_format = format._format;
			_format.ReleaseArrays();
		}

		/// <summary>
		/// Default string format.
		/// </summary>
		public static StringFormat GenericDefault {
			// A new instance is returned on every get, so changes to one result never reach
			// another.
			get { return new StringFormat(); }
		}

		/// <summary>
		/// Typographic string format.
		/// </summary>
		public static StringFormat GenericTypographic {
			get {
				// This is also a fresh instance each time. Kind is set after construction, on that
				// instance alone.
				var f = new StringFormat(StringFormatOptions.NoClip | StringFormatOptions.LineLimit | StringFormatOptions.FitBlackBox);
				f._format.Kind = Unit2.None;
				return f;
			}
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		public void Dispose() {
		}

		/// <summary>
		/// Character spacing.
		/// </summary>
		public double CharacterSpacing {
			get { return _format.Minimum; }
			set { _format.Minimum = value; }
		}

		/// <summary>
		/// Word spacing.
		/// </summary>
		public double WordSpacing {
			get { return _format.Maximum; }
			set { _format.Maximum = value; }
		}

		internal double HorizontalScaling {
			get { return _format.Scale; }
			set { _format.Scale = value; }
		}

		/// <summary>
		/// Alignment.
		/// </summary>
		public double Alignment {
			get { return _format.OriginX; }
			set { _format.OriginX = value; }
		}

		/// <summary>
		/// Line alignment.
		/// </summary>
		public double LineAlignment {
			get { return _format.OriginY; }
			set { _format.OriginY = value; }
		}

		/// <summary>
		/// Clones the current StringFormat.
		/// </summary>
		/// <returns>A clone.</returns>
		public StringFormat Clone() {
			return new StringFormat(this);
		}

		/// <summary>
		/// A readable summary of all state.
		/// </summary>
		/// <returns>A readable summary of all state.</returns>
		public override string ToString() {
			return _format.ToString();
		}

		internal void SetDigitSubstitution(int language, DigitSubstitution substitute) {
			// The DigitSubstitution value is cast straight to Flags2, so the two enums must keep
			// matching numeric values.
			_format.SetLevelAndFlags(language, (Flags2)substitute);
		}

		/// <summary>
		/// Sets tab stops for this format.
		/// </summary>
		/// <param name="firstTabOffset">Offset from the margin of the first tab stop.</param>
		/// <param name="tabStops">Array of tab stops.</param>
		internal void SetTabStops(double firstTabOffset, double[] tabStops) {
			_format.SetSamples(firstTabOffset, tabStops);
		}

		/// <summary>
		/// Set measurable character ranges for this format.
		/// </summary>
		/// <param name="ranges">Array of ranges.</param>
		public void SetMeasurableCharacterRanges(CharacterRange[] ranges) {
			_format.CopySegments(ListAdapterFactory.WrapCharacterRanges(ranges));
		}
	}
}
