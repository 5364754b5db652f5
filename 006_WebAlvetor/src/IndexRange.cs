using System;
using System.Runtime.InteropServices;

/// <summary>
/// Range between two values.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal partial struct IndexRange {
	#region fields

	/// <summary>
	/// Lower value.
	/// </summary>
	public ushort Min;
	/// <summary>
	/// Upper value.
	/// </summary>
	public ushort Max;
	#endregion
	#region public methods

	/// <summary>
	/// Interpolates between the lower and upper value.
	/// </summary>
	/// <param name="position">Interpolation position.</param>
	/// <returns>Interpolated value.</returns>
	public double Interpolate(ushort position) {
		// Interpolator receives the range as doubles, with position as the interpolation position.
		return Interpolator.Interpolate(position, Min, Max);
	}
	#endregion
}
