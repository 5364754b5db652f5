/// <summary>
/// Adds separate X and Y scale factors to page settings and document access.
/// </summary>
internal interface IAngleProvider : IPageSettings, IDocumentHolder
{
	double GetScaleX2();
	double GetScaleY2();
}
