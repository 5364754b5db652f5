/*
 * Extends the per-channel color transform with an alpha scale (Matrix33) and an alpha offset
 * (Matrix43). It uses the same ColorMatrix layout and 0..1 offset units as RgbTransformD. Its
 * constructors compose pairs drawn from SWF RGB records, SWF RGBA records, RgbTransformD and
 * RgbaTransformD, always with the second argument applied first. When one side has no alpha term,
 * the result takes the alpha scale and offset from the other side, which is the same as composing
 * with an alpha identity. IsOpaque and Alpha both read the sum Matrix33 + Matrix43.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class RgbaTransformD : AlphaColorTransformD {
		/// <summary>
		/// Matrix33 scales alpha and Matrix43 offsets it in 0..1 units. The other six fields mean
		/// the same as in RgbTransformD.
		/// </summary>
		public double Matrix00;
		public double Matrix11;
		public double Matrix22;
		public double Matrix33;
		public double Matrix40;
		public double Matrix41;
		public double Matrix42;
		public double Matrix43;

		/// <summary>
		/// Identity: all four scales are 1 and all offsets are 0.
		/// </summary>
		public RgbaTransformD() {
			this.Matrix00 = 1d;
			this.Matrix11 = 1d;
			this.Matrix22 = 1d;
			this.Matrix33 = 1d;
		}
		public RgbaTransformD(RgbaTransformD v) {
			this.Matrix00 = v.Matrix00;
			this.Matrix11 = v.Matrix11;
			this.Matrix22 = v.Matrix22;
			this.Matrix33 = v.Matrix33;
			this.Matrix40 = v.Matrix40;
			this.Matrix41 = v.Matrix41;
			this.Matrix42 = v.Matrix42;
			this.Matrix43 = v.Matrix43;
		}

		/// <summary>
		/// Widens an RGB-only transform. An alpha scale of 1 and an offset of 0 keep alpha
		/// unchanged.
		/// </summary>
		public RgbaTransformD(RgbTransformD v) {
			this.Matrix00 = v.Matrix00;
			this.Matrix11 = v.Matrix11;
			this.Matrix22 = v.Matrix22;
			this.Matrix33 = 1d;
			this.Matrix40 = v.Matrix40;
			this.Matrix41 = v.Matrix41;
			this.Matrix42 = v.Matrix42;
		}

		/// <summary>
		/// Performs the same conversion as RgbTransformD does from an SWF RGB record, plus an
		/// identity alpha term.
		/// </summary>
		public RgbaTransformD(ref SwfRgbTransform v) {
			this.Matrix00 = v.ScaleRed.Float;
			this.Matrix11 = v.ScaleGreen.Float;
			this.Matrix22 = v.ScaleBlue.Float;
			this.Matrix33 = 1d;
			this.Matrix40 = (v.TranslateRed / 255.0d);
			this.Matrix41 = (v.TranslateGreen / 255.0d);
			this.Matrix42 = (v.TranslateBlue / 255.0d);
		}

		public RgbaTransformD(SwfRgbaTransform v) : this(ref v) {
		}

		public RgbaTransformD(ref SwfRgbaTransform v) {
			this.Matrix00 = v.ScaleRed.Float;
			this.Matrix11 = v.ScaleGreen.Float;
			this.Matrix22 = v.ScaleBlue.Float;
			this.Matrix33 = v.ScaleAlpha.Float;
			this.Matrix40 = (v.TranslateRed / 255.0d);
			this.Matrix41 = (v.TranslateGreen / 255.0d);
			this.Matrix42 = (v.TranslateBlue / 255.0d);
			this.Matrix43 = (v.TranslateAlpha / 255.0d);
		}

		public RgbaTransformD(SwfRgbaTransform v0, SwfRgbaTransform v1) : this(ref v0, ref v1) {
		}

		/// <summary>
		/// Composes v0 after v1 for all four channels, giving scale s0*s1 and offset (s0*t1 +
		/// t0)/255. For alpha, v0 with scale 0.5 and offset 0 after v1 with scale 1 and offset 100
		/// gives scale 0.5 and offset 50/255.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, ref SwfRgbaTransform v1) {
			double scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.ScaleRed.Float);
			this.Matrix40 = ((scaleRed0 * v1.TranslateRed) + v0.TranslateRed) / 255.0d;
			double scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.ScaleGreen.Float);
			this.Matrix41 = ((scaleGreen0 * v1.TranslateGreen) + v0.TranslateGreen) / 255.0d;
			double scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.ScaleBlue.Float);
			this.Matrix42 = ((scaleBlue0 * v1.TranslateBlue) + v0.TranslateBlue) / 255.0d;
			double scaleAlpha0 = v0.ScaleAlpha.Float;
			this.Matrix33 = (scaleAlpha0 * v1.ScaleAlpha.Float);
			this.Matrix43 = ((scaleAlpha0 * v1.TranslateAlpha) + v0.TranslateAlpha) / 255.0d;
		}

		public RgbaTransformD(SwfRgbaTransform v0, SwfRgbTransform v1) : this(ref v0, ref v1) {
		}

		/// <summary>
		/// v1 carries no alpha, so the alpha terms come from v0 alone, as if v1's alpha were the
		/// identity.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, ref SwfRgbTransform v1) {
			double scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.ScaleRed.Float);
			this.Matrix40 = ((scaleRed0 * v1.TranslateRed) + v0.TranslateRed) / 255.0d;
			double scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.ScaleGreen.Float);
			this.Matrix41 = ((scaleGreen0 * v1.TranslateGreen) + v0.TranslateGreen) / 255.0d;
			double scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.ScaleBlue.Float);
			this.Matrix42 = ((scaleBlue0 * v1.TranslateBlue) + v0.TranslateBlue) / 255.0d;
			this.Matrix33 = v0.ScaleAlpha.Float;
			this.Matrix43 = (v0.TranslateAlpha / 255.0d);
		}

		public RgbaTransformD(SwfRgbTransform v0, SwfRgbaTransform v1) : this(ref v0, ref v1) {
		}

		/// <summary>
		/// v0 carries no alpha, so the alpha terms come from v1 alone. Because v0's alpha scale
		/// counts as 1, v1's alpha offset is not rescaled.
		/// </summary>
		public RgbaTransformD(ref SwfRgbTransform v0, ref SwfRgbaTransform v1) {
			double scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.ScaleRed.Float);
			this.Matrix40 = ((scaleRed0 * v1.TranslateRed) + v0.TranslateRed) / 255.0d;
			double scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.ScaleGreen.Float);
			this.Matrix41 = ((scaleGreen0 * v1.TranslateGreen) + v0.TranslateGreen) / 255.0d;
			double scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.ScaleBlue.Float);
			this.Matrix42 = ((scaleBlue0 * v1.TranslateBlue) + v0.TranslateBlue) / 255.0d;
			this.Matrix33 = v1.ScaleAlpha.Float;
			this.Matrix43 = (v1.TranslateAlpha / 255.0d);
		}

		public RgbaTransformD(RgbaTransformD v0, SwfRgbaTransform v1) : this(v0, ref v1) {
		}

		/// <summary>
		/// v0 is already normalized, so only v1's raw offsets are divided by 255 before v0's scales
		/// multiply them.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, ref SwfRgbaTransform v1) {
			this.Matrix00 = (v0.Matrix00 * v1.ScaleRed.Float);
			this.Matrix40 = (((v0.Matrix00 * v1.TranslateRed) / 255.0d) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.ScaleGreen.Float);
			this.Matrix41 = (((v0.Matrix11 * v1.TranslateGreen) / 255.0d) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.ScaleBlue.Float);
			this.Matrix42 = (((v0.Matrix22 * v1.TranslateBlue) / 255.0d) + v0.Matrix42);
			this.Matrix33 = (v0.Matrix33 * v1.ScaleAlpha.Float);
			this.Matrix43 = (((v0.Matrix33 * v1.TranslateAlpha) / 255.0d) + v0.Matrix43);
		}

		public RgbaTransformD(SwfRgbaTransform v0, RgbaTransformD v1) : this(ref v0, v1) {
		}

		/// <summary>
		/// v1 is already normalized, so v0 scales its offsets; v0's raw offsets are then divided by
		/// 255 and added.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, RgbaTransformD v1) {
			float scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.Matrix00);
			this.Matrix40 = ((scaleRed0 * v1.Matrix40) + (v0.TranslateRed / 255.0d));
			float scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.Matrix11);
			this.Matrix41 = ((scaleGreen0 * v1.Matrix41) + (v0.TranslateGreen / 255.0d));
			float scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.Matrix22);
			this.Matrix42 = ((scaleBlue0 * v1.Matrix42) + (v0.TranslateBlue / 255.0d));
			float scaleAlpha0 = v0.ScaleAlpha.Float;
			this.Matrix33 = (scaleAlpha0 * v1.Matrix33);
			this.Matrix43 = ((scaleAlpha0 * v1.Matrix43) + (v0.TranslateAlpha / 255.0d));
		}

		public RgbaTransformD(RgbaTransformD v0, SwfRgbTransform v1) : this(v0, ref v1) {
		}

		/// <summary>
		/// v1 has no alpha term, so v0's alpha scale and offset are kept unchanged.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, ref SwfRgbTransform v1) {
			this.Matrix00 = (v0.Matrix00 * v1.ScaleRed.Float);
			this.Matrix40 = (((v0.Matrix00 * v1.TranslateRed) / 255.0d) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.ScaleGreen.Float);
			this.Matrix41 = (((v0.Matrix11 * v1.TranslateGreen) / 255.0d) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.ScaleBlue.Float);
			this.Matrix42 = (((v0.Matrix22 * v1.TranslateBlue) / 255.0d) + v0.Matrix42);
			this.Matrix33 = v0.Matrix33;
			this.Matrix43 = v0.Matrix43;
		}

		public RgbaTransformD(SwfRgbTransform v0, RgbaTransformD v1) : this(ref v0, v1) {
		}

		/// <summary>
		/// v0 has no alpha term, so v1's alpha scale and offset pass through without being scaled.
		/// </summary>
		public RgbaTransformD(ref SwfRgbTransform v0, RgbaTransformD v1) {
			float scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.Matrix00);
			this.Matrix40 = ((scaleRed0 * v1.Matrix40) + (v0.TranslateRed / 255.0d));
			float scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.Matrix11);
			this.Matrix41 = ((scaleGreen0 * v1.Matrix41) + (v0.TranslateGreen / 255.0d));
			float scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.Matrix22);
			this.Matrix42 = ((scaleBlue0 * v1.Matrix42) + (v0.TranslateBlue / 255.0d));
			this.Matrix33 = v1.Matrix33;
			this.Matrix43 = v1.Matrix43;
		}

		public RgbaTransformD(SwfRgbaTransform v0, RgbTransformD v1) : this(ref v0, v1) {
		}

		/// <summary>
		/// v1 has no alpha term, so the alpha terms are v0's record values, with the offset
		/// normalized by 255.
		/// </summary>
		public RgbaTransformD(ref SwfRgbaTransform v0, RgbTransformD v1) {
			float scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.Matrix00);
			this.Matrix40 = ((scaleRed0 * v1.Matrix40) + (v0.TranslateRed / 255.0d));
			float scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.Matrix11);
			this.Matrix41 = ((scaleGreen0 * v1.Matrix41) + (v0.TranslateGreen / 255.0d));
			float scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.Matrix22);
			this.Matrix42 = ((scaleBlue0 * v1.Matrix42) + (v0.TranslateBlue / 255.0d));
			this.Matrix33 = v0.ScaleAlpha.Float;
			this.Matrix43 = (v0.TranslateAlpha / 255.0d);
		}

		public RgbaTransformD(RgbTransformD v0, SwfRgbaTransform v1) : this(v0, ref v1) {
		}

		/// <summary>
		/// v0 has no alpha term, so the alpha terms are v1's record values, with the offset
		/// normalized by 255.
		/// </summary>
		public RgbaTransformD(RgbTransformD v0, ref SwfRgbaTransform v1) {
			this.Matrix00 = (v0.Matrix00 * v1.ScaleRed.Float);
			this.Matrix40 = (((v0.Matrix00 * v1.TranslateRed) / 255.0d) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.ScaleGreen.Float);
			this.Matrix41 = (((v0.Matrix11 * v1.TranslateGreen) / 255.0d) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.ScaleBlue.Float);
			this.Matrix42 = (((v0.Matrix22 * v1.TranslateBlue) / 255.0d) + v0.Matrix42);
			this.Matrix33 = v1.ScaleAlpha.Float;
			this.Matrix43 = (v1.TranslateAlpha / 255.0d);
		}

		/// <summary>
		/// Both operands are normalized, so the offset is s0*t1 + t0 with no division.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, RgbaTransformD v1) {
			this.Matrix00 = (v0.Matrix00 * v1.Matrix00);
			this.Matrix40 = ((v0.Matrix00 * v1.Matrix40) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.Matrix11);
			this.Matrix41 = ((v0.Matrix11 * v1.Matrix41) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.Matrix22);
			this.Matrix42 = ((v0.Matrix22 * v1.Matrix42) + v0.Matrix42);
			this.Matrix33 = (v0.Matrix33 * v1.Matrix33);
			this.Matrix43 = ((v0.Matrix33 * v1.Matrix43) + v0.Matrix43);
		}

		/// <summary>
		/// v1 has no alpha term, so v0's alpha pair is copied.
		/// </summary>
		public RgbaTransformD(RgbaTransformD v0, RgbTransformD v1) {
			this.Matrix00 = (v0.Matrix00 * v1.Matrix00);
			this.Matrix40 = ((v0.Matrix00 * v1.Matrix40) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.Matrix11);
			this.Matrix41 = ((v0.Matrix11 * v1.Matrix41) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.Matrix22);
			this.Matrix42 = ((v0.Matrix22 * v1.Matrix42) + v0.Matrix42);
			this.Matrix33 = v0.Matrix33;
			this.Matrix43 = v0.Matrix43;
		}

		/// <summary>
		/// v0 has no alpha term, so v1's alpha pair is copied.
		/// </summary>
		public RgbaTransformD(RgbTransformD v0, RgbaTransformD v1) {
			this.Matrix00 = (v0.Matrix00 * v1.Matrix00);
			this.Matrix40 = ((v0.Matrix00 * v1.Matrix40) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.Matrix11);
			this.Matrix41 = ((v0.Matrix11 * v1.Matrix41) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.Matrix22);
			this.Matrix42 = ((v0.Matrix22 * v1.Matrix42) + v0.Matrix42);
			this.Matrix33 = v1.Matrix33;
			this.Matrix43 = v1.Matrix43;
		}

		public override SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.RgbaD;
			}
		}
		/// <summary>
		/// Returns this instance, not a copy, so a later SetAlpha on the result also changes this
		/// transform.
		/// </summary>
		public override AlphaColorTransformD ToAlphaColorTransformD() {
			return this;
		}
		/// <summary>
		/// Replaces the alpha term with a fixed multiplier and no offset. For example, v of 0.5
		/// turns input alpha 200 into 100, whatever the offset was before.
		/// </summary>
		public override void SetAlpha(double v) {
			this.Matrix33 = v;
			this.Matrix43 = 0.0d;
		}
		/// <summary>
		/// Writes the eight entries into an identity ColorMatrix, so Matrix44 stays 1. The values
		/// are narrowed to float.
		/// </summary>
		public override System.Drawing.Imaging.ColorMatrix ToColorMatrix() {
			var result = new System.Drawing.Imaging.ColorMatrix();
			result.Matrix00 = (float)(this.Matrix00);
			result.Matrix11 = (float)(this.Matrix11);
			result.Matrix22 = (float)(this.Matrix22);
			result.Matrix33 = (float)(this.Matrix33);
			result.Matrix40 = (float)(this.Matrix40);
			result.Matrix41 = (float)(this.Matrix41);
			result.Matrix42 = (float)(this.Matrix42);
			result.Matrix43 = (float)(this.Matrix43);
			return result;
		}
		public override System.Drawing.Color Transform(System.Drawing.Color v) {
			// Alpha is transformed like the colors. For example, scale 0.5, offset 0.2 and alpha
			// 200 give 100 + 51 = 151 before StaticMath.ClampToByte.
			return System.Drawing.Color.FromArgb(StaticMath.ClampToByte((this.Matrix33 * v.A) + (this.Matrix43 * 255.0d)), StaticMath.ClampToByte((this.Matrix00 * v.R) + (this.Matrix40 * 255.0d)), StaticMath.ClampToByte((this.Matrix11 * v.G) + (this.Matrix41 * 255.0d)), StaticMath.ClampToByte((this.Matrix22 * v.B) + (this.Matrix42 * 255.0d)));
		}
		public override bool IsIdentity {
			get {
				return StaticMath.DoubleIsZero(this.Matrix40) && StaticMath.DoubleIsZero(this.Matrix41) && StaticMath.DoubleIsZero(this.Matrix42) && StaticMath.DoubleIsZero(this.Matrix43) && StaticMath.DoubleIsOne(this.Matrix00) && StaticMath.DoubleIsOne(this.Matrix11) && StaticMath.DoubleIsOne(this.Matrix22) && StaticMath.DoubleIsOne(this.Matrix33);
			}
		}
		public override bool IsOpaque {
			get {
				// Matrix33 + Matrix43 is the alpha, in 0..1 units, that a fully opaque input of
				// 255 maps to. The threshold sits just below 1, so a sum that falls short of 1
				// only in the last bits of a double still counts as opaque.
				return (this.Matrix33 + this.Matrix43) >= 0.9999999999999998;
			}
		}
		public override bool ColorIsIndependent {
			get {
				return true;
			}
		}
		public override bool AlphaIsIndependent {
			get {
				return true;
			}
		}
		public override double Alpha {
			get {
				// Uses the same sum as IsOpaque, clamped to 0..1. Scale 0.5 with offset 0.2 gives
				// 0.7, scale 1.2 gives 1, and a negative sum gives 0.
				double v = this.Matrix33 + this.Matrix43;
				if (v >= 1d) {
					return 1d;
				}
				if (v <= 0d) {
					return 0d;
				}
				return v;
			}
		}
		/// <summary>
		/// Copies all eight fields into a new instance, unlike ToAlphaColorTransformD, which hands
		/// back this same object.
		/// </summary>
		public override ColorTransformD Clone() {
			return new RgbaTransformD(this);
		}
	}
}
