/*
 * Holds a 2D affine transform in doubles, using the row-vector layout where a point maps as x' =
 * x*Matrix00 + y*Matrix10 + Matrix20 and y' = x*Matrix01 + y*Matrix11 + Matrix21. The composing
 * constructors take this class, SwfMatrix structs or any ISwfMatrix, and each builds the product
 * that applies its second operand first and its first operand after it. Mutators change the
 * instance in place, so callers that must keep the original take Clone or CopyTo first. The bounds
 * helpers push shapes through TransformPoint and pass the results to RectD to get axis-aligned
 * boxes.
 */
namespace WebAlvetor.FlashEngine {
	using System;
	using System.Drawing.Drawing2D;
	
	internal sealed class MatrixD : ISwfMatrix {
		public double Matrix00;
		public double Matrix01;
		public double Matrix10;
		public double Matrix11;
		public double Matrix20;
		public double Matrix21;

		/// <summary>
		/// Fields default to zero, so only the diagonal has to be set to get the identity.
		/// </summary>
		public MatrixD() {
			Matrix00 = Matrix11 = 1;
		}
		public MatrixD(double m00, double m01, double m10, double m11, double m20, double m21) {
			Matrix00 = m00;
			Matrix01 = m01;
			Matrix10 = m10;
			Matrix11 = m11;
			Matrix20 = m20;
			Matrix21 = m21;
		}
		public MatrixD(SwfMatrix v) : this(ref v) {}
		/// <summary>
		/// Scale and skew are read through their Float values and the translation fields as they
		/// are, into the same slots as the six-value constructor.
		/// </summary>
		public MatrixD(ref SwfMatrix v) {
			Matrix00 = v.ScaleX.Float;
			Matrix01 = v.RotateSkew0.Float;
			Matrix10 = v.RotateSkew1.Float;
			Matrix11 = v.ScaleY.Float;
			Matrix20 = v.TranslateX;
			Matrix21 = v.TranslateY;
		}
		/// <summary>
		/// The result maps p to v0(v1(p)): v1's basis rows go through v0's linear part, and v1's
		/// translation is transformed as a point by v0. Example: v0 = translate (5,0) and v1 =
		/// scale 2 give Matrix00 = Matrix11 = 2 and Matrix20 = 5, so (1,1) goes to (7,2).
		/// </summary>
		public MatrixD(MatrixD v0, MatrixD v1) {
			Matrix00   = v0.Matrix00*v1.Matrix00 + v0.Matrix10*v1.Matrix01;
			Matrix01   = v0.Matrix01*v1.Matrix00 + v0.Matrix11*v1.Matrix01;
			Matrix10   = v0.Matrix00*v1.Matrix10 + v0.Matrix10*v1.Matrix11;
			Matrix11   = v0.Matrix01*v1.Matrix10 + v0.Matrix11*v1.Matrix11;
			Matrix20 = v0.Matrix00*v1.Matrix20 + v0.Matrix10*v1.Matrix21 + v0.Matrix20;
			Matrix21 = v0.Matrix01*v1.Matrix20 + v0.Matrix11*v1.Matrix21 + v0.Matrix21;
		}
		public MatrixD(MatrixD v0, SwfMatrix v1) : this(v0, ref v1) {}
		/// <summary>
		/// Same v0-after-v1 product as the MatrixD pair constructor; m0..m3 are v1's slots 00, 11,
		/// 01 and 10.
		/// </summary>
		public MatrixD(MatrixD v0, ref SwfMatrix v1) {
			double m0 = v1.ScaleX.Float;
			double m1 = v1.ScaleY.Float;
			double m2 = v1.RotateSkew0.Float;
			double m3 = v1.RotateSkew1.Float;
			Matrix00   = v0.Matrix00 * m0 + v0.Matrix10 * m2;
			Matrix01   = v0.Matrix01 * m0 + v0.Matrix11 * m2;
			Matrix10   = v0.Matrix00 * m3 + v0.Matrix10 * m1;
			Matrix11   = v0.Matrix01 * m3 + v0.Matrix11 * m1;
			Matrix20 = v0.Matrix00*v1.TranslateX + v0.Matrix10*v1.TranslateY + v0.Matrix20;
			Matrix21 = v0.Matrix01*v1.TranslateX + v0.Matrix11*v1.TranslateY + v0.Matrix21;
		}
		/// <summary>
		/// Same v0-after-v1 product, with v1 read through the interface.
		/// </summary>
		public MatrixD(MatrixD v0, ISwfMatrix v1) {
			double m0 = v1.ScaleX;
			double m1 = v1.ScaleY;
			double m2 = v1.RotateSkew0;
			double m3 = v1.RotateSkew1;
			Matrix00   = v0.Matrix00 * m0 + v0.Matrix10 * m2;
			Matrix01   = v0.Matrix01 * m0 + v0.Matrix11 * m2;
			Matrix10   = v0.Matrix00 * m3 + v0.Matrix10 * m1;
			Matrix11   = v0.Matrix01 * m3 + v0.Matrix11 * m1;
			Matrix20 = v0.Matrix00 * v1.TranslateX + v0.Matrix10 * v1.TranslateY + v0.Matrix20;
			Matrix21 = v0.Matrix01 * v1.TranslateX + v0.Matrix11 * v1.TranslateY + v0.Matrix21;
		}
		/// <summary>
		/// Same v0-after-v1 product with the operand kinds swapped; m3 stands for v0's slot 10 and
		/// m2 for slot 01.
		/// </summary>
		public MatrixD(ISwfMatrix v0, MatrixD v1) {
			double m0 = v0.ScaleX;
			double m1 = v0.ScaleY;
			double m2 = v0.RotateSkew0;
			double m3 = v0.RotateSkew1;
			Matrix00   = m0*v1.Matrix00 + m3*v1.Matrix01;
			Matrix01   = m2*v1.Matrix00 + m1*v1.Matrix01;
			Matrix10   = m0*v1.Matrix10 + m3*v1.Matrix11;
			Matrix11   = m2*v1.Matrix10 + m1*v1.Matrix11;
			Matrix20 = m0*v1.TranslateX + m3*v1.TranslateY + v0.TranslateX;
			Matrix21 = m2*v1.TranslateX + m1*v1.TranslateY + v0.TranslateY;
		}
		/// <summary>
		/// Both operands are read into locals first, then combined as v0 after v1 like the other
		/// composing constructors.
		/// </summary>
		public MatrixD(ISwfMatrix v0, ref SwfMatrix v1) {
			double m0 = v0.ScaleX;
			double m1 = v0.ScaleY;
			double m2 = v0.RotateSkew0;
			double m3 = v0.RotateSkew1;
			double m4 = v0.TranslateX;
			double m5 = v0.TranslateY;
			double m6 = v1.ScaleX.Float;
			double m7 = v1.ScaleY.Float;
			double m8 = v1.RotateSkew0.Float;
			double m9 = v1.RotateSkew1.Float;
			Matrix00 = m0*m6 + m3*m8;
			Matrix01 = m2*m6 + m1*m8;
			Matrix10 = m0*m9 + m3*m7;
			Matrix11 = m2*m9 + m1*m7;
			Matrix20 = m0*v1.TranslateX + m3*v1.TranslateY + m4;
			Matrix21 = m2*v1.TranslateX + m1*v1.TranslateY + m5;
		}
		/// <summary>
		/// Exact comparison of the four linear slots only; translation is ignored and no tolerance
		/// is applied.
		/// </summary>
		public bool MultiplierEquals(MatrixD v) {
			return (Matrix00 == v.Matrix00 && Matrix01 == v.Matrix01 && Matrix10 == v.Matrix10 && Matrix11 == v.Matrix11);
		}
		/// <summary>
		/// An overload, not an override of object.Equals, so hashing collections do not call it; a
		/// null argument throws NullReferenceException.
		/// </summary>
		public bool Equals(MatrixD v) {
			return (Matrix20 == v.Matrix20 && Matrix21 == v.Matrix21 && MultiplierEquals(v));
		}
		public void SetIdentity() {
			Matrix00 = Matrix11 = 1.0;
			Matrix01 = Matrix10 = Matrix20 = Matrix21 = 0.0;
		}
		/// <summary>
		/// Pre-translation: the offset is in the matrix's local space, so it goes through the
		/// current transform as a point and the result becomes the new translation. TransformPoint
		/// writes Matrix20 and then computes Matrix21 without reading Matrix20, so passing the
		/// fields as out targets gives the right values.
		/// </summary>
		public void Translate(double offsetX, double offsetY) {
			TransformPoint(offsetX, offsetY, out Matrix20, out Matrix21);
		}
		/// <summary>
		/// Pre-scale: row 0 (the image of the x axis) is multiplied by scaleX and row 1 by scaleY,
		/// and translation stays, so the scale acts before the existing transform.
		/// </summary>
		public void Scale(int scaleX, int scaleY) {
			Matrix00 *= scaleX;
			Matrix01 *= scaleX;
			Matrix10 *= scaleY;
			Matrix11 *= scaleY;
		}
		public void Scale(double scaleX, double scaleY) {
			Matrix00 *= scaleX;
			Matrix01 *= scaleX;
			Matrix10 *= scaleY;
			Matrix11 *= scaleY;
		}
		/// <summary>
		/// Pre-rotation by angle in radians: each new row mixes both old rows, so all four slots
		/// are saved first; writing Matrix00 before computing Matrix10 would feed the new value
		/// into it.
		/// </summary>
		public void Rotate(double angle) {
			double cosine = Math.Cos(angle);
			double sine = Math.Sin(angle);
			double m00 = Matrix00;
			double m01 = Matrix01;
			double m10 = Matrix10;
			double m11 = Matrix11;
			Matrix00 = cosine*m00 + sine*m10;
			Matrix01 = cosine*m01 + sine*m11;
			Matrix10 = cosine*m10 - sine*m00;
			Matrix11 = cosine*m11 - sine*m01;
		}
		/// <summary>
		/// Post-translation: the offset is added in output space, after the linear part.
		/// </summary>
		public void PostTranslate(double offsetX, double offsetY) {
			Matrix20 += offsetX;
			Matrix21 += offsetY;
		}
		/// <summary>
		/// Post-scale: output x and y are scaled, so each column, translation included, is
		/// multiplied.
		/// </summary>
		public void PostScale(int scaleX, int scaleY) {
			Matrix00 *= scaleX;
			Matrix10 *= scaleX;
			Matrix20 *= scaleX;
			Matrix01 *= scaleY;
			Matrix11 *= scaleY;
			Matrix21 *= scaleY;
		}
		public void PostScale(double scaleX, double scaleY) {
			Matrix00 *= scaleX;
			Matrix10 *= scaleX;
			Matrix20 *= scaleX;
			Matrix01 *= scaleY;
			Matrix11 *= scaleY;
			Matrix21 *= scaleY;
		}
		public MatrixD Clone() {
			return new MatrixD(Matrix00, Matrix01, Matrix10, Matrix11, Matrix20, Matrix21);
		}
		public void CopyTo(MatrixD outV) {
			outV.Matrix00 = Matrix00;
			outV.Matrix01 = Matrix01;
			outV.Matrix10 = Matrix10;
			outV.Matrix11 = Matrix11;
			outV.Matrix20 = Matrix20;
			outV.Matrix21 = Matrix21;
		}
		/// <summary>
		/// Returns this instance, not a copy, so changes made through the result change this
		/// matrix.
		/// </summary>
		MatrixD ISwfMatrix.ToMatrixD() {
			return this;
		}
		/// <summary>
		/// Same slot order as the GDI+ Matrix(m11, m12, m21, m22, dx, dy) constructor, narrowed to
		/// float, so large or very precise values lose precision.
		/// </summary>
		public Matrix ToMatrix() {
			return new Matrix((float)Matrix00, (float)Matrix01, (float)Matrix10, (float)Matrix11, (float)Matrix20, (float)Matrix21);
		}
		/// <summary>
		/// Tolerant test of the linear part through the StaticMath helpers; translation is not
		/// considered.
		/// </summary>
		public bool MultiplierIsIdentity {
			get {
				return (StaticMath.DoubleIsOne(Matrix00) && StaticMath.DoubleIsOne(Matrix11) && StaticMath.DoubleIsZeroRelativeToOne(Matrix01) && StaticMath.DoubleIsZeroRelativeToOne(Matrix10));
			}
		}
		public bool IsIdentity {
			get {
				return (StaticMath.DoubleIsZero(Matrix20) && StaticMath.DoubleIsZero(Matrix21) && MultiplierIsIdentity);
			}
		}
		
		/// <summary>
		/// Rejects non-finite translation, a determinant StaticMath treats as zero relative to one,
		/// entries that are not finite once divided by the determinant, and matrices where neither
		/// the diagonal pair nor the off-diagonal pair both reach 0.0001 in magnitude; Matrix00 =
		/// 100, Matrix11 = 0.00005 with no skew fails that last test whatever the determinant.
		/// </summary>
		public bool IsInvertible {
			get {
				if (!IsFinite(Matrix20) || !IsFinite(Matrix21))
					return false;
				double Determinant = Matrix00*Matrix11 - Matrix01*Matrix10;
				if (StaticMath.DoubleIsZeroRelativeToOne(Determinant))
					return false;
				if (!IsFinite(Matrix00/Determinant) || !IsFinite(Matrix01/Determinant) || !IsFinite(Matrix10/Determinant) || !IsFinite(Matrix11/Determinant))
					return false;
				if (!(Math.Abs(Matrix00) >= 0.0001 && Math.Abs(Matrix11) >= 0.0001 || Math.Abs(Matrix01) >= 0.0001 && Math.Abs(Matrix10) >= 0.0001))
					return false;
				return true;
			}
		}
		
		/// <summary>
		/// Infinities lie outside the MinValue..MaxValue range, so they return false too.
		/// </summary>
		private bool IsFinite(double v) {
			// nan would compare false to both +/- infinity so we use this version
			return (v >= double.MinValue && v <= double.MaxValue);
		}
		
		/// <summary>
		/// Inverts in place, picking a branch by which slots are zero; each branch produces the
		/// adjugate divided by the determinant. Precondition is IsInvertible, since with a zero
		/// determinant the double divisions give infinities or NaN rather than an exception.
		/// </summary>
		public void Invert() {
			double Determinant, OneOverDet;
			if (StaticMath.DoubleIsZero(Matrix01) || StaticMath.DoubleIsZero(Matrix10)) {
				Determinant = Matrix00*Matrix11;
				Matrix00 = 1.0 / Matrix00;
				Matrix11 = 1.0 / Matrix11;
				Matrix01 = -Matrix01 / Determinant;
				Matrix10 = -Matrix10 / Determinant;
			}
			else if (StaticMath.DoubleIsZero(Matrix00) || StaticMath.DoubleIsZero(Matrix11)) {
				// With Matrix00 or Matrix11 zero the true determinant is -Matrix01*Matrix10, so
				// this Determinant has the opposite sign, which the negations undo; the
				// off-diagonal results reduce to the two reciprocals swapped, and OneOverDet
				// serves as a temporary.
				Determinant = Matrix01*Matrix10;
				OneOverDet = -Matrix00 / Determinant;
				Matrix00 = -Matrix11 / Determinant;
				Matrix11 = OneOverDet;
				OneOverDet = 1.0 / Matrix01;
				Matrix01 = 1.0 / Matrix10;
				Matrix10 = OneOverDet;
			}
			else {
				Determinant = Matrix00*Matrix11 - Matrix01*Matrix10;
				OneOverDet = Matrix00 / Determinant;
				Matrix00 = Matrix11 / Determinant;
				Matrix11 = OneOverDet;
				Matrix01 = -Matrix01 / Determinant;
				Matrix10 = -Matrix10 / Determinant;
			}
			// Must run after the linear part is inverted: the new translation is the old one
			// negated and pushed through the inverse linear part, e.g. scale 2 with translation
			// (4,0) becomes scale 0.5 with translation (-2,0).
			TransformVector(-Matrix20, -Matrix21, out Matrix20, out Matrix21);
		}
		public void GetLineBounds(double x0, double y0, double x1, double y1, out double outX, out double outY, out double outWidth, out double outHeight) {
			TransformPoint(x0, y0, out x0, out y0);
			TransformPoint(x1, y1, out x1, out y1);
			RectD.GetLineBounds(x0, y0, x1, y1, out outX, out outY, out outWidth, out outHeight);
		}
		/// <summary>
		/// An affine map of a cubic Bezier is the Bezier of the mapped control points, so the four
		/// points are transformed first and the bounds are then taken per axis.
		/// </summary>
		public void GetBezierBounds(double startX, double startY, double controlX0, double controlY0, double controlX1, double controlY1, double endX, double endY, out double outX, out double outY, out double outWidth, out double outHeight) {
			TransformPoint(startX, startY, out startX, out startY);
			TransformPoint(controlX0, controlY0, out controlX0, out controlY0);
			TransformPoint(controlX1, controlY1, out controlX1, out controlY1);
			TransformPoint(endX, endY, out endX, out endY);
			RectD.GetBezierBounds(startX, controlX0, controlX1, endX, out outX, out outWidth);
			RectD.GetBezierBounds(startY, controlY0, controlY1, endY, out outY, out outHeight);
		}
		public void GetRectBounds(RectD rect, out double outX, out double outY, out double outWidth, out double outHeight) {
			GetRectBounds(rect.X, rect.Y, rect.Width, rect.Height, out outX, out outY, out outWidth, out outHeight);
		}
		/// <summary>
		/// The origin is transformed, then the x extent comes from the x parts of the two edge
		/// vectors, width*Matrix00 and height*Matrix10: the span is the sum of their magnitudes and
		/// x shifts left by any negative part. Example: origin x 10, width 4, Matrix00 2, height 3,
		/// Matrix10 -1 give parts 8 and -3, so outX 7 and outWidth 11, matching corner x values
		/// 7..18. The y pass repeats this with height*Matrix11 and width*Matrix01.
		/// </summary>
		public void GetRectBounds(double x, double y, double width, double height, out double outX, out double outY, out double outWidth, out double outHeight) {
			TransformPoint(x, y, out x, out y);
			double outv0 = width*Matrix00;
			double outv1 = height*Matrix10;
			if (outv0 >= outv1) {
				if (outv0 < 0.0) {
					outv0 = -outv0 - outv1;
					x -= outv0;
				}
				else if (outv1 < 0.0) {
					outv0 -= outv1;
					x += outv1;
				}
				else
					outv0 += outv1;
			}
			else {
				if (outv1 < 0.0) {
					outv0 = -outv0 -outv1;
					x -= outv0;
				}
				else if (outv0 < 0.0) {
					x += outv0;
					outv0 = outv1 - outv0;
				}
				else
					outv0 += outv1;
			}
			outX = x;
			outWidth = outv0;
			double outv2 = height*Matrix11;
			double outv3 = width*Matrix01;
			if (outv2 >= outv3) {
				if (outv2 < 0.0) {
					outv2 = -outv2 -outv3;
					y -= outv2;
				}
				else if (outv3 < 0.0) {
					outv2 -= outv3;
					y += outv3;
				}
				else
					outv2 += outv3;
			}
			else {
				if (outv3 < 0.0) {
					outv2 = -outv2 - outv3;
					y -= outv2;
				}
				else if (outv2 < 0.0) {
					y += outv2;
					outv2 = outv3 - outv2;
				}
				else
					outv2 += outv3;
			}
			outY = y;
			outHeight = outv2;
		}
		public void TransformPoint(double x, double y, out double outX, out double outY) {
			outX = x*Matrix00 + y*Matrix10 + Matrix20;
			outY = x*Matrix01 + y*Matrix11 + Matrix21;
		}
		public void TransformVector(double x, double y, out double outX, out double outY) {
			outX = x*Matrix00 + y*Matrix10;
			outY = x*Matrix01 + y*Matrix11;
		}
		public double TranslateX {
			get {
				return Matrix20;
			}
			set {
				Matrix20 = value;
			}
		}
		public double TranslateY {
			get {
				return Matrix21;
			}
			set {
				Matrix21 = value;
			}
		}
		/// <summary>
		/// ScaleX, ScaleY, RotateSkew0 and RotateSkew1 expose raw slots; the axis lengths are
		/// XScale and YScale.
		/// </summary>
		public double ScaleX {
			get {
				return Matrix00;
			}
			set {
				Matrix00 = value;
			}
		}
		public double ScaleY {
			get {
				return Matrix11;
			}
			set {
				Matrix11 = value;
			}
		}
		public double RotateSkew0 {
			get {
				return Matrix01;
			}
			set {
				Matrix01 = value;
			}
		}
		public double RotateSkew1 {
			get {
				return Matrix10;
			}
			set {
				Matrix10 = value;
			}
		}
		/// <summary>
		/// Length of row 0, the image of the unit x vector. The setter rescales that row to the new
		/// length and keeps its direction, e.g. row (3,4) has XScale 5 and setting 10 makes it
		/// (6,8); a zero row becomes (value, 0) instead.
		/// </summary>
		public double XScale {
			get {
				return Math.Sqrt(Matrix00*Matrix00 + Matrix01*Matrix01);
			}
			set {
				if (StaticMath.DoubleIsZero(Matrix00) && StaticMath.DoubleIsZero(Matrix01)) {
					Matrix00 = value;
					Matrix01 = 0.0;
				}
				else {
					double v = value / XScale;
					Matrix00 *= v;
					Matrix01 *= v;
				}
			}
		}
		/// <summary>
		/// Same as XScale for row 1 (Matrix10, Matrix11); a zero row becomes (0, value).
		/// </summary>
		public double YScale {
			get {
				return Math.Sqrt(Matrix11*Matrix11 + Matrix10*Matrix10);
			}
			set {
				if (StaticMath.DoubleIsZero(Matrix11) && StaticMath.DoubleIsZero(Matrix10)) {
					Matrix11 = value;
					Matrix10 = 0.0;
				}
				else {
					double v = value / YScale;
					Matrix11 *= v;
					Matrix10 *= v;
				}
			}
		}
		/// <summary>
		/// The setter rotates by the difference from the current angle, shifting it by 2π when it
		/// exceeds π in magnitude so the turn goes the short way: current 3.0 and target -3.0 give
		/// -6.0, shifted to about 0.283, passed to Rotate.
		/// </summary>
		public double Rotation {
			get {
				return StaticMath.GetRotation(Matrix00, Matrix01, Matrix10, Matrix11);
			}
			set {
				double value0 = Rotation;
				if (value == value0)
					return;
				double rotation = value - value0;
				if (rotation > Math.PI)
					rotation = value - 2.0 * Math.PI - value0;
				else if (rotation < -Math.PI)
					rotation = value + 2.0 * Math.PI - value0;
				Rotate(rotation);
			}
		}
		/// <summary>
		/// Orders lexicographically over slots 00, 01, 10, 11, 20, 21: the first slot whose
		/// StaticMath.CompareClose result is non-zero decides.
		/// </summary>
		public static int CompareClose(MatrixD v0, MatrixD v1) {
			int v = StaticMath.CompareClose(v0.Matrix00, v1.Matrix00);
			if (v != 0)
				return v;
			v = StaticMath.CompareClose(v0.Matrix01, v1.Matrix01);
			if (v != 0)
				return v;
			v = StaticMath.CompareClose(v0.Matrix10, v1.Matrix10);
			if (v != 0)
				return v;
			v = StaticMath.CompareClose(v0.Matrix11, v1.Matrix11);
			if (v != 0)
				return v;
			v = StaticMath.CompareClose(v0.Matrix20, v1.Matrix20);
			if (v != 0)
				return v;
			return StaticMath.CompareClose(v0.Matrix21, v1.Matrix21);
		}
	}
}
