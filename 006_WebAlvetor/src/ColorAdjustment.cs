/// <summary>
/// Exposes X and Y offsets and a depth alongside document access.
/// </summary>
internal interface ColorAdjustment : IDocumentHolder
{
	double GetOffsetX();
	double GetOffsetY();
	int GetDepth();
}
