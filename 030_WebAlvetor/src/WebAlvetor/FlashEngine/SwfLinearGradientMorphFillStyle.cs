/*
 * Linear morph gradient whose ToFillStyle builds a new fill on each call, with the values taken at
 * the given ratio by the shared gradient base.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class SwfLinearGradientMorphFillStyle : SwfGradientMorphFillStyle {
		public override SwfFillStyleType StyleType { get { return SwfFillStyleType.LinearGradient; } }
		public override ISwfFillStyle ToFillStyle(ushort ratio) { return new LinearGradientFillStyle(this, ratio); }

		sealed class LinearGradientFillStyle : GradientFillStyle, ISwfFillStyle, ISwfGradientFillStyle, ISwfLinearGradientFillStyle, ISwfMorphFillStyle {
			/// <summary>
			/// Keeps a reference to the morph style it came from so that OriginalStyle can return
			/// it.
			/// </summary>
			SwfLinearGradientMorphFillStyle _originalStyle;
			public LinearGradientFillStyle(SwfLinearGradientMorphFillStyle style, ushort ratio) : base(style, ratio) {
				_originalStyle = style;
			}

			public override SwfFillStyleType StyleType { get { return SwfFillStyleType.LinearGradient; } }
			public override ISwfMorphFillStyle OriginalStyle { get { return _originalStyle; } }
		}
	}
}
