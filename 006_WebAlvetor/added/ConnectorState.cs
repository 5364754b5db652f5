internal partial class ConnectorState : ObjectCloner
{
	public AffineMatrix2 Transform;
	public WrapModeCode Style;
	public ItemWeightSet Geometry;
	public TransferCoefficients Cache;
	public RectangleD Bounds;
	public ColorValue[] Anchors;
	public bool IsLocked;

	public void CopyTo(ConnectorState target)
	{
		target.Transform = Transform;
		target.Style = Style;
		if (Geometry != null)
		{
			target.Geometry = new ItemWeightSet(0);
			target.Geometry.items = Geometry.items != null ? (ColorValue[])Geometry.items.Clone() : null;
			target.Geometry.weights = Geometry.weights != null ? (double[])Geometry.weights.Clone() : null;
		}
		else
		{
			target.Geometry = null;
		}
		if (Cache != null)
		{
			target.Cache = new TransferCoefficients(0);
			target.Cache.Numerator = Cache.Numerator != null ? (double[])Cache.Numerator.Clone() : null;
			target.Cache.Denominator = Cache.Denominator != null ? (double[])Cache.Denominator.Clone() : null;
		}
		else
		{
			target.Cache = null;
		}
		target.Bounds = Bounds;
		target.Anchors = Anchors != null ? (ColorValue[])Anchors.Clone() : null;
		target.IsLocked = IsLocked;
	}
}
