/*
 * A solid fill whose color varies with a morph ratio. ToFillStyle turns it into a fixed solid fill
 * for one ratio, which still links back to this style.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSolidMorphFillStyle : SwfMorphFillStyle {
		public RatioColor Color;

		public SwfSolidMorphFillStyle() {
		}

		public override SwfFillStyleType StyleType {
			get {
				return SwfFillStyleType.Solid;
			}
		}
		
		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			return new SolidFillStyle(this, ratio);
		}

		private sealed class SolidFillStyle : SwfFillStyle, ISwfFillStyle, ISwfMorphFillStyle, ISwfSolidFillStyle {
			private SwfSolidMorphFillStyle _originalStyle;
			private ushort _ratio;
			public Color Color;

			/// <summary>
			/// Interpolates the color once at construction. It keeps the source style and ratio so
			/// that OriginalStyle and Ratio can report them back.
			/// </summary>
			public SolidFillStyle(SwfSolidMorphFillStyle style, ushort ratio) {
				_originalStyle = style;
				_ratio = ratio;
				Color = style.Color.Interpolate(ratio);
			}

			public override SwfFillStyleType StyleType {
				get {
					return SwfFillStyleType.Solid;
				}
			}
			
			public override ISwfMorphFillStyle OriginalStyle {
				get {
					return _originalStyle;
				}
			}
			
			public override ushort Ratio {
				get {
					return _ratio;
				}
			}
			
			Color ISwfSolidFillStyle.Color {
				get {
					return Color;
				}
			}
		}
	}
}
