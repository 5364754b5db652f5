internal sealed partial class ChannelFactors : NumericOperation
{
	public double RedFactor;
	public double GreenFactor;
	public double BlueFactor;
	public double AlphaFactor;
	public double RedOffset;
	public double GreenOffset;
	public double BlueOffset;
	public double AlphaOffset;

	public ChannelFactors()
	{
		RedFactor = 1.0;
		GreenFactor = 1.0;
		BlueFactor = 1.0;
		AlphaFactor = 1.0;
	}

	public ChannelFactors(ChannelFactors a)
	{
		RedFactor = a.RedFactor;
		GreenFactor = a.GreenFactor;
		BlueFactor = a.BlueFactor;
		AlphaFactor = a.AlphaFactor;
		RedOffset = a.RedOffset;
		GreenOffset = a.GreenOffset;
		BlueOffset = a.BlueOffset;
		AlphaOffset = a.AlphaOffset;
	}

	public ChannelFactors(ColorTransform3 a) : this((ISystemSnapshot)a, null) { }
	public ChannelFactors(ref ColorTransform2 a) : this((ISystemSnapshot)a, null) { }
	public ChannelFactors(ref ColorTransform4 a) : this((ISystemSnapshot)a, null) { }

	public ChannelFactors(ColorTransform4 a, ColorTransform2 b) : this(a, (ISystemSnapshot)b) { }
	public ChannelFactors(ColorTransform4 a, ChannelFactors b) : this((ISystemSnapshot)a, b) { }
	public ChannelFactors(ColorTransform2 a, ColorTransform4 b) : this(a, (ISystemSnapshot)b) { }
	public ChannelFactors(ColorTransform2 a, ColorTransform2 b) : this(a, (ISystemSnapshot)b) { }
	public ChannelFactors(ColorTransform2 a, ColorTransform3 b) : this((ISystemSnapshot)a, b) { }
	public ChannelFactors(ColorTransform2 a, ChannelFactors b) : this((ISystemSnapshot)a, b) { }
	public ChannelFactors(ColorTransform3 a, ColorTransform2 b) : this(a, (ISystemSnapshot)b) { }
	public ChannelFactors(ColorTransform3 a, ChannelFactors b) : this((ISystemSnapshot)a, b) { }
	public ChannelFactors(ChannelFactors a, ColorTransform4 b) : this(a, (ISystemSnapshot)b) { }
	public ChannelFactors(ChannelFactors a, ColorTransform2 b) : this(a, (ISystemSnapshot)b) { }
	public ChannelFactors(ChannelFactors a, ColorTransform3 b) : this((ISystemSnapshot)a, b) { }
	public ChannelFactors(ChannelFactors a, ChannelFactors b) : this((ISystemSnapshot)a, b) { }

	/// <summary>
	/// Composes b (applied first, may be null for none) and a from their diagonals and offsets.
	/// </summary>
	private ChannelFactors(ISystemSnapshot a, ISystemSnapshot b)
	{
		double ar, ag, ab, aa, aro, ago, abo, aao, x;
		a.ReadMetrics(out ar, out x, out x, out x, out x, out ag, out x, out x, out x, out x, out ab, out x, out x, out x, out x, out aa, out aro, out ago, out abo, out aao);
		double br = 1.0, bg = 1.0, bb = 1.0, ba = 1.0, bro = 0.0, bgo = 0.0, bbo = 0.0, bao = 0.0;
		if (b != null)
			b.ReadMetrics(out br, out x, out x, out x, out x, out bg, out x, out x, out x, out x, out bb, out x, out x, out x, out x, out ba, out bro, out bgo, out bbo, out bao);
		RedFactor = ar * br;
		RedOffset = ar * bro + aro;
		GreenFactor = ag * bg;
		GreenOffset = ag * bgo + ago;
		BlueFactor = ab * bb;
		BlueOffset = ab * bbo + abo;
		AlphaFactor = aa * ba;
		AlphaOffset = aa * bao + aao;
	}

	public override ColorKind GetPrimaryInfo()
	{
		return ColorKind.Factors;
	}

	public override NumericOperation GetSecondaryInfo()
	{
		return this;
	}

	/// <summary>
	/// As ColorMatrix3.SetValue: the value becomes the alpha factor and the alpha offset is cleared.
	/// </summary>
	public override void SetValue(double value)
	{
		AlphaFactor = value;
		AlphaOffset = 0.0;
	}

	public override void ReadMetrics(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double redShift, out double greenShift, out double blueShift, out double alphaShift)
	{
		m00 = RedFactor;
		m10 = m03 = m02 = m01 = 0.0;
		m11 = GreenFactor;
		m21 = m20 = m13 = m12 = 0.0;
		m22 = BlueFactor;
		m32 = m31 = m30 = m23 = 0.0;
		m33 = AlphaFactor;
		redShift = RedOffset;
		greenShift = GreenOffset;
		blueShift = BlueOffset;
		alphaShift = AlphaOffset;
	}

	/// <summary>
	/// Same channel order as ColorTransform2.Normalize (alpha in the first byte); offsets are scaled back to bytes.
	/// </summary>
	public override Color32 Normalize(Color32 color)
	{
		return Color32.FromBytes(NumericHelper.ClampToByte(AlphaFactor * color.R + AlphaOffset * 255.0), NumericHelper.ClampToByte(RedFactor * color.G + RedOffset * 255.0), NumericHelper.ClampToByte(GreenFactor * color.B + GreenOffset * 255.0), NumericHelper.ClampToByte(BlueFactor * color.A + BlueOffset * 255.0));
	}

	public override bool IsEnabled()
	{
		return NumericHelper.IsNearZeroSubnormal(RedOffset) && NumericHelper.IsNearZeroSubnormal(GreenOffset) && NumericHelper.IsNearZeroSubnormal(BlueOffset) && NumericHelper.IsNearZeroSubnormal(AlphaOffset) && NumericHelper.IsNearOne(RedFactor) && NumericHelper.IsNearOne(GreenFactor) && NumericHelper.IsNearOne(BlueFactor) && NumericHelper.IsNearOne(AlphaFactor);
	}

	public override bool IsReady()
	{
		return AlphaFactor + AlphaOffset >= 0.9999999999999998;
	}

	public override bool IsConnected()
	{
		return true;
	}

	public override bool IsActive()
	{
		return true;
	}

	public override double GetRatio()
	{
		double ratio = AlphaFactor + AlphaOffset;
		if (ratio >= 1.0) return 1.0;
		if (ratio <= 0.0) return 0.0;
		return ratio;
	}

	public override ElementPairFactory Clone()
	{
		return new ChannelFactors(this);
	}
}
