using System.Drawing;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>Represents two point values that can be interpolated based on a ratio.</summary>
	[StructLayout (LayoutKind.Auto)]
	internal struct RatioPointF
	{
		public RatioPointF (PointF v) { Value0 = v; Value1 = v; }
		public RatioPointF (PointF v0, PointF v1) { Value0 = v0; Value1 = v1; }
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public PointF Interpolate (ushort ratio) { return RatioMath.Interpolate (ratio, Value0, Value1); }
		
		/// <summary>
		/// The conversion to floating-point coordinates keeps each end point unchanged.
		/// </summary>
		public static implicit operator RatioPointF (RatioPoint v) {
			return new RatioPointF ((PointF) v.Value0, (PointF) v.Value1);
		}
		
		/// <summary>A value to be used for interpolation.</summary>
		public PointF Value0;
		/// <summary>A value to be used for interpolation.</summary>
		public PointF Value1;
	}
}
