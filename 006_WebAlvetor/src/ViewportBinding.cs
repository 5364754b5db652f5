/// <summary>
/// Pairs a slot with a transform taken from the metrics, by Clone when they are an AffineMatrix3
/// and from GetBounds otherwise, then scaled by the slot value's first item width and negated
/// height and offset by (0, -1).
/// </summary>
internal sealed class ViewportBinding : IdentityBase
{
	private Slot<SourcePair> slot;
	private AffineMatrix3 transform;

	public ViewportBinding(Slot<SourcePair> slot, ILayoutMetrics metrics)
	{
		this.slot = slot;
		AffineMatrix3 matrix = metrics as AffineMatrix3;
		this.transform = matrix == null ? metrics.GetBounds() : matrix.Clone();
		this.transform.Scale(slot.Value.GetFirst().Width, -slot.Value.GetFirst().Height);
		this.transform.SetOffset(0.0, -1.0);
	}

	public AffineMatrix3 GetTransform()
	{
		return this.transform;
	}

	public SymbolReference GetSurface()
	{
		return this.slot.Handle;
	}

	public SourcePair GetCamera()
	{
		return this.slot.Value;
	}
}
