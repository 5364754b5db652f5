/*
 * A solid fill of one color, readable through ISwfSolidFillStyle, always reporting the Solid style
 * type.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSolidFillStyle : SwfFillStyle, ISwfFillStyle, ISwfMorphFillStyle, ISwfSolidFillStyle {
		public Color Color;

		public SwfSolidFillStyle() {
		}

		public override SwfFillStyleType StyleType {
			get {
				return SwfFillStyleType.Solid;
			}
		}
		
		Color ISwfSolidFillStyle.Color {
			get {
				return Color;
			}
		}
	}
}
