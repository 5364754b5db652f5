/*
 * Represents a per-channel color transform with a scale and an offset for red, green and blue, and
 * leaves alpha untouched. The constructors build it from SWF transform records, or compose two
 * transforms where the second argument is applied first and the first argument after it. Offsets
 * are stored divided by 255, so the fields line up with a System.Drawing ColorMatrix, which
 * ToColorMatrix fills directly. Transform applies the same formula to a single Color.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class RgbTransformD : ColorTransformD {
		/// <summary>
		/// The diagonal entries scale red, green and blue. The row-4 entries (Matrix40..42) are
		/// offsets in 0..1 units, so an SWF offset of 51 is stored as 0.2.
		/// </summary>
		public double Matrix00;
		public double Matrix11;
		public double Matrix22;
		public double Matrix40;
		public double Matrix41;
		public double Matrix42;

		/// <summary>
		/// Identity: all scales are 1 and the offsets keep their default of 0.
		/// </summary>
		public RgbTransformD() {
			this.Matrix00 = 1d;
			this.Matrix11 = 1d;
			this.Matrix22 = 1d;
		}
		public RgbTransformD(RgbTransformD v) {
			this.Matrix00 = v.Matrix00;
			this.Matrix11 = v.Matrix11;
			this.Matrix22 = v.Matrix22;
			this.Matrix40 = v.Matrix40;
			this.Matrix41 = v.Matrix41;
			this.Matrix42 = v.Matrix42;
		}

		public RgbTransformD(SwfRgbTransform v) : this(ref v) {
		}

		/// <summary>
		/// Offsets from the SWF record are divided by 255 here, and Transform multiplies them back
		/// by 255.
		/// </summary>
		public RgbTransformD(ref SwfRgbTransform v) {
			this.Matrix00 = v.ScaleRed.Float;
			this.Matrix11 = v.ScaleGreen.Float;
			this.Matrix22 = v.ScaleBlue.Float;
			this.Matrix40 = (v.TranslateRed / 255.0d);
			this.Matrix41 = (v.TranslateGreen / 255.0d);
			this.Matrix42 = (v.TranslateBlue / 255.0d);
		}

		public RgbTransformD(SwfRgbTransform v0, SwfRgbTransform v1) : this(ref v0, ref v1) {
		}

		/// <summary>
		/// Composes v0 after v1. Applying v1 gives s1*c + t1, and then v0 gives s0*s1*c + s0*t1 +
		/// t0. Example: v0 with scale 0.5 and offset 10, and v1 with scale 2 and offset 20, give
		/// scale 1 and offset (10+10)/255. A channel value of 100 then becomes 120 either way.
		/// </summary>
		public RgbTransformD(ref SwfRgbTransform v0, ref SwfRgbTransform v1) {
			double scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.ScaleRed.Float);
			this.Matrix40 = ((scaleRed0 * v1.TranslateRed) + v0.TranslateRed) / 255.0d;
			double scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.ScaleGreen.Float);
			this.Matrix41 = ((scaleGreen0 * v1.TranslateGreen) + v0.TranslateGreen) / 255.0d;
			double scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.ScaleBlue.Float);
			this.Matrix42 = ((scaleBlue0 * v1.TranslateBlue) + v0.TranslateBlue) / 255.0d;
		}

		public RgbTransformD(RgbTransformD v0, SwfRgbTransform v1) : this(v0, ref v1) {
		}

		/// <summary>
		/// This is the same composition, but v0 is already in 0..1 offset units, so only v1's raw
		/// offset is divided by 255 before v0 scales it.
		/// </summary>
		public RgbTransformD(RgbTransformD v0, ref SwfRgbTransform v1) {
			this.Matrix00 = (v0.Matrix00 * v1.ScaleRed.Float);
			this.Matrix40 = (((v0.Matrix00 * v1.TranslateRed) / 255.0d) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.ScaleGreen.Float);
			this.Matrix41 = (((v0.Matrix11 * v1.TranslateGreen) / 255.0d) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.ScaleBlue.Float);
			this.Matrix42 = (((v0.Matrix22 * v1.TranslateBlue) / 255.0d) + v0.Matrix42);
		}

		public RgbTransformD(SwfRgbTransform v0, RgbTransformD v1) : this(ref v0, v1) {
		}

		/// <summary>
		/// Here v1 is already normalized, so v0 scales its offset, and only v0's raw offset is
		/// divided by 255.
		/// </summary>
		public RgbTransformD(ref SwfRgbTransform v0, RgbTransformD v1) {
			float scaleRed0 = v0.ScaleRed.Float;
			this.Matrix00 = (scaleRed0 * v1.Matrix00);
			this.Matrix40 = ((scaleRed0 * v1.Matrix40) + (v0.TranslateRed / 255.0d));
			float scaleGreen0 = v0.ScaleGreen.Float;
			this.Matrix11 = (scaleGreen0 * v1.Matrix11);
			this.Matrix41 = ((scaleGreen0 * v1.Matrix41) + (v0.TranslateGreen / 255.0d));
			float scaleBlue0 = v0.ScaleBlue.Float;
			this.Matrix22 = (scaleBlue0 * v1.Matrix22);
			this.Matrix42 = ((scaleBlue0 * v1.Matrix42) + (v0.TranslateBlue / 255.0d));
		}

		public RgbTransformD(RgbTransformD v0, RgbTransformD v1) {
			this.Matrix00 = (v0.Matrix00 * v1.Matrix00);
			this.Matrix40 = ((v0.Matrix00 * v1.Matrix40) + v0.Matrix40);
			this.Matrix11 = (v0.Matrix11 * v1.Matrix11);
			this.Matrix41 = ((v0.Matrix11 * v1.Matrix41) + v0.Matrix41);
			this.Matrix22 = (v0.Matrix22 * v1.Matrix22);
			this.Matrix42 = ((v0.Matrix22 * v1.Matrix42) + v0.Matrix42);
		}

		public override SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.RgbD;
			}
		}
		public override AlphaColorTransformD ToAlphaColorTransformD() {
			return new RgbaTransformD(this);
		}
		/// <summary>
		/// A new ColorMatrix starts as the identity, so Matrix33 and Matrix44 stay 1 and alpha
		/// passes through. The doubles are narrowed to float.
		/// </summary>
		public override System.Drawing.Imaging.ColorMatrix ToColorMatrix() {
			var result = new System.Drawing.Imaging.ColorMatrix();
			result.Matrix00 = (float)(this.Matrix00);
			result.Matrix11 = (float)(this.Matrix11);
			result.Matrix22 = (float)(this.Matrix22);
			result.Matrix40 = (float)(this.Matrix40);
			result.Matrix41 = (float)(this.Matrix41);
			result.Matrix42 = (float)(this.Matrix42);
			return result;
		}
		public override System.Drawing.Color Transform(System.Drawing.Color v) {
			// Alpha is copied as is. Each channel is scale times value plus offset times 255,
			// passed through StaticMath.ClampToByte. For example, scale 1, offset 0.2 and red 240
			// give 291 before that call.
			return System.Drawing.Color.FromArgb(v.A, StaticMath.ClampToByte((this.Matrix00 * v.R) + (this.Matrix40 * 255.0d)), StaticMath.ClampToByte((this.Matrix11 * v.G) + (this.Matrix41 * 255.0d)), StaticMath.ClampToByte((this.Matrix22 * v.B) + (this.Matrix42 * 255.0d)));
		}
		public override bool IsIdentity {
			get {
				return StaticMath.DoubleIsZero(this.Matrix40) && StaticMath.DoubleIsZero(this.Matrix41) && StaticMath.DoubleIsZero(this.Matrix42) && StaticMath.DoubleIsOne(this.Matrix00) && StaticMath.DoubleIsOne(this.Matrix11) && StaticMath.DoubleIsOne(this.Matrix22);
			}
		}
		/// <summary>
		/// There is no alpha term, so this transform never changes transparency and reports an
		/// alpha of 1.
		/// </summary>
		public override bool IsOpaque {
			get {
				return true;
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
				return 1d;
			}
		}
		/// <summary>
		/// The copy constructor copies all six fields, so the clone is independent of this
		/// instance.
		/// </summary>
		public override ColorTransformD Clone() {
			return new RgbTransformD(this);
		}
	}
}
