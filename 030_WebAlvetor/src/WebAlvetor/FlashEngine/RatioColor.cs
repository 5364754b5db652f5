using System.Drawing;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	/// <summary>Represents two color values that can be interpolated based on a ratio.</summary>
	[StructLayout (LayoutKind.Auto)]
	internal struct RatioColor
	{
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public Color Interpolate (ushort ratio) { return RatioMath.Interpolate (ratio, Value0, Value1); }

		/// <summary>A value to be used for interpolation.</summary>
		public Color Value0;
		/// <summary>A value to be used for interpolation.</summary>
		public Color Value1;
	}
}
