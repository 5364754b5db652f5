internal partial struct AffineTransform2
{
	bool IGeometry.IsEmpty()
	{
		return IsValid();
	}
}
