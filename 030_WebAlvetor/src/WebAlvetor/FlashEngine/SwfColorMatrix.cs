/*
 * A 5x4 colour matrix. Rows 0 to 3 are the input R, G, B and A, row 4 is a constant offset, and
 * columns 0 to 3 are the output R, G, B and A. Transform applies the matrix to one Color. The
 * property checks inspect the coefficients to find identity, opacity and channel independence.
 * ToColorMatrix builds a GDI+ ColorMatrix and divides the offset row by 255, because here offsets
 * are in byte units while GDI+ works in 0 to 1.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
namespace WebAlvetor.FlashEngine
{
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfColorMatrix : ISwfColorTransform
	{
		public float Matrix00;
		public float Matrix01;
		public float Matrix02;
		public float Matrix03;
		public float Matrix10;
		public float Matrix11;
		public float Matrix12;
		public float Matrix13;
		public float Matrix20;
		public float Matrix21;
		public float Matrix22;
		public float Matrix23;
		public float Matrix30;
		public float Matrix31;
		public float Matrix32;
		public float Matrix33;
		public float Matrix40;
		public float Matrix41;
		public float Matrix42;
		public float Matrix43;
		public SwfColorTransformType TransformType
		{
			get
			{
				return SwfColorTransformType.Matrix;
			}
		}
		public AlphaColorTransformD ToAlphaColorTransformD()
		{
			return new ColorMatrixD(ref this);
		}
		public ColorMatrix ToColorMatrix()
		{
			return new ColorMatrix
			{
				Matrix00 = this.Matrix00,
				Matrix01 = this.Matrix01,
				Matrix02 = this.Matrix02,
				Matrix03 = this.Matrix03,
				Matrix10 = this.Matrix10,
				Matrix11 = this.Matrix11,
				Matrix12 = this.Matrix12,
				Matrix13 = this.Matrix13,
				Matrix20 = this.Matrix20,
				Matrix21 = this.Matrix21,
				Matrix22 = this.Matrix22,
				Matrix23 = this.Matrix23,
				Matrix30 = this.Matrix30,
				Matrix31 = this.Matrix31,
				Matrix32 = this.Matrix32,
				Matrix33 = this.Matrix33,
				Matrix40 = this.Matrix40 / 255f,
				Matrix41 = this.Matrix41 / 255f,
				Matrix42 = this.Matrix42 / 255f,
				Matrix43 = this.Matrix43 / 255f
			};
		}
		public Color Transform(Color v)
		{
			// Each output channel sums every input channel times its coefficient, adds the row 4
			// offset, and clamps the total to 0..255. FromArgb takes alpha first, so column 3 is
			// computed first. Example: with identity coefficients and Matrix40 = 10, a red value
			// of 250 becomes 260 and clamps to 255.
			return Color.FromArgb((int)StaticMath.ClampToByte(this.Matrix03 * (float)v.R + this.Matrix13 * (float)v.G + this.Matrix23 * (float)v.B + this.Matrix33 * (float)v.A + this.Matrix43), (int)StaticMath.ClampToByte(this.Matrix00 * (float)v.R + this.Matrix10 * (float)v.G + this.Matrix20 * (float)v.B + this.Matrix30 * (float)v.A + this.Matrix40), (int)StaticMath.ClampToByte(this.Matrix01 * (float)v.R + this.Matrix11 * (float)v.G + this.Matrix21 * (float)v.B + this.Matrix31 * (float)v.A + this.Matrix41), (int)StaticMath.ClampToByte(this.Matrix02 * (float)v.R + this.Matrix12 * (float)v.G + this.Matrix22 * (float)v.B + this.Matrix32 * (float)v.A + this.Matrix42));
		}
		public bool IsIdentity
		{
			get
			{
				// Offsets are checked with DoubleIsZero and diagonal terms with DoubleIsOne, while
				// off-diagonal terms use DoubleIsZeroRelativeToOne.
				return StaticMath.DoubleIsZero(this.Matrix40) && StaticMath.DoubleIsZero(this.Matrix41) && StaticMath.DoubleIsZero(this.Matrix42) && StaticMath.DoubleIsZero(this.Matrix43) && StaticMath.DoubleIsOne(this.Matrix00) && StaticMath.DoubleIsOne(this.Matrix11) && StaticMath.DoubleIsOne(this.Matrix22) && StaticMath.DoubleIsOne(this.Matrix33) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix01) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix02) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix03) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix10) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix12) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix13) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix20) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix21) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix23) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix30) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix31) && StaticMath.DoubleIsZeroRelativeToOne(this.Matrix32);
			}
		}
		public bool IsOpaque
		{
			get
			{
				// Starts from the alpha an opaque input gets when its colour adds nothing: M33
				// plus M43 scaled to 0..1. Each negative colour-to-alpha coefficient is then added
				// as if its channel were at full intensity, the worst case; positive ones can only
				// raise alpha, so they are ignored. The threshold is just below 1. Example: M33 =
				// 1, M43 = 0 and M03 = -0.1 gives 0.9, which is not opaque.
				double num = this.Matrix33 + (double)this.Matrix43 / 255.0;
				if (num < 0.9999999999999998)
				{
					return false;
				}
				if (this.Matrix03 < 0f)
				{
					num += (double)this.Matrix03;
				}
				if (this.Matrix13 < 0f)
				{
					num += (double)this.Matrix13;
				}
				if (this.Matrix23 < 0f)
				{
					num += (double)this.Matrix23;
				}
				return num >= 0.9999999999999998;
			}
		}
		public bool ColorIsIndependent
		{
			get
			{
				// True when no output colour channel reads the input alpha.
				return StaticMath.DoubleIsZero(this.Matrix30) && StaticMath.DoubleIsZero(this.Matrix31) && StaticMath.DoubleIsZero(this.Matrix32);
			}
		}
		public bool AlphaIsIndependent
		{
			get
			{
				// True when the output alpha reads none of the R, G or B inputs.
				return StaticMath.DoubleIsZero(this.Matrix03) && StaticMath.DoubleIsZero(this.Matrix13) && StaticMath.DoubleIsZero(this.Matrix23);
			}
		}
		public double Alpha
		{
			get
			{
				// Same starting point as IsOpaque, but each negative colour coefficient counts
				// only one third, and the result is clamped to 0..1. Example: M33 = 1 and M03 =
				// -0.6 give 0.8.
				double num = this.Matrix33 + (double)this.Matrix43 / 255.0;
				if (this.Matrix03 < 0f)
				{
					num += this.Matrix03 / 3f;
				}
				if (this.Matrix13 < 0f)
				{
					num += this.Matrix13 / 3f;
				}
				if (this.Matrix23 < 0f)
				{
					num += this.Matrix23 / 3f;
				}
				if (num >= 1.0)
				{
					return 1.0;
				}
				if (num <= 0.0)
				{
					return 0.0;
				}
				return num;
			}
		}
	}
}
