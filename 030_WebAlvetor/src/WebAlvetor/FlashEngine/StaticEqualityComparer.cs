/*
 * Supplies one shared equality comparer for Point and RatioPoint, built on their == operators and
 * their own GetHashCode.
 */
namespace WebAlvetor.FlashEngine {
	internal static class StaticEqualityComparer<T> {
		private sealed class PointEqualityComparer : System.Collections.Generic.IEqualityComparer<System.Drawing.Point>, System.Collections.Generic.IEqualityComparer<RatioPoint> {
			public static readonly PointEqualityComparer Instance = new PointEqualityComparer();
			public PointEqualityComparer() {
			}
			public bool Equals(System.Drawing.Point v0, System.Drawing.Point v1) {
				return v0 == v1;
			}
			public bool Equals(RatioPoint v0, RatioPoint v1) {
				return v0 == v1;
			}
			public int GetHashCode(System.Drawing.Point v) {
				return v.GetHashCode();
			}
			public int GetHashCode(RatioPoint v) {
				return v.GetHashCode();
			}
		}
		public static System.Collections.Generic.IEqualityComparer<T> Default {
			get {
				// The cast through object lets the shared instance be converted to
				// IEqualityComparer<T>. For any T other than Point or RatioPoint, the as cast
				// yields null.
				return (object)PointEqualityComparer.Instance as System.Collections.Generic.IEqualityComparer<T>;
			}
		}
	}
}
