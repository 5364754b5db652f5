using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>Represents two unsigned short values that can be interpolated based on a ratio.</summary>
	[StructLayout (LayoutKind.Auto)]
	internal struct RatioUShort
	{
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public float Interpolate (ushort ratio) { return (float) RatioMath.Interpolate (ratio, (double)Value0, (double)Value1); }

		/// <summary>A value to be used for interpolation.</summary>
		public ushort Value0;
		/// <summary>A value to be used for interpolation.</summary>
		public ushort Value1;
	}
}
