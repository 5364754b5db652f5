// Restored for the build: IGeometry's IsEmpty() slot. The struct's [SpecialName] members are IGeometry's members in the
// interface's order (GetLeft, GetTop, GetRight, GetBottom, then IsRotated, IsFlipped and, where IsEmpty stands,
// IsValid), so the slot is IsValid (no caller reads IsEmpty through the interface).
internal partial struct AffineTransform2
{
	bool IGeometry.IsEmpty()
	{
		return IsValid();
	}
}
