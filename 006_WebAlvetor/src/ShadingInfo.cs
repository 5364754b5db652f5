/// <summary>
/// Describes a shading by kind, coefficients and color space name.
/// </summary>
internal sealed class ShadingInfo
{
	/// <summary>
	/// The shading kind enum
	/// </summary>
	internal enum ShadingKind
	{
		Function,
		Axial,
		Radial,
		FreeForm,
		Lattice,
		// Read by LineLayoutWriter as the run's vertical writing mode.
		Vertical = 5
	}

	internal ShadingInfo(PinnedBufferBinding name, ShadingInfo.ShadingKind type, double[] data)
	{
		// Stores the binding, not a name; the name is read from it each time GetColorSpaceName is
		// called.
		SetColorSpaceBinding(name);
		SetShadingKind(type);
		// The array is kept as given, so changes made by the caller later are seen through
		// GetCoefficients.
		SetCoefficients(data);
	}

	/// <summary>
	/// Gets the shading kind
	/// </summary>
	public ShadingInfo.ShadingKind GetShadingKind()
	{
		return kind;
	}

	/// <summary>
	/// Sets the shading kind
	/// </summary>
	private void SetShadingKind(ShadingInfo.ShadingKind value)
	{
		kind = value;
	}

	/// <summary>
	/// Gets the coefficients
	/// </summary>
	public double[] GetCoefficients()
	{
		return coefficients;
	}

	/// <summary>
	/// Sets the coefficients
	/// </summary>
	private void SetCoefficients(double[] value)
	{
		coefficients = value;
	}

	/// <summary>
	/// Gets the color space name
	/// </summary>
	public string GetColorSpaceName()
	{
		return GetColorSpaceBinding().GetPath();
	}

	/// <summary>
	/// Gets the color space binding
	/// </summary>
	private PinnedBufferBinding GetColorSpaceBinding()
	{
		return colorSpace;
	}

	/// <summary>
	/// Sets the color space binding
	/// </summary>
	private void SetColorSpaceBinding(PinnedBufferBinding value)
	{
		colorSpace = value;
	}

	private ShadingInfo.ShadingKind kind;
	private double[] coefficients;
	private PinnedBufferBinding colorSpace;
}
