/// <summary>
/// Adds separate X and Y scale factors to page settings and document access.
/// </summary>
internal interface IAngleProvider : IPageSettings, IDocumentHolder
{
	double __n2336061e1c3a99aeebbd393f();
	double __n403c097cdf0d67bcec41e824();
}
