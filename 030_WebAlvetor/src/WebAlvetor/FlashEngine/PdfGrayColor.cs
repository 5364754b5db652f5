/*
 * Holds one gray level as a PdfColor that compares by value.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class PdfGrayColor : PdfColor {
		private double _color;

		public PdfGrayColor(double color) {
			_color = color;
		}

		public override bool Equals(PdfColor color) {
			if (color == this) {
				return true;
			}
			PdfGrayColor grayColor = (color as PdfGrayColor);
			// Null and non-gray colours are unequal; levels compare through their difference, not
			// ==.
			return grayColor != null && StaticMath.DoubleIsZeroRelativeToOne(_color - grayColor._color);
		}

		/// <summary>
		/// Gets the color.
		/// </summary>
		public double Color {
			get { return _color; }
		}
	}
}
