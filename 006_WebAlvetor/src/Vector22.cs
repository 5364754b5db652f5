/// <summary>
/// Pair of x and y values.
/// </summary>
internal struct Vector22 {
	#region public constructors

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="x">X value.</param>
	/// <param name="y">Y value.</param>
	public Vector22(double x, double y) {
		// Plain value pair with no normalization of either component.
		X = x;
		Y = y;
	}
	#endregion
	#region public fields

	/// <summary>
	/// X value.
	/// </summary>
	public double X;
	/// <summary>
	/// Y value.
	/// </summary>
	public double Y;
	#endregion

}
