internal partial struct AffineMatrix2
{
	bool IGeometry.IsEmpty()
	{
		return IsInvertible();
	}
}
