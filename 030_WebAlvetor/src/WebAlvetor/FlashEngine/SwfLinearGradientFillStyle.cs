/*
 * Plain linear gradient fill; it takes all its data from the gradient base and only reports its
 * type.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfLinearGradientFillStyle : SwfGradientFillStyle, ISwfFillStyle, ISwfGradientFillStyle, ISwfLinearGradientFillStyle, ISwfMorphFillStyle {
		public SwfLinearGradientFillStyle() { }

		public override SwfFillStyleType StyleType { get { return SwfFillStyleType.LinearGradient; } }
	}
}
