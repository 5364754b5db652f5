/// <summary>
/// A numeric slot that always reports itself defined and implements IPlaceable explicitly:
/// placement returns transform, rotation converts scale to a float, and the anchor is clip.
/// </summary>
internal sealed class LayerInfo : NumericSlotBase, IPlaceable, INumericProperty, IGlyphLookup
{
	public StrokeFlags2 transform;

	public FixedPoint3 scale;

	public ColorSpaceBase clip;

	StrokeFlags2 IPlaceable.GetPlacement()
	{
		return transform;
	}

	float IPlaceable.GetRotation()
	{
		return scale.ToSingle();
	}

	IHierarchyNode IPlaceable.GetAnchor()
	{
		return clip;
	}

	public LayerInfo()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsDefined()
	{
		return true;
	}
}
