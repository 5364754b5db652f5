using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// Brush of a single color. Brushes are used to fill graphics shapes, such as rectangles, ellipses, pies, polygons, and paths.
	/// </summary>
	public sealed class SolidBrush : Brush {

		/// <summary>
		/// Internal use only.
		/// </summary>
		internal SolidBrush() : base(new ValueFilter()) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SolidBrush"/> class.
		/// </summary>
		/// <param name="color">The color.</param>
		public SolidBrush(Color color) : this() {
			// This runs after the internal constructor has installed the ValueFilter that _brush
			// reads. Before that, _brush would be null.
			_brush.Source = color._color;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ValueFilter _brush => _root as ValueFilter;

		/// <summary>
		/// The color.
		/// </summary>
		public Color Color {
			get { return new Color(ref _brush.Source); }
			set { _brush.Source = value._color; }
		}

		/// <summary>
		/// Clones this brush.
		/// </summary>
		/// <returns>A clone of this brush.</returns>
		public override Brush Clone() {
			// The new brush gets its own ValueFilter from the internal constructor, and only
			// Source is carried over.
			return new SolidBrush() { _brush = { Source = _brush.Source } };
		}
	}
}
