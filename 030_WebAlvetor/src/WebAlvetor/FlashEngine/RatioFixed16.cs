using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>Represents two <see cref="Fixed16"/> values that can be interpolated based on a ratio.</summary>
	[StructLayout (LayoutKind.Auto)]
	internal struct RatioFixed16
	{
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public double Interpolate (ushort ratio) { return RatioMath.Interpolate (ratio, (double)Value0.Float, (double)Value1.Float); }

		/// <summary>A value to be used for interpolation.</summary>
		public Fixed16 Value0;
		/// <summary>A value to be used for interpolation.</summary>
		public Fixed16 Value1;
	}
}
