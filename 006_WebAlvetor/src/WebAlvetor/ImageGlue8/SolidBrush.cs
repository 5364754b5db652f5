/*
 * A brush whose root is a StyleFilter carrying a color. The constructor and the Color setter write
 * the color's _color into Style, the getter builds a new Color from Style by reference, and Clone
 * copies Style into a new brush.
 */
namespace WebAlvetor.ImageGlue8 {
	public sealed class SolidBrush : Brush {
		internal SolidBrush()
			: base(new StyleFilter()) {
		}

		public SolidBrush(Color color)
			: this() {
			_brush.Style = color._color;
		}

		/// <summary>
		/// Uses an as-cast, so it is null if the base holds a root of another type.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal StyleFilter _brush => _root as StyleFilter;

		public Color Color {
			get {
				return new Color(ref _brush.Style);
			}
			set {
				_brush.Style = value._color;
			}
		}

		public override Brush Clone() {
			return new SolidBrush {
				_brush = { Style = _brush.Style }
			};
		}
	}
}
