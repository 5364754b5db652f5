/*
 * Provides three-way comparisons, returning -1, 0 or 1, for pointers, points, colors, SWF matrices
 * and gradient records, usable as sort orderings. Each method compares fields in a fixed priority
 * order and returns at the first field that differs.
 */
namespace WebAlvetor.FlashEngine {
	internal static class StaticComparer {
		public static int CompareIntPtr(System.IntPtr v0, System.IntPtr v1) {
			// IntPtr.ToInt32 throws in a 64-bit process for values outside the int range, so the
			// width is checked first. Both paths compare signed values, so an address with the top
			// bit set sorts below smaller ones.
			if (System.IntPtr.Size <= 4) {
				int i0 = v0.ToInt32();
				int i1 = v1.ToInt32();
				if (i0 == i1) {
					return 0;
				}
				if (i0 > i1) {
					return 1;
				}
				return -1;
			}
			long l0 = v0.ToInt64();
			long l1 = v1.ToInt64();
			if (l0 == l1) {
				return 0;
			}
			if (l0 > l1) {
				return 1;
			}
			return -1;
		}
		public static int ComparePoint(System.Drawing.Point v0, System.Drawing.Point v1) {
			// Uses row-major order, with Y deciding first, so (5, 1) sorts before (0, 2).
			if (v0.Y != v1.Y) {
				if (v0.Y >= v1.Y) {
					return 1;
				}
				return -1;
			}
			if (v0.X != v1.X) {
				if (v0.X >= v1.X) {
					return 1;
				}
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Orders by A, then R, G and B. Only the ARGB bytes count, so a named color and an unnamed
		/// one with the same bytes compare as 0.
		/// </summary>
		public static int CompareColor(in System.Drawing.Color v0, in System.Drawing.Color v1) {
			if (v0.A != v1.A) {
				if (v0.A >= v1.A) {
					return 1;
				}
				return -1;
			}
			if (v0.R != v1.R) {
				if (v0.R >= v1.R) {
					return 1;
				}
				return -1;
			}
			if (v0.G != v1.G) {
				if (v0.G >= v1.G) {
					return 1;
				}
				return -1;
			}
			if (v0.B != v1.B) {
				if (v0.B >= v1.B) {
					return 1;
				}
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// The four scale and skew fields decide before either translation, so two matrices that
		/// differ only in translation are ordered by TranslateX, then TranslateY.
		/// </summary>
		public static int CompareSwfMatrix(in SwfMatrix v0, in SwfMatrix v1) {
			if (v0.ScaleX != v1.ScaleX) {
				if (!(v0.ScaleX < v1.ScaleX)) {
					return 1;
				}
				return -1;
			}
			if (v0.ScaleY != v1.ScaleY) {
				if (!(v0.ScaleY < v1.ScaleY)) {
					return 1;
				}
				return -1;
			}
			if (v0.RotateSkew0 != v1.RotateSkew0) {
				if (!(v0.RotateSkew0 < v1.RotateSkew0)) {
					return 1;
				}
				return -1;
			}
			if (v0.RotateSkew1 != v1.RotateSkew1) {
				if (!(v0.RotateSkew1 < v1.RotateSkew1)) {
					return 1;
				}
				return -1;
			}
			if (v0.TranslateX != v1.TranslateX) {
				if (v0.TranslateX >= v1.TranslateX) {
					return 1;
				}
				return -1;
			}
			if (v0.TranslateY != v1.TranslateY) {
				if (v0.TranslateY >= v1.TranslateY) {
					return 1;
				}
				return -1;
			}
			return 0;
		}
		public static int CompareSwfGradientRecord(in SwfGradientRecord v0, in SwfGradientRecord v1) {
			// Ratio decides first, and equal ratios fall back to CompareColor.
			if (v0.Ratio != v1.Ratio) {
				if (!(v0.Ratio < v1.Ratio)) {
					return 1;
				}
				return -1;
			}
			return CompareColor(v0.Color, v1.Color);
		}
	}
}
