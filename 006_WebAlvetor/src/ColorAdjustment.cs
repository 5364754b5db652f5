/// <summary>
/// Exposes a width, a height and a count alongside document access.
/// </summary>
internal interface ColorAdjustment : IDocumentHolder
{
	double GetWidth();
	double GetHeight();
	int GetCount();
}
