/// <summary>
/// Page settings and document holder that also reports an angle in radians and another double.
/// </summary>
internal interface IAngleProvider : IPageSettings, IDocumentHolder
{
	double GetAngleInRadians();
	double __n403c097cdf0d67bcec41e824();
}
