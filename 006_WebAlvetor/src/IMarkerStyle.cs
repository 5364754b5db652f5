/// <summary>
/// Page settings exposing an outline flag, a Color32 value and a scale factor.
/// </summary>
internal interface IMarkerStyle : IPageSettings, IDocumentHolder
{
	bool GetIsOutlined();
	Color32 GetProfile();
	double GetScale();
}
