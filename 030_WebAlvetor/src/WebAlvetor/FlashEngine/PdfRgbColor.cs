/*
 * Wraps a System.Drawing Color as a PdfColor that compares by value.
 */
namespace WebAlvetor.FlashEngine {
	using System.Drawing;

	internal sealed class PdfRgbColor : PdfColor {
		private Color _color;

		public PdfRgbColor(Color color) {
			_color = color;
		}

		public override bool Equals(PdfColor color) {
			if (color == this) {
				return true;
			}
			PdfRgbColor rgbColor = (color as PdfRgbColor);
			// Color's == also compares named/known state, so Color.Red and an equal FromArgb value
			// are unequal.
			return rgbColor != null && rgbColor._color == _color;
		}

		/// <summary>
		/// Gets the color.
		/// </summary>
		public Color Color {
			get { return _color; }
		}
	}
}
