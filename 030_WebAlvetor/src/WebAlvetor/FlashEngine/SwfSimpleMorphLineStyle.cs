/*
 * A morph line style whose color varies with a morph ratio, alongside its inherited Width.
 * ToLineStyle produces a plain line style for one ratio.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSimpleMorphLineStyle : SwfMorphLineStyle {
		public RatioColor Color;

		public SwfSimpleMorphLineStyle() {
		}

		public override bool IsStroke {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Each call builds a new private SimpleLineStyle, with width and color both interpolated
		/// at the given ratio.
		/// </summary>
		public override ISwfLineStyle ToLineStyle(ushort ratio) {
			SimpleLineStyle simpleLineStyle = new SimpleLineStyle();
			simpleLineStyle.Width = Width.Interpolate(ratio);
			simpleLineStyle.Color = Color.Interpolate(ratio);
			return simpleLineStyle;
		}
	
		private sealed class SimpleLineStyle : LineStyle, ISwfLineStyle, ISwfMorphLineStyle, ISwfSimpleLineStyle {
			public Color Color;

			public SimpleLineStyle() {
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
}
