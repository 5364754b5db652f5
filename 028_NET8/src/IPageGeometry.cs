/// <summary>
/// Page placement: a transform matrix, visibility and rotation flags, size, offsets, crop edges and
/// a rotation angle.
/// </summary>
internal interface IPageGeometry
{
	TransformMatrix GetMatrix();

	bool IsVisible();

	bool IsRotated();

	double GetWidth();

	double GetHeight();

	double GetOffsetX();

	double GetOffsetY();

	double GetCropLeft();

	double GetCropTop();

	double GetCropRight();

	double GetCropBottom();

	double GetRotation();
}
