/*
 * Line style holding only a color, readable through ISwfSimpleLineStyle; IsStroke is always false.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSimpleLineStyle : SwfLineStyle, ISwfLineStyle, ISwfMorphLineStyle, ISwfSimpleLineStyle {
		public Color Color;
		
		public SwfSimpleLineStyle() {
		}

		public override bool IsStroke {
			get {
				return false;
			}
		}
		
		Color ISwfSimpleLineStyle.Color {
			get {
				return Color;
			}
		}
	}
}
