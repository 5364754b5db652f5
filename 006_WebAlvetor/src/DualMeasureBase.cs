/// <summary>
/// Stores two fixed-point values and returns them as doubles through the two explicit
/// IAngleProvider members, Primary through the first and Secondary through the second.
/// </summary>
internal abstract class DualMeasureBase : DimensionedElement, IAngleProvider, IPageSettings, IDocumentHolder
{
	public FixedPoint2 Primary;

	public FixedPoint2 Secondary;

	double IAngleProvider.GetAngleInRadians()
	{
		return Primary.ToDouble();
	}

	double IAngleProvider.__n403c097cdf0d67bcec41e824()
	{
		return Secondary.ToDouble();
	}
}
