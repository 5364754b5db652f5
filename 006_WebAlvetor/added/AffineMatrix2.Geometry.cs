// Restored for the build: IGeometry's IsEmpty() slot. The other IGeometry transform, AffineTransform2, fills it with
// IsValid (its [SpecialName] members follow the interface's order), whose test - each scale at least 2.22e-16, the
// divisions by them finite, finite offsets - is IsInvertible's for this general matrix (same constant, finite
// quotients by the determinant and finite offsets). No caller reads IsEmpty through the interface.
internal partial struct AffineMatrix2
{
	bool IGeometry.IsEmpty()
	{
		return IsInvertible();
	}
}
