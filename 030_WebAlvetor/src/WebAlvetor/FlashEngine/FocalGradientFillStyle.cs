/*
 * Adds a focal point to gradient fills. The static style stores the focal point as a double. The
 * morph style stores a RatioFixed16, and its ToFillStyle builds a private snapshot whose focal
 * point is interpolated at the given ratio. The snapshot keeps its morph style so that
 * OriginalStyle can lead back to it.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfFocalGradientFillStyle : SwfGradientFillStyle, ISwfFocalGradientFillStyle
	{
		public double FocalPoint;

		public SwfFocalGradientFillStyle()
			: base()
		{ }

		public override SwfFillStyleType StyleType
		{
			get { return SwfFillStyleType.FocalGradient; }
		}

		double ISwfFocalGradientFillStyle.FocalPoint
		{
			get { return FocalPoint; }
		}
	}

	sealed class SwfFocalGradientMorphFillStyle : SwfGradientMorphFillStyle
	{
		public RatioFixed16 FocalPoint;

		public SwfFocalGradientMorphFillStyle()
			: base()
		{ }

		public override SwfFillStyleType StyleType
		{
			get { return SwfFillStyleType.FocalGradient; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio)
		{
			return new FocalGradientFillStyle(this, ratio);
		}

		private sealed class FocalGradientFillStyle : GradientFillStyle, ISwfFocalGradientFillStyle
		{
			private SwfFocalGradientMorphFillStyle _originalStyle;
			public double FocalPoint;

			public FocalGradientFillStyle(SwfFocalGradientMorphFillStyle style, ushort ratio)
				: base(style, ratio)
			{
				_originalStyle = style;
                // Interpolated once here, so the snapshot does not follow later changes to the
                // morph style's FocalPoint.
                FocalPoint = style.FocalPoint.Interpolate(ratio);
			}

			public override SwfFillStyleType StyleType
			{
				get { return SwfFillStyleType.FocalGradient; }
			}

			public override ISwfMorphFillStyle OriginalStyle
			{
				get { return _originalStyle; }
			}

			double ISwfFocalGradientFillStyle.FocalPoint
			{
				get { return FocalPoint; }
			}
		}
	}
}
