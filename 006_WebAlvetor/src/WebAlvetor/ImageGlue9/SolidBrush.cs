using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// Defines a brush of a single color. Brushes are used to fill graphics shapes, such as rectangles, ellipses, pies, polygons, and paths.
	/// <para>Also see <c>System.Drawing.SolidBrush</c> in the <a href="http://go.microsoft.com/fwlink/?LinkID=104096">Microsoft .NET Framework SDK</a>.</para>
	/// </summary>
	public sealed class SolidBrush : Brush {
		/// <summary>
		/// Creates the StyleFilter that _brush reads back. Both the public constructor and Clone go
		/// through here.
		/// </summary>
		internal SolidBrush() : base( new StyleFilter() ) { }

		/// <summary>
		/// Initializes a new instance of the SolidBrush class with the specified Color.
		/// </summary>
		/// <param name="color">A Color structure that represents the color of this brush.</param>
		public SolidBrush( Color color ) : this() { _brush.Style = color._color; }

		/// <summary>
		/// The as cast gives null if _root holds anything other than a StyleFilter.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] internal StyleFilter _brush => _root as StyleFilter;

		/// <summary>
		/// Gets or sets a Color structure that represents the color of this brush.
		/// </summary>
		public Color Color {
			// Each read builds a new Color from the stored style.
			get { return new Color( ref _brush.Style ); }
			set { _brush.Style = value._color; }
		}

		/// <summary>
		/// Creates an exact copy of this SolidBrush.
		/// </summary>
		/// <returns>The SolidBrush that this method creates.</returns>
		public override Brush Clone() { return new SolidBrush() { _brush = { Style = _brush.Style } }; }
	}
}
