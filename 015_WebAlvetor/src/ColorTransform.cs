/*
 * Represents a per-channel color transform in which each output channel is its scale times the
 * input channel plus an offset. It can be built from RgbColor, RgbaColor, btz or other
 * ColorTransform values. The two-argument constructors compose their operands so that the result
 * equals applying the second operand first and the first one after it. Offsets are stored as
 * fractions of 255, and Transform multiplies them back up when it maps a ColorValue2. The
 * remaining element classes resolve attribute kinds by asking their base class first. They write
 * attributes to an ElementWriter between an opening call that may refuse the element and a closing
 * call made in finally.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ColorTransform : ValueProcessor
{
	/// <summary>
	/// Per-channel multipliers: with a scale of 1 and an offset of 0, the channel passes through
	/// unchanged.
	/// </summary>
	public double ScaleRed;
	public double ScaleGreen;
	public double ScaleBlue;
	public double ScaleAlpha;
	/// <summary>
	/// Per-channel offsets as a fraction of the 0–255 range, so that 51 units are held as 0.2. The
	/// RgbaColor and btz constructors divide by 255 to reach this form, and Transform multiplies by
	/// 255 again.
	/// </summary>
	public double OffsetRed;
	public double OffsetGreen;
	public double OffsetBlue;
	public double OffsetAlpha;

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified value.
	/// </summary>
	public ColorTransform()
	{
		// Only the scales need setting, because the offsets keep their default of 0; a new
		// transform therefore maps every channel to itself.
		ScaleRed = 1;
		ScaleGreen = 1;
		ScaleBlue = 1;
		ScaleAlpha = 1;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified value.
	/// </summary>
	/// <param name="c">Value to use.</param>
	public ColorTransform(ColorTransform c)
	{
		// Copies all eight coefficients. Clone relies on this constructor, so the copy keeps its
		// own values.
		ScaleRed = c.ScaleRed;
		ScaleGreen = c.ScaleGreen;
		ScaleBlue = c.ScaleBlue;
		ScaleAlpha = c.ScaleAlpha;
		OffsetRed = c.OffsetRed;
		OffsetGreen = c.OffsetGreen;
		OffsetBlue = c.OffsetBlue;
		OffsetAlpha = c.OffsetAlpha;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified value.
	/// </summary>
	/// <param name="p">Value to use.</param>
	public ColorTransform(RgbColor p)
	{
		// RgbColor values are copied without a division by 255, unlike the RgbaColor and btz
		// constructors. RgbColor has no alpha, so alpha stays at scale 1 with its default offset
		// of 0.
		ScaleRed = p.ixf;
		ScaleGreen = p.ixg;
		ScaleBlue = p.ixh;
		ScaleAlpha = 1;
		OffsetRed = p.ixi;
		OffsetGreen = p.ixj;
		OffsetBlue = p.ixk;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified value.
	/// </summary>
	/// <param name="c">Value to use.</param>
	public ColorTransform(ref btz c)
	{
		// btz has no alpha terms, so alpha stays at scale 1 and offset 0. Each color offset is
		// divided by 255, so 255 becomes 1.0 and 51 becomes 0.2.
		ScaleRed = c.ydh.ssz();
		ScaleGreen = c.ydi.ssz();
		ScaleBlue = c.ydj.ssz();
		ScaleAlpha = 1;
		OffsetRed = c.ydk / 255.0;
		OffsetGreen = c.ydl / 255.0;
		OffsetBlue = c.ydm / 255.0;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified value.
	/// </summary>
	/// <param name="c">Value to use.</param>
	public ColorTransform(RgbaColor c) : this(ref c)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified value.
	/// </summary>
	/// <param name="c">Value to use.</param>
	public ColorTransform(ref RgbaColor c)
	{
		// Reads all four channels: each scale is the ssz() value of the matching field, and each
		// offset is divided by 255.
		ScaleRed = c.Red.ssz();
		ScaleGreen = c.Green.ssz();
		ScaleBlue = c.adfd.ssz();
		ScaleAlpha = c.adfe.ssz();
		OffsetRed = c.adff / 255.0;
		OffsetGreen = c.adfg / 255.0;
		OffsetBlue = c.BlueOffset / 255.0;
		OffsetAlpha = c.adfi / 255.0;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(RgbaColor a, RgbaColor b) : this(ref a, ref b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ref RgbaColor a, ref RgbaColor b)
	{
		// Applies b first and a after it. For red, r1 multiplies both b's scale and b's offset,
		// then a's offset is added, matching r1*(sb*x + ob) + oa. With r1 = 0.5, a b scale of 1, a
		// b offset of 100 and an a offset of 20, the result is scale 0.5 and offset (50 + 20)/255
		// ≈ 0.2745.
		double r1 = a.Red.ssz();
		ScaleRed = r1 * b.Red.ssz();
		OffsetRed = (r1 * b.adff + a.adff) / 255.0;
		double g1 = a.Green.ssz();
		ScaleGreen = g1 * b.Green.ssz();
		OffsetGreen = (g1 * b.adfg + a.adfg) / 255.0;
		double b1 = a.adfd.ssz();
		ScaleBlue = b1 * b.adfd.ssz();
		OffsetBlue = (b1 * b.BlueOffset + a.BlueOffset) / 255.0;
		double a1 = a.adfe.ssz();
		ScaleAlpha = a1 * b.adfe.ssz();
		OffsetAlpha = (a1 * b.adfi + a.adfi) / 255.0;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(RgbaColor a, btz b) : this(ref a, ref b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ref RgbaColor a, ref btz b)
	{
		// Uses the same composition as the RgbaColor pair, but btz carries no alpha terms, so the
		// alpha scale and offset come from a alone.
		double temp;
		temp = a.Red.ssz();
		ScaleRed = temp * b.ydh.ssz();
		OffsetRed = (temp * b.ydk + a.adff) / 255.0;
		temp = a.Green.ssz();
		ScaleGreen = temp * b.ydi.ssz();
		OffsetGreen = (temp * b.ydl + a.adfg) / 255.0;
		temp = a.adfd.ssz();
		ScaleBlue = temp * b.ydj.ssz();
		OffsetBlue = (temp * b.ydm + a.BlueOffset) / 255.0;
		ScaleAlpha = a.adfe.ssz();
		OffsetAlpha = a.adfi / 255.0;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(btz a, RgbaColor b) : this(ref a, ref b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ref btz a, ref RgbaColor b)
	{
		// Here btz is the outer operand: its ydh, ydi and ydj values scale b's 0–255 offsets
		// before a's own offsets are added. Alpha comes only from b.
		double temp;
		temp = a.ydh.ssz();
		ScaleRed = temp * b.Red.ssz();
		OffsetRed = (temp * b.adff + a.ydk) / 255.0;
		temp = a.ydi.ssz();
		ScaleGreen = temp * b.Green.ssz();
		OffsetGreen = (temp * b.adfg + a.ydl) / 255.0;
		temp = a.ydj.ssz();
		ScaleBlue = temp * b.adfd.ssz();
		OffsetBlue = (temp * b.BlueOffset + a.ydm) / 255.0;
		ScaleAlpha = b.adfe.ssz();
		OffsetAlpha = b.adfi / 255.0;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ColorTransform a, RgbaColor b) : this(a, ref b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ColorTransform a, ref RgbaColor b)
	{
		// Applies b first: b's offset is in 0–255 units, so it is multiplied by a's scale and
		// divided by 255 before a's stored fraction is added. With a.ScaleRed 2, a.OffsetRed 0.1
		// and b.adff 51, OffsetRed becomes 102/255 + 0.1 = 0.5.
		ScaleRed = a.ScaleRed * b.Red.ssz();
		OffsetRed = ((a.ScaleRed * b.adff) / 255) + a.OffsetRed;
		ScaleGreen = a.ScaleGreen * b.Green.ssz();
		OffsetGreen = ((a.ScaleGreen * b.adfg) / 255) + a.OffsetGreen;
		ScaleBlue = a.ScaleBlue * b.adfd.ssz();
		OffsetBlue = ((a.ScaleBlue * b.BlueOffset) / 255) + a.OffsetBlue;
		ScaleAlpha = a.ScaleAlpha * b.adfe.ssz();
		OffsetAlpha = ((a.ScaleAlpha * b.adfi) / 255) + a.OffsetAlpha;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(RgbaColor a, ColorTransform b) : this(ref a, b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ref RgbaColor a, ColorTransform b)
	{
		// The ColorTransform b is applied first. Its offsets are already fractions, so they are
		// multiplied by a's ssz() value directly, and only a's 0–255 offsets are divided by 255.
		float temp;
		temp = a.Red.ssz();
		ScaleRed = temp * b.ScaleRed;
		OffsetRed = (temp * b.OffsetRed) + (a.adff / 255.0);
		temp = a.Green.ssz();
		ScaleGreen = temp * b.ScaleGreen;
		OffsetGreen = (temp * b.OffsetGreen) + (a.adfg / 255.0);
		temp = a.adfd.ssz();
		ScaleBlue = temp * b.ScaleBlue;
		OffsetBlue = (temp * b.OffsetBlue) + (a.BlueOffset / 255.0);
		temp = a.adfe.ssz();
		ScaleAlpha = temp * b.ScaleAlpha;
		OffsetAlpha = (temp * b.OffsetAlpha) + (a.adfi / 255.0);
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ColorTransform a, btz b) : this(a, ref b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ColorTransform a, ref btz b)
	{
		// btz has no alpha terms, so a's alpha scale and offset pass through unchanged.
		ScaleRed = a.ScaleRed * b.ydh.ssz();
		OffsetRed = ((a.ScaleRed * b.ydk) / 255) + a.OffsetRed;
		ScaleGreen = a.ScaleGreen * b.ydi.ssz();
		OffsetGreen = ((a.ScaleGreen * b.ydl) / 255) + a.OffsetGreen;
		ScaleBlue = a.ScaleBlue * b.ydj.ssz();
		OffsetBlue = ((a.ScaleBlue * b.ydm) / 255) + a.OffsetBlue;
		ScaleAlpha = a.ScaleAlpha;
		OffsetAlpha = a.OffsetAlpha;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(btz a, ColorTransform b) : this(ref a, b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ref btz a, ColorTransform b)
	{
		// b is applied first, and a's ydh, ydi and ydj values scale b's stored fractional offsets.
		// Alpha is b's, unchanged.
		float temp;
		temp = a.ydh.ssz();
		ScaleRed = temp * b.ScaleRed;
		OffsetRed = (temp * b.OffsetRed) + (a.ydk / 255.0);
		temp = a.ydi.ssz();
		ScaleGreen = temp * b.ScaleGreen;
		OffsetGreen = (temp * b.OffsetGreen) + (a.ydl / 255.0);
		temp = a.ydj.ssz();
		ScaleBlue = temp * b.ScaleBlue;
		OffsetBlue = (temp * b.OffsetBlue) + (a.ydm / 255.0);
		ScaleAlpha = b.ScaleAlpha;
		OffsetAlpha = b.OffsetAlpha;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(RgbaColor a, RgbColor b) : this(ref a, b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ref RgbaColor a, RgbColor b)
	{
		// RgbColor b is applied first, and its ixi, ixj and ixk offsets are used without division;
		// only a's offsets are divided by 255. Alpha comes from a alone, since RgbColor has none.
		float temp;
		temp = a.Red.ssz();
		ScaleRed = temp * b.ixf;
		OffsetRed = (temp * b.ixi) + (a.adff / 255.0);
		temp = a.Green.ssz();
		ScaleGreen = temp * b.ixg;
		OffsetGreen = (temp * b.ixj) + (a.adfg / 255.0);
		temp = a.adfd.ssz();
		ScaleBlue = temp * b.ixh;
		OffsetBlue = (temp * b.ixk) + (a.BlueOffset / 255.0);
		ScaleAlpha = a.adfe.ssz();
		OffsetAlpha = a.adfi / 255.0;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(RgbColor a, RgbaColor b) : this(a, ref b)
	{
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(RgbColor a, ref RgbaColor b)
	{
		// RgbaColor b is applied first: its 0–255 offsets are scaled by a's ixf, ixg and ixh and
		// divided by 255. Then a's ixi, ixj and ixk are added without division, and alpha comes
		// from b.
		ScaleRed = a.ixf * b.Red.ssz();
		OffsetRed = ((a.ixf * b.adff) / 255.0) + a.ixi;
		ScaleGreen = a.ixg * b.Green.ssz();
		OffsetGreen = ((a.ixg * b.adfg) / 255.0) + a.ixj;
		ScaleBlue = a.ixh * b.adfd.ssz();
		OffsetBlue = ((a.ixh * b.BlueOffset) / 255.0) + a.ixk;
		ScaleAlpha = b.adfe.ssz();
		OffsetAlpha = b.adfi / 255.0;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ColorTransform a, ColorTransform b)
	{
		// General composition: running b and then a gives a.S*(b.S*x + b.O) + a.O, which expands
		// to this scale and offset. With a at scale 0.5 and offset 0.1 and b at scale 2 and offset
		// 0.2, the result is scale 1 and offset 0.2.
		ScaleRed = a.ScaleRed * b.ScaleRed;
		OffsetRed = (a.ScaleRed * b.OffsetRed) + a.OffsetRed;
		ScaleGreen = a.ScaleGreen * b.ScaleGreen;
		OffsetGreen = (a.ScaleGreen * b.OffsetGreen) + a.OffsetGreen;
		ScaleBlue = a.ScaleBlue * b.ScaleBlue;
		OffsetBlue = (a.ScaleBlue * b.OffsetBlue) + a.OffsetBlue;
		ScaleAlpha = a.ScaleAlpha * b.ScaleAlpha;
		OffsetAlpha = (a.ScaleAlpha * b.OffsetAlpha) + a.OffsetAlpha;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(ColorTransform a, RgbColor b)
	{
		// b's offsets are scaled by a's factors with no division by 255. RgbColor has no alpha, so
		// a's alpha terms pass through.
		ScaleRed = a.ScaleRed * b.ixf;
		OffsetRed = (a.ScaleRed * b.ixi) + a.OffsetRed;
		ScaleGreen = a.ScaleGreen * b.ixg;
		OffsetGreen = (a.ScaleGreen * b.ixj) + a.OffsetGreen;
		ScaleBlue = a.ScaleBlue * b.ixh;
		OffsetBlue = (a.ScaleBlue * b.ixk) + a.OffsetBlue;
		ScaleAlpha = a.ScaleAlpha;
		OffsetAlpha = a.OffsetAlpha;
	}

	/// <summary>
	/// Initialize a new <see cref="ColorTransform"/> object with the specified values.
	/// </summary>
	/// <param name="a">Value 1.</param>
	/// <param name="b">Value 2.</param>
	public ColorTransform(RgbColor a, ColorTransform b)
	{
		// a's ixf, ixg and ixh scale both b's scale and b's offset, then a's ixi, ixj and ixk are
		// added; alpha is b's unchanged.
		ScaleRed = a.ixf * b.ScaleRed;
		OffsetRed = (a.ixf * b.OffsetRed) + a.ixi;
		ScaleGreen = a.ixg * b.ScaleGreen;
		OffsetGreen = (a.ixg * b.OffsetGreen) + a.ixj;
		ScaleBlue = a.ixh * b.ScaleBlue;
		OffsetBlue = (a.ixh * b.OffsetBlue) + a.ixk;
		ScaleAlpha = b.ScaleAlpha;
		OffsetAlpha = b.OffsetAlpha;
	}

	public override dhk GetCanvas()
	{
		return dhk.dur;
	}

	public override ValueProcessor GetMatrix()
	{
		// Returns this instance rather than a copy, so a caller that changes the returned object
		// changes this transform.
		return this;
	}

	/// <summary>
	/// Replaces the alpha terms instead of composing with them: the earlier ScaleAlpha and
	/// OffsetAlpha are discarded, so after Apply(0.5) every input alpha is simply halved.
	/// </summary>
	public override void Apply(double a)
	{
		ScaleAlpha = a;
		OffsetAlpha = 0;
	}

	/// <summary>
	/// Lays the coefficients out as a 4×5 color matrix. a through p form a row-major 4×4 block
	/// whose diagonal a, f, k, p holds the four scales, and every cross-channel term is 0. q
	/// through t are the red, green, blue and alpha offsets as stored, still fractions of 255.
	/// </summary>
	public override void ReadCoefficients(out double a, out double b, out double c, out double d, out double e, out double f, out double g, out double h, out double i, out double j, out double k, out double l, out double m, out double n, out double o, out double p, out double q, out double r, out double s, out double t)
	{
		a = ScaleRed;
		e = d = c = b = 0;
		f = ScaleGreen;
		j = i = h = g = 0;
		k = ScaleBlue;
		o = n = m = l = 0;
		p = ScaleAlpha;
		q = OffsetRed;
		r = OffsetGreen;
		s = OffsetBlue;
		t = OffsetAlpha;
	}

	public override ColorValue2 Transform(ColorValue2 a)
	{
		// Each channel is its scale times the input plus its offset times 255, then passed through
		// MathHelper.aejq. The inputs wfs, wft, wfu and wfv are paired with alpha, red, green and
		// blue, the same order as the arguments of wfy. With ScaleRed 0.5, OffsetRed 0.2 and red
		// 100, the value before aejq is 50 + 51 = 101.
		return ColorValue2.wfy(MathHelper.aejq(ScaleAlpha * a.wfs + OffsetAlpha * 255), MathHelper.aejq(ScaleRed * a.wft + OffsetRed * 255), MathHelper.aejq(ScaleGreen * a.wfu + OffsetGreen * 255), MathHelper.aejq(ScaleBlue * a.wfv + OffsetBlue * 255));
	}

	public override bool IsClipped()
	{
		// True only when all four offsets pass aejl and all four scales pass aejj; the && chain
		// stops at the first coefficient that fails.
		return MathHelper.aejl(OffsetRed) && MathHelper.aejl(OffsetGreen) && MathHelper.aejl(OffsetBlue) && MathHelper.aejl(OffsetAlpha)
			&& MathHelper.aejj(ScaleRed) && MathHelper.aejj(ScaleGreen) && MathHelper.aejj(ScaleBlue) && MathHelper.aejj(ScaleAlpha);
	}

	public override bool IsTransparent()
	{
		// Checks the alpha reached at full input, ScaleAlpha plus OffsetAlpha, against 1 less a
		// tiny tolerance, so a rounded sum such as 0.9999999999999999 still counts. Scale 0.6 with
		// offset 0.4 gives true, and scale 0.5 with offset 0 gives false.
		return ScaleAlpha + OffsetAlpha >= 0.9999999999999998;
	}

	public override bool __n74d7c89999e77683acaccb21()
	{
		return true;
	}

	public override bool __n60aafe2aa72a0e5a09c5eaf2()
	{
		return true;
	}

	public override double GetOpacity()
	{
		// Clamps the full-input alpha to the range 0 to 1. Scale 0.8 with offset 0.4 gives 1.2,
		// returned as 1, and scale 0.2 with offset -0.5 gives -0.3, returned as 0.
		double temp = ScaleAlpha + OffsetAlpha;
		return temp >= 1 ? 1 : temp <= 0 ? 0 : temp;
	}

	public override Operand Clone()
	{
		// Goes through the copy constructor, so the clone holds its own eight doubles, and later
		// changes to either object leave the other as it was.
		return new ColorTransform(this);
	}
}

internal sealed partial class AtomElement : PlainElement
{
	public AtomElement()
	{
	}

	public AtomElement(Atom nLocalName, ParseContext nParent) : this()
	{
		// Throws ArgumentException when CanAttach rejects the name for this parse context; the
		// message text comes from StringTable.
		if (!CanAttach(nLocalName, nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public AtomElement(ParseContext nParent) : this()
	{
		// A parent context that fails __nd9102399f31803ef01d79549 is rejected with
		// ArgumentException before the element can be used.
		if (!__nd9102399f31803ef01d79549(nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public AtomElement(Element nWrapped, InitMode nMode = InitMode.Inherited) : this()
	{
		// Force calls algc(true) and Freeze calls algc(false). Inherited, the default, calls
		// neither and leaves what the parameterless constructor set; the wrapped element's algm()
		// is then handed on in every mode.
		if (nMode == InitMode.Force)
		{
			algc(true);
		}
		if (nMode == InitMode.Freeze)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(nWrapped.algm());
	}

	public override ElementFlags ResolveKind(string name)
	{
		// The base class is asked first, and only a name it reports as Unknown can be claimed
		// here, so a base mapping always takes precedence.
		ElementFlags ret = base.ResolveKind(name);
		if (ret != ElementFlags.Unknown)
		{
			return ret;
		}
		if (name == StringTable.adwg(1990478804))
		{
			ret = ElementFlags.Object;
		}
		return ret;
	}

	/// <summary>
	/// Write portable content for this element to the specified stream.
	/// </summary>
	public override void WriteTo(ElementWriter nStream)
	{
		// An exception raised while writing goes to the writer's __n5af374e949600c2c55db5594
		// handler instead of leaving this method. The finally block clears algk and makes the
		// closing call, even when the opening call returned false and the method returned early.
		try
		{
			if (!nStream.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(nStream);
			// algk holds the writer only for the length of this call; finally sets it back to
			// null.
			algk(nStream);
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478804));
			ElementGroup6 temp_a = afdu();
			if (temp_a != null)
			{
				// When the nested group's algn() is null and algj() is set,
				// __ne3881a5bc3975940b2d1c5f9 is called on algj() before the group is written.
				if (temp_a.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				temp_a.WriteTo(nStream);
			}
		}
		catch (Exception e)
		{
			nStream.__n5af374e949600c2c55db5594(this, e);
		}
		finally
		{
			algk(null);
			nStream.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public override void ClearState()
	{
		// Runs the base clear first, then drops the cached inner group.
		base.ClearState();
		innerNode = null;
	}

	/// <summary>
	/// Cached inner group; ClearState resets it to null.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ElementGroup6 innerNode;
}

internal sealed partial class CompositeElement5 : WebAlvetor.IG.Elements.Element
{
	public CompositeElement5()
	{
	}

	public CompositeElement5(Atom nLocalName, ParseContext nParent) : this()
	{
		if (!Matches(nLocalName, nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public CompositeElement5(ParseContext nParent) : this()
	{
		if (!__nd9102399f31803ef01d79549(nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public CompositeElement5(Element nWrapped, InitMode nMode = InitMode.Inherited) : this()
	{
		if (nMode == InitMode.Force)
		{
			algc(true);
		}
		if (nMode == InitMode.Freeze)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(nWrapped.algm());
	}

	/// <summary>
	/// Determines if this element may bind to the specified attribute.
	/// </summary>
	public override bool Matches(Atom nLocalName, ParseContext nParent)
	{
		// Adds a condition to the base check: algo() must also be an AtomDictionary, so a
		// non-dictionary value is rejected even when the base accepts the name.
		return base.Matches(nLocalName, nParent)
			&& algo() is AtomDictionary;
	}

	public override ElementFlags ResolveKind(string name)
	{
		ElementFlags ret = base.ResolveKind(name);
		if (ret != ElementFlags.Unknown)
		{
			return ret;
		}
		// When the base reports Unknown, the ten single-letter names listed and one StringTable
		// name resolve to Object. Any other name keeps the base result.
		switch (name)
		{
			case "A":
			case "C":
			case "D":
			case "L":
			case "O":
			case "P":
			case "R":
			case "S":
			case "V":
			case "Z":
				return ElementFlags.Object;
		}
		if (name == StringTable.adwg(1990524616))
		{
			ret = ElementFlags.Object;
		}
		return ret;
	}

	/// <summary>
	/// Write portable content for this element to the specified stream.
	/// </summary>
	public override void WriteTo(ElementWriter nStream)
	{
		try
		{
			if (!nStream.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(nStream);
			algk(nStream);
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string temp_a = GetCaption();
			// The caption is written only when it is present and differs from the StringTable
			// string it is compared with; a null caption writes nothing.
			if (temp_a != null && temp_a != StringTable.adwg(1990482006))
			{
				nStream.__nb37deacc37298ade0c624e89(temp_a);
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
			GetIsVisible();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499804));
			GetIsEnabled();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499519));
			GetIsLocked();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
			GetIsHidden();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
			GetOrder();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
			WebAlvetor.IG.Elements.Element temp_h = afen();
			if (temp_h != null)
			{
				temp_h.WriteTo(nStream);
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478068));
			WebAlvetor.IG.Elements.Element temp_s = afep();
			if (temp_s != null)
			{
				temp_s.WriteTo(nStream);
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
			WebAlvetor.IG.Elements.ArrayElement<ListSettings> temp_w = afer();
			if (temp_w != null)
			{
				ListSettings temp_w_inner;
				int temp_w_count = temp_w.Count;
				try
				{
					// While the items are written, the list receives algj() through algk. finally
					// resets it to null, even when an item throws.
					itemList.algk(algj());
					for (int temp_xx = 0; temp_xx < temp_w_count; temp_xx++)
					{
						// The count is read once before the loop, and null entries are skipped.
						temp_w_inner = temp_w[temp_xx];
						if (temp_w_inner != null)
						{
							temp_w_inner.WriteValues(nStream);
						}
					}
				}
				finally
				{
					itemList.algk(null);
				}
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499619));
			IList<string> temp_Q = afet();
			if (temp_Q != null)
			{
				string temp_Q_inner;
				int temp_Q_count = temp_Q.Count;
				try
				{
					nameList.algk(algj());
					for (int temp_xx = 0; temp_xx < temp_Q_count; temp_xx++)
					{
						temp_Q_inner = temp_Q[temp_xx];
					}
				}
				finally
				{
					nameList.algk(null);
				}
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515611));
			IList<string> temp_z = afev();
			if (temp_z != null)
			{
				string temp_z_inner;
				int temp_z_count = temp_z.Count;
				try
				{
					keyList.algk(algj());
					for (int temp_xx = 0; temp_xx < temp_z_count; temp_xx++)
					{
						temp_z_inner = temp_z[temp_xx];
					}
				}
				finally
				{
					keyList.algk(null);
				}
			}
		}
		catch (Exception e)
		{
			nStream.__n5af374e949600c2c55db5594(this, e);
		}
		finally
		{
			algk(null);
			nStream.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Caption, the four flags and Order are named attributes read and written through alhb/alhc,
	/// alhj/alhk and alhd/alhe. Their keys are StringTable strings, and the setters pass a null
	/// value straight on.
	/// </summary>
	public string GetCaption()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetCaption(string nLocalName)
	{
		alhc(StringTable.adwg(1990524616), nLocalName);
	}

	public System.Nullable<bool> GetIsVisible()
	{
		return alhj(StringTable.adwg(1990494997));
	}

	public void SetIsVisible(System.Nullable<bool> nValue)
	{
		alhk(StringTable.adwg(1990494997), nValue);
	}

	public System.Nullable<bool> GetIsEnabled()
	{
		return alhj(StringTable.adwg(1990499804));
	}

	public void SetIsEnabled(System.Nullable<bool> nValue)
	{
		alhk(StringTable.adwg(1990499804), nValue);
	}

	public System.Nullable<bool> GetIsLocked()
	{
		return alhj(StringTable.adwg(1990499519));
	}

	public void SetIsLocked(System.Nullable<bool> nValue)
	{
		alhk(StringTable.adwg(1990499519), nValue);
	}

	public System.Nullable<bool> GetIsHidden()
	{
		return alhj(StringTable.adwg(1990524646));
	}

	public void SetIsHidden(System.Nullable<bool> nValue)
	{
		alhk(StringTable.adwg(1990524646), nValue);
	}

	public System.Nullable<int> GetOrder()
	{
		return alhd(StringTable.adwg(1990515619));
	}

	public void SetOrder(System.Nullable<int> nValue)
	{
		alhe(StringTable.adwg(1990515619), nValue);
	}

	public override void Reset()
	{
		// Runs the base reset, then clears the five cached child and list fields so a reused
		// element starts without them.
		base.Reset();
		firstChild = null;
		secondChild = null;
		itemList = null;
		nameList = null;
		keyList = null;
	}

	/// <summary>
	/// Cached child element; Reset clears it together with the other child and list fields.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element firstChild;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element secondChild;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<ListSettings> itemList;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> nameList;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> keyList;
}

internal sealed partial class LayoutElement4 : BaseElement
{
	public LayoutElement4()
	{
	}

	public LayoutElement4(Atom nLocalName, ParseContext nParent) : this()
	{
		// Uses the two-argument overload of the context check, which takes the name as well as the
		// parent.
		if (!__nd9102399f31803ef01d79549(nLocalName, nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public LayoutElement4(ParseContext nParent) : this()
	{
		if (!__nd9102399f31803ef01d79549(nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public LayoutElement4(Element nWrapped, InitMode nMode = InitMode.Inherited) : this()
	{
		if (nMode == InitMode.Force)
		{
			algc(true);
		}
		if (nMode == InitMode.Freeze)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(nWrapped.algm());
	}

	internal override void CollectNames(List<string> nAttributes)
	{
		base.CollectNames(nAttributes);
		// Appends three names after the base class's names, so they follow the base entries in the
		// list.
		nAttributes.AddRange(new string[] {StringTable.adwg(1990483648), StringTable.adwg(1990504587), StringTable.adwg(1990504607)});
	}

	public override ElementFlags ResolveKind(string name)
	{
		ElementFlags ret = base.ResolveKind(name);
		if (ret != ElementFlags.Unknown)
		{
			return ret;
		}
		// Eight StringTable names map to Object, but only when the base reports Unknown.
		if (name == StringTable.adwg(1990524616)
			|| name == StringTable.adwg(1990483648)
			|| name == StringTable.adwg(1990473387)
			|| name == StringTable.adwg(1990504587)
			|| name == StringTable.adwg(1990504607)
			|| name == StringTable.adwg(1990473437)
			|| name == StringTable.adwg(1990473442)
			|| name == StringTable.adwg(1990473414))
		{
			ret = ElementFlags.Object;
		}
		return ret;
	}

	/// <summary>
	/// Write portable content for this element to the specified stream.
	/// </summary>
	public override void WriteTo(ElementWriter nStream)
	{
		try
		{
			if (!nStream.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(nStream);
			algk(nStream);
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string temp_a = vak();
			if (temp_a != null && temp_a != StringTable.adwg(1990481073))
			{
				nStream.__nb37deacc37298ade0c624e89(temp_a);
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483648));
			System.Nullable<int> temp_w = vam();
			// A missing value leads to the __n939bf9a9f8b22deef6899a7c call. A present value is
			// written as its decimal string unless it equals 16, so 20 is written as "20" and 16
			// writes no text.
			if (temp_w == null)
			{
				nStream.__n939bf9a9f8b22deef6899a7c();
			}
			if (temp_w != null && temp_w.GetValueOrDefault() != (16))
			{
				nStream.__nb37deacc37298ade0c624e89(System.Convert.ToString(temp_w.GetValueOrDefault()));
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473387));
			GetTitle();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504587));
			// Min and max width each make the same __n939bf9a9f8b22deef6899a7c call when unset.
			if (GetMinWidth() == null)
			{
				nStream.__n939bf9a9f8b22deef6899a7c();
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504607));
			if (GetMaxWidth() == null)
			{
				nStream.__n939bf9a9f8b22deef6899a7c();
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473437));
			GetColumns();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473442));
			GetRows();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473414));
			WebAlvetor.IG.Elements.Element temp_c = affi();
			// When the content element's algo() is a NameAtom, its Text is written unless it is
			// null or equal to a StringTable string. The element itself is then written whenever
			// it is non-null, whatever its algo() holds.
			if (temp_c != null && temp_c.algo() is NameAtom)
			{
				string temp_c_inner = ((NameAtom)temp_c.algo()).Text;
				if (temp_c_inner != null && temp_c_inner != StringTable.adwg(1990496915))
				{
					nStream.__nb37deacc37298ade0c624e89(temp_c_inner);
				}
			}
			if (temp_c != null)
			{
				temp_c.WriteTo(nStream);
			}
		}
		catch (Exception e)
		{
			nStream.__n5af374e949600c2c55db5594(this, e);
		}
		finally
		{
			algk(null);
			nStream.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetTitle()
	{
		return alhh(StringTable.adwg(1990473387));
	}

	public void SetTitle(string nLocalName)
	{
		alhi(StringTable.adwg(1990473387), nLocalName);
	}

	public System.Nullable<int> GetMinWidth()
	{
		return alhd(StringTable.adwg(1990504587));
	}

	public void SetMinWidth(System.Nullable<int> nValue)
	{
		alhe(StringTable.adwg(1990504587), nValue);
	}

	public System.Nullable<int> GetMaxWidth()
	{
		return alhd(StringTable.adwg(1990504607));
	}

	public void SetMaxWidth(System.Nullable<int> nValue)
	{
		alhe(StringTable.adwg(1990504607), nValue);
	}

	public System.Nullable<int> GetColumns()
	{
		return alhd(StringTable.adwg(1990473437));
	}

	public void SetColumns(System.Nullable<int> nValue)
	{
		alhe(StringTable.adwg(1990473437), nValue);
	}

	public System.Nullable<int> GetRows()
	{
		return alhd(StringTable.adwg(1990473442));
	}

	public void SetRows(System.Nullable<int> nValue)
	{
		alhe(StringTable.adwg(1990473442), nValue);
	}

	public override void Reset()
	{
		base.Reset();
		contentElement = null;
	}

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element contentElement;

	private static class SharedState
	{
		/// <summary>
		/// A static field, so one value is shared by every LayoutElement4 instance, and Reset does
		/// not touch it.
		/// </summary>
		public static WebAlvetor.IG.Elements.Element.ElementDefault DocumentCache;
	}
}

internal sealed partial class FlagsElement : WebAlvetor.IG.Elements.Element
{
	public FlagsElement()
	{
		// The parameterless constructor calls algc(true), and every other constructor chains to
		// it. InitMode.Freeze therefore overrides it with algc(false), while Force repeats the
		// same call.
		algc(true);
	}

	public FlagsElement(Atom nLocalName, ParseContext nParent) : this()
	{
		if (!Matches(nLocalName, nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public FlagsElement(ParseContext nParent) : this()
	{
		if (!__nd9102399f31803ef01d79549(nParent))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public FlagsElement(Element nWrapped, InitMode nMode = InitMode.Inherited) : this()
	{
		if (nMode == InitMode.Force)
		{
			algc(true);
		}
		if (nMode == InitMode.Freeze)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(nWrapped.algm());
	}

	/// <summary>
	/// Determines if this element may bind to the specified attribute.
	/// </summary>
	public override bool Matches(Atom nLocalName, ParseContext nParent)
	{
		// Besides the base check, algo() must be an AtomDictionary for the name to bind.
		return base.Matches(nLocalName, nParent)
			&& algo() is AtomDictionary;
	}

	internal override void CollectNames(List<string> nAttributes)
	{
		base.CollectNames(nAttributes);
		// Adds one StringTable name after the base class's names.
		nAttributes.AddRange(new string[] {StringTable.adwg(1990485276)});
	}

	public override ElementFlags ResolveKind(string name)
	{
		ElementFlags ret = base.ResolveKind(name);
		if (ret != ElementFlags.Unknown)
		{
			return ret;
		}
		// When the base reports Unknown, these four names resolve to Reference rather than Object.
		if (name == StringTable.adwg(1990524616)
			|| name == StringTable.adwg(1990485276)
			|| name == StringTable.adwg(1990485288)
			|| name == StringTable.adwg(1990485306))
		{
			ret = ElementFlags.Reference;
		}
		return ret;
	}

	/// <summary>
	/// Write portable content for this element to the specified stream.
	/// </summary>
	public override void WriteTo(ElementWriter nStream)
	{
		try
		{
			if (!nStream.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(nStream);
			algk(nStream);
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string temp_a = GetText();
			if (temp_a != null && temp_a != StringTable.adwg(1990496491))
			{
				nStream.__nb37deacc37298ade0c624e89(temp_a);
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485276));
			GroupElement3 temp_B = affp();
			// A missing group leads to the __n939bf9a9f8b22deef6899a7c call. A present group is
			// written after the same algn()/algj() check that AtomElement makes on its inner
			// group.
			if (temp_B == null)
			{
				nStream.__n939bf9a9f8b22deef6899a7c();
			}
			if (temp_B != null)
			{
				if (temp_B.algn() == null && algj() != null)
				{
					algj().__ne3881a5bc3975940b2d1c5f9();
				}
				temp_B.WriteTo(nStream);
			}
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485288));
			GetIndex();
			nStream.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485306));
			IList<string> temp_Z = afft();
			if (temp_Z != null)
			{
				string temp_Z_inner;
				int temp_Z_count = temp_Z.Count;
				try
				{
					// valueList receives algj() through algk for the length of the loop and is
					// reset to null in finally.
					valueList.algk(algj());
					for (int temp_xx = 0; temp_xx < temp_Z_count; temp_xx++)
					{
						temp_Z_inner = temp_Z[temp_xx];
					}
				}
				finally
				{
					valueList.algk(null);
				}
			}
		}
		catch (Exception e)
		{
			nStream.__n5af374e949600c2c55db5594(this, e);
		}
		finally
		{
			algk(null);
			nStream.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetText()
	{
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetText(string nLocalName)
	{
		alhc(StringTable.adwg(1990524616), nLocalName);
	}

	public System.Nullable<int> GetIndex()
	{
		return alhd(StringTable.adwg(1990485288));
	}

	public void SetIndex(System.Nullable<int> nValue)
	{
		alhe(StringTable.adwg(1990485288), nValue);
	}

	public override void Reset()
	{
		// Runs the base reset, then clears the cached group and value list.
		base.Reset();
		groupElement = null;
		valueList = null;
	}

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected GroupElement3 groupElement;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> valueList;
}
