// Restored for the build: missing from every copy; its members follow from the callers.
// The linear-gradient brush state behind LinearGradientBrush (ImageGlue8) and GradientBrush3 (ImageGlue9), the
// sibling of GlyphState (the path-gradient state) under ObjectCloner: the brush transform (Transform:
// AffineMatrix2, read and replaced through the brushes' Matrix; PageRenderer2 maps the unit axis (0,0)-(1,0)
// through it to get the gradient's end points), the wrap mode (Style), the blend and interpolation data (Geometry:
// ItemWeightSet, Cache: TransferCoefficients; null when unset), the rectangle (Bounds, read back as RectangleF),
// the end colours (Anchors, pushed before drawing; PageRenderer2 requires two) and the gamma flag (IsLocked).
// CopyTo (the brushes' Clone: "only native state is copied") copies them as GlyphState.Duplicate does: the arrays
// and the blend/interpolation sets are copied so the two brushes do not share them.
// Not written: SetArc / SetFromOrientation / SetFromRotation (the matrix each builds from points, a rectangle and
// mode, or a rectangle and angle is not shown by the code).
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
