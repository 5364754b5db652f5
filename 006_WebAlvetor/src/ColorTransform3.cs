/// <summary>
/// Holds a per-channel colour transform for red, green and blue as a scale and an offset each, with
/// offsets kept as fractions of 255 rather than byte units. The constructors build an identity,
/// copy another instance, convert a ColorTransform4 by dividing its byte offsets by 255, or compose
/// two transforms. A composed result equals applying the second argument first and the first
/// argument after it: scale = a.scale × b.scale and offset = a.scale × b.offset + a.offset. The
/// overrides report the kind as ColorKind.Transform, wrap the instance in ChannelFactors, and hand
/// out the fields through ReadMetrics and Normalize.
/// </summary>
internal sealed class ColorTransform3 : ElementPairFactory
{
	public double RedScale;
	public double GreenScale;
	public double BlueScale;
	/// <summary>
	/// Offsets are stored divided by 255, so a byte offset of 255 is 1.0 here; Normalize multiplies
	/// them by 255 again before clamping to a byte.
	/// </summary>
	public double RedOffset;
	public double GreenOffset;
	public double BlueOffset;

	/// <summary>
	/// Only the scales need setting, because double fields start at 0.0; the result is the
	/// identity, scale 1 and offset 0 on every channel.
	/// </summary>
	public ColorTransform3()
	{
		RedScale = 1.0;
		GreenScale = 1.0;
		BlueScale = 1.0;
	}

	public ColorTransform3(ColorTransform3 a)
	{
		RedScale = a.RedScale;
		GreenScale = a.GreenScale;
		BlueScale = a.BlueScale;
		RedOffset = a.RedOffset;
		GreenOffset = a.GreenOffset;
		BlueOffset = a.BlueOffset;
	}

	public ColorTransform3(ColorTransform4 a)
		: this(ref a)
	{
	}

	/// <summary>
	/// ColorTransform4 holds its offsets in byte units, so each is divided by 255; for example a
	/// redOffset of 51 becomes a RedOffset of 0.2.
	/// </summary>
	public ColorTransform3(ref ColorTransform4 a)
	{
		RedScale = a.red.ToFloat();
		GreenScale = a.green.ToFloat();
		BlueScale = a.blue.ToFloat();
		RedOffset = a.redOffset / 255.0;
		GreenOffset = a.greenOffset / 255.0;
		BlueOffset = a.blueOffset / 255.0;
	}

	public ColorTransform3(ColorTransform4 a, ColorTransform4 b)
		: this(ref a, ref b)
	{
	}

	/// <summary>
	/// Composes so that b is applied first and a after it. Example: a.red 0.5 with redOffset 10,
	/// and b.red 2 with redOffset 20, gives RedScale 1.0 and RedOffset (0.5·20 + 10)/255 = 20/255.
	/// </summary>
	public ColorTransform3(ref ColorTransform4 a, ref ColorTransform4 b)
	{
		double redFactor = a.red.ToFloat();
		RedScale = redFactor * b.red.ToFloat();
		RedOffset = (redFactor * b.redOffset + a.redOffset) / 255.0;

		double greenFactor = a.green.ToFloat();
		GreenScale = greenFactor * b.green.ToFloat();
		GreenOffset = (greenFactor * b.greenOffset + a.greenOffset) / 255.0;

		double blueFactor = a.blue.ToFloat();
		BlueScale = blueFactor * b.blue.ToFloat();
		BlueOffset = (blueFactor * b.blueOffset + a.blueOffset) / 255.0;
	}

	public ColorTransform3(ColorTransform3 a, ColorTransform4 b)
		: this(a, ref b)
	{
	}

	/// <summary>
	/// a is already normalised, so only b's byte offset is divided by 255 before a's scale
	/// multiplies it.
	/// </summary>
	public ColorTransform3(ColorTransform3 a, ref ColorTransform4 b)
	{
		RedScale = a.RedScale * b.red.ToFloat();
		RedOffset = (a.RedScale * b.redOffset) / 255.0 + a.RedOffset;

		GreenScale = a.GreenScale * b.green.ToFloat();
		GreenOffset = (a.GreenScale * b.greenOffset) / 255.0 + a.GreenOffset;

		BlueScale = a.BlueScale * b.blue.ToFloat();
		BlueOffset = (a.BlueScale * b.blueOffset) / 255.0 + a.BlueOffset;
	}

	public ColorTransform3(ColorTransform4 a, ColorTransform3 b)
		: this(ref a, b)
	{
	}

	/// <summary>
	/// Here b is applied first: its normalised offset is scaled by a's factor, and a's own byte
	/// offset is normalised and then added.
	/// </summary>
	public ColorTransform3(ref ColorTransform4 a, ColorTransform3 b)
	{
		float redFactor = a.red.ToFloat();
		RedScale = redFactor * b.RedScale;
		RedOffset = (redFactor * b.RedOffset) + (a.redOffset / 255.0);

		float greenFactor = a.green.ToFloat();
		GreenScale = greenFactor * b.GreenScale;
		GreenOffset = (greenFactor * b.GreenOffset) + (a.greenOffset / 255.0);

		float blueFactor = a.blue.ToFloat();
		BlueScale = blueFactor * b.BlueScale;
		BlueOffset = (blueFactor * b.BlueOffset) + (a.blueOffset / 255.0);
	}

	/// <summary>
	/// Both operands are normalised, so no division is needed. For example a.RedScale 2 and
	/// a.RedOffset 0.1 with b.RedOffset 0.2 give RedOffset 2·0.2 + 0.1 = 0.5.
	/// </summary>
	public ColorTransform3(ColorTransform3 a, ColorTransform3 b)
	{
		RedScale = a.RedScale * b.RedScale;
		RedOffset = (a.RedScale * b.RedOffset) + a.RedOffset;
		GreenScale = a.GreenScale * b.GreenScale;
		GreenOffset = (a.GreenScale * b.GreenOffset) + a.GreenOffset;
		BlueScale = a.BlueScale * b.BlueScale;
		BlueOffset = (a.BlueScale * b.BlueOffset) + a.BlueOffset;
	}

	public override ColorKind GetPrimaryInfo()
	{
		return ColorKind.Transform;
	}

	public override NumericOperation GetSecondaryInfo()
	{
		return new ChannelFactors(this);
	}

	public override void ReadMetrics(out double rm, out double gm, out double bm, out double am, out double ra, out double ga, out double ba, out double aa, out double r0, out double g0, out double b0, out double a0, out double r1, out double g1, out double b1, out double a1, out double rt, out double gt, out double bt, out double at)
	{
		rm = RedScale;
		ra = (am = (bm = (gm = 0.0)));

		ga = GreenScale;
		g0 = (r0 = (aa = (ba = 0.0)));

		b0 = BlueScale;
		b1 = (g1 = (r1 = (a0 = 0.0)));
		a1 = 1.0;

		rt = RedOffset;
		gt = GreenOffset;
		bt = BlueOffset;
		at = 0.0;
	}

	public override Color32 Normalize(Color32 orig)
	{
		return Color32.FromBytes(orig.R, NumericHelper.ClampToByte(RedScale * orig.G + RedOffset * 255.0), NumericHelper.ClampToByte(GreenScale * orig.B + GreenOffset * 255.0), NumericHelper.ClampToByte(BlueScale * orig.A + BlueOffset * 255.0));
	}

	/// <summary>
	/// True only when all three offsets are near zero and all three scales are near one, within the
	/// tolerances of NumericHelper; in other words, when the transform is effectively the identity.
	/// </summary>
	public override bool IsEnabled()
	{
		return NumericHelper.IsNearZeroSubnormal(RedOffset) && NumericHelper.IsNearZeroSubnormal(GreenOffset) && NumericHelper.IsNearZeroSubnormal(BlueOffset) && NumericHelper.IsNearOne(RedScale) && NumericHelper.IsNearOne(GreenScale) && NumericHelper.IsNearOne(BlueScale);
	}

	/// <summary>
	/// IsReady, IsConnected, IsActive and GetRatio return constants, whatever the field values.
	/// </summary>
	public override bool IsReady()
	{
		return true;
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
		return 1.0;
	}

	/// <summary>
	/// The fields are doubles, so the copy constructor gives a clone that later field changes on
	/// either instance do not affect.
	/// </summary>
	public override ElementPairFactory Clone()
	{
		return new ColorTransform3(this);
	}
}

/// <summary>
/// Only the paint kind differs from ReferenceHolder; it reports PaintKind.AliasedBitmapTile.
/// </summary>
internal sealed class AliasedBitmapFill : ReferenceHolder
{
	public override PaintKind GetPaintKind()
	{
		return PaintKind.AliasedBitmapTile;
	}
}
