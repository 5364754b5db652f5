using System.Drawing;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>Represents two point values that can be interpolated based on a ratio.</summary>
	[StructLayout (LayoutKind.Auto)]
	internal struct RatioPoint
	{
		/// <summary>
		/// A single point fills both ends, so every ratio returns that same point.
		/// </summary>
		public RatioPoint (Point v) { Value0 = v; Value1 = v; }
		public RatioPoint (Point v0, Point v1) { Value0 = v0; Value1 = v1; }
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public PointF Interpolate (ushort ratio) { return RatioMath.Interpolate (ratio, Value0, Value1); }
		
		/// <summary>
		/// Hashing and Equals fall back to the default struct behaviour, while == and != compare
		/// both points directly.
		/// </summary>
		public override int GetHashCode () { return base.GetHashCode (); }
		public override bool Equals (object obj) { return base.Equals (obj); }
		public static bool operator == (RatioPoint v0, RatioPoint v1) { return v0.Value0 == v1.Value0 && v0.Value1 == v1.Value1; }
		public static bool operator != (RatioPoint v0, RatioPoint v1) { return v0.Value0 != v1.Value0 || v0.Value1 != v1.Value1; }

		/// <summary>A value to be used for interpolation.</summary>
		public Point Value0;
		/// <summary>A value to be used for interpolation.</summary>
		public Point Value1;
	}
}
